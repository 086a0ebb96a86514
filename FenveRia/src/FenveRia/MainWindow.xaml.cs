/*
 * Collects the gateway controller's pen events into the globalPen rows and turns the strokes of
 * pens allowed to write into Unicode text frames, each queued on its own pen. A background
 * SendLoop thread connects to the named pipe and sends the user list whenever bMakeUserSended has
 * been cleared. It then flushes every pen's queue and waits on sendSignal before the next pass. A
 * frame leaves its queue only after the server answers it with byte 1, so a failed frame stays at
 * the head and is sent again after a reconnect. A one-second timer shows the pipe state, and
 * Window_Closing ends the loop through programEnd.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using FenveRia.ap;
using SimpleStreamer;

namespace FenveRia
{
    /// <summary>
    /// The pen-hub station: starts the Bluetooth gateway, lists the pens with their settings, and
    /// hands the strokes of the pens allowed to write to ValdeFen over the pipe "PenStationPipe".
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// The pipe server must listen under this same name, on the local machine.
        /// </summary>
        public const string PipeName = "PenStationPipe";

        /// <summary>
        /// The constructor sets this field, so it holds the last MainWindow built.
        /// </summary>
        public static MainWindow Instance;
        /// <summary>
        /// Bound to lvPenList. SendLoop reaches it only through Dispatcher.Invoke, so the list is
        /// read on the window's thread.
        /// </summary>
        public static ObservableCollection<PenHubPenList> globalPen = new ObservableCollection<PenHubPenList>();
        public static int churi_cnt = 0;
        /// <summary>
        /// False means the user list must be sent again. Pen connects, list-property changes,
        /// RefreshPens and each new pipe connection clear it; SendLoop sets it just before sending.
        /// </summary>
        public static bool bMakeUserSended = false;
        /// <summary>
        /// Null at start, so the first tick always writes the pipe text, whichever state it finds.
        /// </summary>
        public static bool? bSavedStatic_pipeClient_IsConnected = null;
        /// <summary>
        /// Set once at closing; it ends SendLoop and also stops scenario playback through the stop
        /// predicate.
        /// </summary>
        public static bool programEnd = false;
        public static Thread ThreadLack = null;

        public DispatcherTimer ConnMonitorTimer;
        public BTClientAPController gspm2;
        private PenListViewExtender penListExtender;

        /// <summary>
        /// SendLoop replaces this field and can set it to null, so other methods copy it into a
        /// local variable before testing it.
        /// </summary>
        private static NamedPipeClientStream pipeClient;
        private static PipeStreamString pipeString;
        /// <summary>
        /// Auto-reset: each Set wakes SendLoop's 100 ms wait once, so queued frames go out at once
        /// instead of on the next poll.
        /// </summary>
        private readonly AutoResetEvent sendSignal = new AutoResetEvent(false);
        /// <summary>
        /// Zero means not found yet; ProcessHWND looks the window up again, and each new pipe
        /// connection resets it.
        /// </summary>
        private IntPtr processHWND = IntPtr.Zero;

        public MainWindow()
        {
            Instance = this;
            InitializeComponent();

            penListExtender = new PenListViewExtender(lvPenList);
            lvPenList.ItemsSource = globalPen;
            PenHubPenList.PenListSummary += n => txtPenCount.Text = "Pens: " + n;

            // Stored modes 2 and 3 select their radio buttons; any other value selects mode 1.
            switch (RegHelper.Instance.Mode)
            {
                case 2: rdoMode2.IsChecked = true; break;
                case 3: rdoMode3.IsChecked = true; break;
                default: rdoMode1.IsChecked = true; break;
            }
            chkReportMode.IsChecked = RegHelper.Instance.ReportMode;
            chkRecordScenario.IsChecked = RegHelper.Instance.Record_Scenario;

            ConnMonitorTimer = new DispatcherTimer();
            ConnMonitorTimer.Interval = TimeSpan.FromSeconds(1);
            ConnMonitorTimer.Tick += ConnMonitorTimer_Tick;
            ConnMonitorTimer.Start();

            // When building the controller throws DllNotFoundException, gspm2 stays null and the
            // buttons that call it are disabled; Window_Loaded checks for null before starting it.
            try
            {
                gspm2 = new BTClientAPController();
            }
            catch (DllNotFoundException ex)
            {
                btnApStart.IsEnabled = btnBattery.IsEnabled = btnFactoryReset.IsEnabled = btnPlayScenario.IsEnabled = false;
                txtStatus.Text = "Gateway AP\\BTGatewayController.dll not found: " + ex.Message;
            }

            // A background thread, so it does not keep the process alive after the window closes.
            Thread sender = new Thread(SendLoop);
            sender.IsBackground = true;
            sender.Start();
        }

        /// <summary>
        /// The main window of ValdeFen, which receives the raise-hand and over-red messages (5121).
        /// </summary>
        public IntPtr ProcessHWND
        {
            get
            {
                // The first process with a main window is cached; when none has one, the handle
                // stays zero and the next call searches again.
                if (processHWND == IntPtr.Zero)
                {
                    foreach (Process p in Process.GetProcessesByName("ValdeFen"))
                    {
                        if (p.MainWindowHandle != IntPtr.Zero)
                        {
                            processHWND = p.MainWindowHandle;
                            break;
                        }
                    }
                }
                return processHWND;
            }
        }

        public static int GetPenHubPenCount()
        {
            return globalPen.Count;
        }

        /// <summary>
        /// The class chosen in the class box; its roster is the INI section "Class_" + this text.
        /// </summary>
        public string getCboItemSelText()
        {
            return cboItem.Text;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The gateway starts only after the window has loaded, and only if the controller was
            // built.
            if (gspm2 != null)
            {
                gspm2.StartController();
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // programEnd is set first, so the Set below wakes SendLoop into a loop test that ends
            // it. Disposing the pipe then breaks any write or read it is blocked in.
            programEnd = true;
            SaveScenario();
            if (gspm2 != null && gspm2.started)
            {
                gspm2.StopController();
            }
            ConnMonitorTimer.Stop();
            sendSignal.Set();
            NamedPipeClientStream c = pipeClient;
            if (c != null)
            {
                c.Dispose();
            }
        }

        // [PENS]
        public void AddPGDevideCaller(string PenSerial, string PenType, PenHubPenList.ENUM_CON_DIR ConDir)
        {
            // A new serial gets a new row, whose device id is the row count at that moment. A
            // returning serial keeps its old device id but gets a fresh PGDevice for the new
            // connection direction.
            PenHubPenList pen = PenHubPenList.globalPen_Item(PenSerial);
            if (pen == null)
            {
                pen = new PenHubPenList();
                pen.ConDir = ConDir;
                pen.DeviceItem = new PGDevice(PenSerial, PenType, globalPen.Count, ConDir);
                pen.StrPenID = PenSerial;
                pen.PropertyChanged += Pen_PropertyChanged;
                globalPen.Add(pen);
                PenHubPenList.globalPenCnt++;
            }
            else
            {
                // A pen coming back after a disconnection (battery -2) counts again.
                if (pen.m_Battery == -2)
                {
                    PenHubPenList.globalPenCnt++;
                }
                pen.ConDir = ConDir;
                pen.DeviceItem = new PGDevice(PenSerial, PenType, pen.DeviceItem.penid, ConDir);
            }
            // Clears the shown battery level until the battery request below is answered through
            // gspm_RemainingBatteryCapacity.
            pen.Battery = "";
            // Reading the row number gives a new pen its row (and tid) before its first stroke.
            txtStatus.Text = "Pen " + pen.StrRowID + " connected: " + PenSerial;
            PenHubPenList.SetPenListSummary();
            // The user list is not signalled here; SendLoop notices the cleared flag within its
            // 100 ms wait and sends the list with this pen in it.
            bMakeUserSended = false;
            gspm2.RequestRemainingBatteryCapacityController(PenSerial);
        }

        /// <summary>
        /// Only these properties appear in the user list lines, so changes to any other property
        /// (battery, counters) do not resend the list.
        /// </summary>
        private static readonly HashSet<string> userListProperties = new HashSet<string>
        {
            "StrPenNick", "SortOrder", "AllowYN", "IsManager", "RaiseYN", "PentipColor", "PentipWidth", "PentipHeight", "IsHighlighter"
        };

        /// <summary>
        /// A change of what the user list tells ValdeFen sends the list again.
        /// </summary>
        private void Pen_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The handler only clears the flag and signals, so it can run on whichever thread
            // raises the change.
            if (userListProperties.Contains(e.PropertyName))
            {
                bMakeUserSended = false;
                sendSignal.Set();
            }
        }

        public static void RemovePGDevice(string PenSerial)
        {
            PenHubPenList.globalPen_Remove(PenSerial);
        }

        public void gspm_RemainingBatteryCapacity(string PenSerial, DPMainController.DP_PenType PenType, ulong EventTime, byte Capacity)
        {
            PenHubPenList pen = PenHubPenList.globalPen_Item(PenSerial);
            if (pen != null)
            {
                pen.Battery = "" + Capacity;
            }
        }

        public void gspm_BtDisconnected(string PenSerial, DPMainController.DP_PenType PenType, ulong EventTime, byte Reason)
        {
            PenHubPenList pen = PenHubPenList.globalPen_Item(PenSerial);
            if (pen != null)
            {
                // ErrCnt counts the disconnections of the pen before its row is handed to
                // globalPen_Remove.
                pen.ErrCnt = pen.ErrCnt + 1;
                RemovePGDevice(PenSerial);
            }
        }

        public void gspm_PenError2(DPMainController.DP_PenErrorCode ErrorCode)
        {
            txtStatus.Text = "Pen error " + (int)ErrorCode;
        }

        public void gspm_FactoryResetReply(string PenSerial, byte Reply)
        {
            // BeginInvoke queues the status update on the window's dispatcher rather than writing
            // the control from the calling thread.
            Dispatcher.BeginInvoke(new Action(() => { txtStatus.Text = "Factory reset " + PenSerial + ": " + Reply; }));
        }

        // [STROKES] A stroke goes to ValdeFen when its pen may write at pen down.
        public void HandlePenDown(string PenSerial, DPMainController.DP_PenType PenType, ulong EventTime, byte PenDownSeqNumber, DPMainController.DP_PenTipType PenTipType, bool ValidColor, byte ColorR, byte ColorG, byte ColorB, bool SpcdGenerated)
        {
            PenHubPenList pen = PenHubPenList.globalPen_Item(PenSerial);
            int tid = PenHubPenList.GetDictRowIdPlus1(PenSerial);
            // A pen without a row (tid below zero) is ignored for the whole stroke, because ondown
            // stays false.
            if (pen == null || tid < 0)
            {
                return;
            }
            pen.ondown = true;
            // The permission is taken once at pen down: a change of AllowYN in mid-stroke affects
            // only the next stroke, and the move and up handlers test this captured value.
            pen.DeviceItem.down = pen.AllowYN;
            if (pen.DeviceItem.down)
            {
                // For example, tid 3 at time 1000 gives "D,3,1000".
                Enqueue(pen, "D," + tid + "," + EventTime);
            }
        }

        public void HandleNewCoordinate(string PenSerial, DPMainController.DP_PenType PenType, ulong EventTime, string Page, int AppX, int AppY, byte SeqNumber, byte Force)
        {
            PenHubPenList pen = PenHubPenList.globalPen_Item(PenSerial);
            // Moves are sent only between a pen down and its pen up, and only for a stroke that
            // was allowed at pen down.
            if (pen == null || !pen.ondown || !pen.DeviceItem.down)
            {
                return;
            }
            pen.DeviceItem.currentX = AppX;
            pen.DeviceItem.currentY = AppY;
            // For example, "M,3,1010,p,120,45" for page p at x 120, y 45.
            Enqueue(pen, "M," + pen.Tid + "," + EventTime + "," + Page + "," + AppX + "," + AppY);
        }

        public void HandlePenUp(string PenSerial, DPMainController.DP_PenType PenType, ulong EventTime, byte PenDownSeqNumber, bool SpcdGenerated)
        {
            PenHubPenList pen = PenHubPenList.globalPen_Item(PenSerial);
            if (pen == null || !pen.ondown)
            {
                return;
            }
            // StrokeCnt counts every stroke; ApplyCnt counts those sent to the pipe and SkipCnt
            // those held back.
            pen.ondown = false;
            pen.StrokeCnt++;
            if (pen.DeviceItem.down)
            {
                pen.DeviceItem.down = false;
                pen.ApplyCnt++;
                Enqueue(pen, "U," + pen.Tid + "," + EventTime);
            }
            else
            {
                pen.SkipCnt++;
            }
        }

        // [PIPE] Frames of PipeStreamString; ValdeFen answers each one with a one-byte frame.
        private void Enqueue(PenHubPenList pen, string message)
        {
            NamedPipeClientStream c = pipeClient;
            // Without a connected pipe the frame is dropped rather than queued, so strokes made
            // while disconnected are never sent.
            if (c == null || !c.IsConnected)
            {
                return;
            }
            // FlushQueue peeks and dequeues under the same lock on the SendLoop thread.
            lock (pen.MsgQueue)
            {
                pen.MsgQueue.Enqueue(Encoding.Unicode.GetBytes(message));
            }
            sendSignal.Set();
        }

        /// <summary>
        /// "USERS,count" followed by one "USER,tid,order,write,manager,raise,connected,colour,tip
        /// width,tip height,highlighter,nickname" per pen.
        /// </summary>
        private Queue<byte[]> MakeUserList()
        {
            // The header counts every row in globalPen, so it matches the number of USER lines
            // that follow.
            Queue<byte[]> q = new Queue<byte[]>();
            q.Enqueue(Encoding.Unicode.GetBytes("USERS," + globalPen.Count));
            foreach (PenHubPenList pen in globalPen)
            {
                // The StrPenNick getter reads the nickname into m_PenNick, which has no roster brackets.
                string nick = pen.StrPenNick;
                // The connected field is 0 for a pen whose battery is -2; for example,
                // "USER,2,0,1,0,0,1,…" is row 2, order 0, allowed to write, not a manager, hand
                // not raised, connected.
                q.Enqueue(Encoding.Unicode.GetBytes("USER," + pen.Tid + "," + pen.SortOrder + "," + (pen.AllowYN ? 1 : 0) + "," + (pen.IsManager ? 1 : 0)
                    + "," + (pen.RaiseYN ? 1 : 0) + "," + (pen.m_Battery == -2 ? 0 : 1) + "," + pen.PentipColor.Color + "," + pen.PentipWidth + "," + pen.PentipHeight
                    + "," + (pen.IsHighlighter ? 1 : 0) + "," + pen.m_PenNick));
            }
            return q;
        }

        /// <summary>
        /// Each frame is peeked under the lock and written outside it, so Enqueue is not blocked
        /// during pipe I/O. The frame is dequeued only after the reply byte 1; any other reply, or
        /// a failed write, throws out to SendLoop with the frame still at the head.
        /// </summary>
        private static void FlushQueue(Queue<byte[]> q)
        {
            while (true)
            {
                byte[] message;
                lock (q)
                {
                    if (q.Count == 0)
                    {
                        return;
                    }
                    message = q.Peek();
                }
                pipeString.WriteBytes(message);
                if (pipeString.ReadByte() != 1)
                {
                    throw new IOException("ValdeFen did not answer");
                }
                lock (q)
                {
                    q.Dequeue();
                }
            }
        }

        private void SendLoop()
        {
            while (!programEnd)
            {
                try
                {
                    // Each connect attempt waits at most one second; a timeout disposes the stream
                    // and retries at once, skipping the wait at the bottom of the loop.
                    if (pipeClient == null || !pipeClient.IsConnected)
                    {
                        NamedPipeClientStream c = new NamedPipeClientStream(".", PipeName, PipeDirection.InOut);
                        try
                        {
                            c.Connect(1000);
                        }
                        catch (TimeoutException)
                        {
                            c.Dispose();
                            continue;
                        }
                        pipeString = new PipeStreamString(c);
                        pipeString.QueFlushEvent = FlushQueue;
                        processHWND = IntPtr.Zero;
                        bMakeUserSended = false;
                        // pipeClient is assigned last, after pipeString and the flags are ready,
                        // so Enqueue only sees a connected client once frames can be flushed.
                        pipeClient = c;
                    }
                    if (!bMakeUserSended)
                    {
                        bMakeUserSended = true;
                        // Dispatcher.Invoke blocks this thread while the list is built on the
                        // window's thread. A fresh queue is flushed and then dropped; if the flush
                        // fails, the reconnect clears the flag again and the list is rebuilt.
                        pipeString.QueFlushEvent(Dispatcher.Invoke(new Func<Queue<byte[]>>(MakeUserList)));
                    }
                    // The pens are copied to an array on the window's thread, so rows added later
                    // do not disturb this pass.
                    foreach (PenHubPenList pen in Dispatcher.Invoke(new Func<PenHubPenList[]>(() => globalPen.ToArray())))
                    {
                        pipeString.QueFlushEvent(pen.MsgQueue);
                    }
                    // Waits up to 100 ms, or less when Enqueue or a property change signals.
                    sendSignal.WaitOne(100);
                }
                catch (Exception)
                {
                    // Any failure, including a missing answer, drops the pipe and pauses one
                    // second; the loop then tests programEnd and reconnects.
                    NamedPipeClientStream c = pipeClient;
                    pipeClient = null;
                    if (c != null)
                    {
                        c.Dispose();
                    }
                    Thread.Sleep(1000);
                }
            }
        }

        private void ConnMonitorTimer_Tick(object sender, EventArgs e)
        {
            NamedPipeClientStream c = pipeClient;
            bool connected = c != null && c.IsConnected;
            // The text is written only when the state changes, not on every one-second tick.
            if (bSavedStatic_pipeClient_IsConnected != connected)
            {
                bSavedStatic_pipeClient_IsConnected = connected;
                txtPipe.Text = connected ? "ValdeFen: connected" : "ValdeFen: not connected";
            }
        }

        // [CONTROLS]
        private void btnApStart_Click(object sender, RoutedEventArgs e)
        {
            // Stopping a started gateway starts it again (StopController), which reconnects the pens.
            if (gspm2.started)
            {
                gspm2.StopController();
            }
            else
            {
                gspm2.StartController();
            }
        }

        private void rdoMode_Checked(object sender, RoutedEventArgs e)
        {
            // The sender tells which radio button was checked; anything other than mode 2 or 3
            // stores mode 1.
            RegHelper.Instance.Mode = sender == rdoMode3 ? 3 : sender == rdoMode2 ? 2 : 1;
            foreach (PenHubPenList pen in globalPen)
            {
                // The mode's rule, as AllowYN takes its default: outside mode 1 every pen may write.
                pen.AllowYN = RegHelper.Instance.Mode != 1 || pen.SortOrder == 0 || pen.IsManager;
            }
            RefreshPens();
        }

        private void chkReportMode_Click(object sender, RoutedEventArgs e)
        {
            RegHelper.Instance.ReportMode = chkReportMode.IsChecked == true;
            RefreshPens();
        }

        /// <summary>
        /// Raising these names makes the bindings recompute the row colours for the new mode or
        /// report setting, and the user list is sent again.
        /// </summary>
        private void RefreshPens()
        {
            foreach (PenHubPenList pen in globalPen)
            {
                pen.NotifyPropertyChanged("AllowYNColorBG");
                pen.NotifyPropertyChanged("AllowYNColorFG");
                pen.NotifyPropertyChanged("RaiseYNColor");
                pen.NotifyPropertyChanged("RaiseYNColorFG");
                pen.NotifyPropertyChanged("SortOrderBG");
            }
            bMakeUserSended = false;
            sendSignal.Set();
        }

        private PenHubPenList SelectedPen()
        {
            return lvPenList.SelectedItem as PenHubPenList;
        }

        private void btnBattery_Click(object sender, RoutedEventArgs e)
        {
            foreach (PenHubPenList pen in globalPen.ToArray())
            {
                // With no row selected, every pen is asked; otherwise only the selected one. Pens
                // marked disconnected (battery -2) are skipped.
                if ((SelectedPen() == null || SelectedPen() == pen) && pen.m_Battery != -2)
                {
                    gspm2.RequestRemainingBatteryCapacityController(pen.StrPenID);
                }
            }
        }

        private void btnFactoryReset_Click(object sender, RoutedEventArgs e)
        {
            PenHubPenList pen = SelectedPen();
            if (pen != null && MessageBox.Show("Factory reset " + pen.StrPenID + "?", Title, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                // Shows the controller's immediate return value; the pen's own reply arrives later
                // through gspm_FactoryResetReply.
                txtStatus.Text = "Factory reset " + pen.StrPenID + ": " + gspm2.FactoryResetController(pen.StrPenID, 0);
            }
        }

        // [SCENARIO]
        private void chkRecordScenario_Click(object sender, RoutedEventArgs e)
        {
            // Turning recording off writes out what has been recorded so far.
            RegHelper.Instance.Record_Scenario = chkRecordScenario.IsChecked == true;
            if (!RegHelper.Instance.Record_Scenario)
            {
                SaveScenario();
            }
        }

        /// <summary>
        /// Writes the recorded lines to %AppData%\PenStation\Scenario_yyyyMMdd_HHmmss.txt.
        /// </summary>
        private void SaveScenario()
        {
            StringBuilder sb = BTClientAPController.SB_Scenario;
            if (sb == null)
            {
                return;
            }
            // The buffer's lock is held while it is written and cleared; an empty buffer writes no
            // file.
            lock (sb)
            {
                if (sb.Length == 0)
                {
                    return;
                }
                // The name has one-second resolution, so two saves within the same second write to
                // the same path.
                string path = PenHubPenList.RoamingPath + "PenStation" + Utils.SEPA + "Scenario_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".txt";
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, sb.ToString());
                sb.Clear();
                txtStatus.Text = "Scenario saved: " + path;
            }
        }

        private void btnPlayScenario_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.Filter = "Scenario (*.txt)|*.txt|All files (*.*)|*.*";
            dlg.InitialDirectory = PenHubPenList.RoamingPath + "PenStation";
            if (dlg.ShowDialog(this) == true)
            {
                // The error flag is reset so that the stop predicate starts false; playback then
                // runs on its own thread and stops at closing or when the flag is set.
                PenHubPenList.IsErrorSenario = false;
                ScenarioPlayer.PlayFile(dlg.FileName, gspm2.CallPenDownProcess, gspm2.CallPenMoveProcess, gspm2.CallPenUpProcess,
                    () => programEnd || PenHubPenList.IsErrorSenario);
            }
        }
    }
}
