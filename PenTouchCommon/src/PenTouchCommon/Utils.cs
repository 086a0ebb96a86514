/*
 * Static helpers for a Windows WPF app: one shared serial (COM) port, WMI and cmd queries for disk
 * serials, network settings and process paths, XAML cloning of UI elements, and tick counters.
 * ComSend_Ready or ComSendByte builds and opens the single static SerialPort from a zero-based COM
 * index and from settings on RegHelperCom.Instance, and writes status or error text back there.
 * ComSendByte then limits 8-byte packets to about one second's worth of line bytes and writes a
 * length chosen by PreDrawColorModelIndex. An index whose port failed to open is put in
 * ErrorComIndex, and later calls for that index return at once. ComSend_CloseTry drops the port so
 * that the next call builds a new one; all of this state is static, with no locking in this file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.Management;
using System.IO.Ports;
using System.Runtime.InteropServices;
using System.Windows.Markup;
using System.Windows;
using Microsoft.Win32.SafeHandles;

namespace PenTouchCommon
{
    /// <summary>
    /// 名称：_Utils
    /// 機能：WIN32 APIを呼出し、汎用APIを提供
    /// 備考：
    /// 
    /// 
    /// </summary>
    public partial class Utils
    {
        #region 定数宣言
        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        public static extern int ShellExecute(int hwnd, string lpOperation, string lpFile, string lpParameters, string lpDirectory, int nShowcmd);

        /// <summary>
        /// Sequential layout with 16-bit short and 32-bit int fields, so the field order and sizes
        /// form the memory block that GetCommProperties fills through its ref argument.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct COMMPROP
        {
            public short wPacketLength;
            public short wPacketVersion;
            public int dwServiceMask;
            public int dwReserved1;
            public int dwMaxTxQueue;
            public int dwMaxRxQueue;
            public int dwMaxBaud;
            public int dwProvSubType;
            public int dwProvCapabilities;
            public int dwSettableParams;
            public int dwSettableBaud;
            public short wSettableData;
            public short wSettableStopParity;
            public int dwCurrentTxQueue;
            public int dwCurrentRxQueue;
            public int dwProvSpec1;
            public int dwProvSpec2;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
            public string wcProvChar;
        }

        [DllImport("kernel32.dll")]
        public static extern bool GetCommProperties(System.IntPtr hFile, ref COMMPROP lpCommProp);

        /// <summary>
        /// Returns a raw Win32 handle, not a SafeHandle, so whoever calls it owns that handle.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern System.IntPtr CreateFile(
            string lpFileName,                                    // ファイル名
            int dwDesiredAccess,                                   // アクセスモード
            int dwShareMode,                                       // 共有モード
            System.IntPtr securityAttrs,                          // セキュリティ記述子
            int dwCreationDisposition,                              // 作成方法
            int dwFlagsAndAttributes,                           // ファイル属性
            System.IntPtr hTemplateFile                          // テンプレートファイルのハンドル
        );

        //System.Environment.TickCount: Win10 1分で数秒動く
        [DllImport("kernel32.dll")]
        private static extern long GetTickCount64();
        /// <summary>
        /// GetTickCount64 counts milliseconds since boot in 64 bits, so it does not wrap the way
        /// the 32-bit Environment.TickCount below does.
        /// </summary>
        public static long TickMillis() { return GetTickCount64(); }
        //電池持ちを優先
        public static int GetTickCount32() { return Environment.TickCount; }
        #endregion
        public static byte[] byte5 = new byte[5];
        public static byte[][] byte5s = new byte[21][];
        public static byte[] byte8 = new byte[8];
        public static byte[] byte10 = new byte[10];
        public static byte[] byte13 = new byte[13];
        public static byte[][] byte13s = new byte[21][];
        public static byte[] byte200 = new byte[200];
        #region UI変換
        /// <summary>
        /// Deep-copies an element by writing it to a XAML string and parsing that string back, so
        /// the copy holds only what XamlWriter serializes.
        /// </summary>
        public static UIElement Clone(UIElement ui)
        {
            string xamlString = XamlWriter.Save(ui);
            UIElement ui2 = (UIElement)XamlReader.Parse(xamlString);
            return ui2;
        }
        #endregion
        #region  VolumnSerial取得
        /// <summary>
        /// 
        /// ボリュムシリアル：cmd「 vol コマンド」@C:\
        /// </summary>
        /// <returns>string</returns>
        public static string getVolumnSerial()
        {
            // Returns the whole text that cmd's vol command prints, not just the serial, or null
            // if ExecuteCommandSync fails.
            string strUSB = "";
            string strResults = ExecuteCommandSync("vol");
            strUSB = strResults;
            return strUSB;
        }

        /// <summary>
        /// OK on　WIN10 builded by vs2012
        /// </summary>
        /// <returns></returns>
        public static string getVolumnSerial2()
        {
            // Each drive found overwrites the string, so the result is the last drive's
            // SerialNumber, or "" when the query returns no drives.
            ManagementObjectSearcher MbrSearcher = new ManagementObjectSearcher("SELECT * FROM Win32_DiskDrive");
            string serialNo_MbrSearcher = "";
            foreach (ManagementObject drive in MbrSearcher.Get())
            {
                serialNo_MbrSearcher = drive.GetPropertyValue("SerialNumber").ToString();
            }
            return serialNo_MbrSearcher;
        }

        /// <summary>
        /// OK on WIN10 builded by vs2012
        /// </summary>
        /// <returns></returns>
        public static string getVolumnSerial3()
        {
            string HDInfo = "";
            ManagementObjectSearcher searcher0 = new ManagementObjectSearcher("SELECT * FROM Win32_PhysicalMedia");
            foreach (ManagementObject wmi_HD in searcher0.Get())
            {
                // Media with no serial give "None"; as above, only the last medium returned
                // decides the result, and no media gives "".
                if (wmi_HD["SerialNumber"] == null)
                {
                    HDInfo = "None";
                }
                else
                {       //get the hardware serial no.
                    HDInfo = wmi_HD["SerialNumber"].ToString();
                }
            }
            return HDInfo;
        }

        public static string getIpconifgAll()
        {
            string strResults = "";
            string result = ExecuteCommandSync("ipconfig /all");
            strResults = result;
            return strResults;
        }
        #endregion

        /// <summary>
        /// Runs the text through "cmd /c" with no window and returns everything written to standard
        /// output. ReadToEnd blocks until the process closes its output. Standard error is not
        /// redirected, and any exception gives null.
        /// </summary>
        public static string ExecuteCommandSync(string command)
        {
            try
            {
                //DOSコマンドをセット
                ProcessStartInfo procStartInfo = new ProcessStartInfo("cmd", "/c " + command);
                //出力結果をリダレクト
                procStartInfo.RedirectStandardOutput = true;
                procStartInfo.UseShellExecute = false;
                procStartInfo.CreateNoWindow = true;
                //Processを生成
                Process process = new Process();
                process.StartInfo = procStartInfo;
                process.Start();
                //DOSコマンド実行結果出力をresultに代入
                string result = process.StandardOutput.ReadToEnd();
                return result;
            }
            catch (Exception)
            {
                return null;
            }
        }
        public static string[] comlist()
        {
            return SerialPort.GetPortNames();
        }

        /// <summary>
        /// The one port that both ComSend_Ready and ComSendByte build, open and write to; null
        /// means the next call will create it.
        /// </summary>
        public static SerialPort _serialPort = null;
        /// <summary>
        /// These start as matching values (230400 / 8 = 28800) and are reset from the real port
        /// rate whenever a new port opens. BaudRate_8 is the byte budget per window in ComSendByte.
        /// </summary>
        public static int BaudRate = 230400; //初期値＝初回1000回mousemove時に取得
        public static int BaudRate_8 = 28800; //初期値＝初回1000回mousemove時に取得：/8bitされた後のbyte数
        /// <summary>
        /// Opens the port for a zero-based index, so index 2 means "COM3". The name changes only
        /// when the index differs from pre_comname_idx. If a port object already exists and is
        /// open, the call does nothing, even for a new index. This differs from ComSendByte, which
        /// closes the port on an index change.
        /// </summary>
        public static void ComSend_Ready(int comanme_idx)
        {
            if (pre_comname_idx != comanme_idx)
            {
                // An index that has already failed is never retried. No code in this file removes
                // entries from ErrorComIndex.
                if (ErrorComIndex != null && ErrorComIndex.ContainsKey(comanme_idx)) { return; }
                comname = "COM" + (comanme_idx + 1);
            }

            //serialPortはここで初期化するしかない
            if (_serialPort == null)
            {
                _serialPort = new SerialPort();
                // A new SerialPort is never open, so this block always runs after construction.
                if (!_serialPort.IsOpen)
                {
                    _serialPort.PortName = SetPortName(comname);
                    // The parity, data bits, stop bits and handshake below are handed back from
                    // the new port's own defaults; only the name and baud rate come from settings.
                    _serialPort.BaudRate = SetPortBaudRate();
                    _serialPort.Parity = SetPortParity(_serialPort.Parity);
                    _serialPort.DataBits = SetPortDataBits(_serialPort.DataBits);
                    _serialPort.StopBits = SetPortStopBits(_serialPort.StopBits);
                    _serialPort.Handshake = SetPortHandshake(_serialPort.Handshake);

                    // Read or Write calls that do not finish within 500 ms throw a
                    // TimeoutException.
                    _serialPort.ReadTimeout = 500;
                    _serialPort.WriteTimeout = 500;
                    try
                    {
                        _serialPort.Open();
                        // pre_comname_idx is set only after a successful Open, so a later call
                        // with the same index skips the name lookup.
                        pre_comname_idx = comanme_idx;
                        BaudRate = _serialPort.BaudRate;
                        BaudRate_8 = BaudRate / 8;
                        // This and the error text are the status that this code records in the
                        // shared RegHelperCom instance.
                        RegHelperCom.Instance.ComPortSummary = BaudRate + ", " + _serialPort.DataBits;
                        RegHelperCom.Instance.ComPortError = "";
                    }
                    catch (Exception er)
                    {
                        RegHelperCom.Instance.ComPortError = er.Message;
                        RegHelperCom.Instance.ComPortSummary = "CommError";
                        if (ErrorComIndex == null) { ErrorComIndex = new Dictionary<int, int>(); }
                        if (!ErrorComIndex.ContainsKey(comanme_idx))
                        {
                            ErrorComIndex.Add(comanme_idx, 0);
                        }
                        // A value of -1 matches no valid index, so the next call always re-enters
                        // the index check and hits the ErrorComIndex early return for this index.
                        pre_comname_idx = -1;//次回必ず
                    }
                }
            } else if (!_serialPort.IsOpen)
            {
                // The port name is refreshed from comname before reopening the existing object.
                _serialPort.PortName = SetPortName(comname);
                // Reopens the existing object after ComSend_CloseTry-like closes without
                // rebuilding. Baud rate and other settings keep the values the object already has.
                try
                {
                    _serialPort.Open();
                    pre_comname_idx = comanme_idx;
                }
                catch (Exception er)
                {
                    RegHelperCom.Instance.ComPortError = er.Message;
                    RegHelperCom.Instance.ComPortSummary = "CommError";
                    if (ErrorComIndex == null) { ErrorComIndex = new Dictionary<int, int>(); }
                    if (!ErrorComIndex.ContainsKey(comanme_idx))
                    {
                        ErrorComIndex.Add(comanme_idx, 0);
                    }
                    pre_comname_idx = -1;//次回必ず
                }
            }
        }

        /// <summary>
        /// Maps the stored index from 0 to 6 to a baud-rate setting string on RegHelperCom. Any
        /// other index falls back to the index-0 setting. For example, index 5 reads
        /// COMPORTBR_5_115200, and Convert.ToInt32 turns that string into the number. Text that is
        /// not numeric throws a FormatException.
        /// </summary>
        static int SetPortBaudRate()
        {
            String return_;
            switch (RegHelperCom.Instance.ComBaudRateIndex)
            {
                case 0: return_ = RegHelperCom.Instance.COMPORTBR_0_9600; break; //9600
                case 1: return_ = RegHelperCom.Instance.COMPORTBR_1_14400; break; //14400
                case 2: return_ = RegHelperCom.Instance.COMPORTBR_2_19200; break; //19200
                case 3: return_ = RegHelperCom.Instance.COMPORTBR_3_38400; break; //38400
                case 4: return_ = RegHelperCom.Instance.COMPORTBR_4_57600; break; //57600
                case 5: return_ = RegHelperCom.Instance.COMPORTBR_5_115200; break; //115200
                case 6: return_ = RegHelperCom.Instance.COMPORTBR_6_230400; break; //230400
                default: return_ = RegHelperCom.Instance.COMPORTBR_0_9600; break; //9600
            }
            return Convert.ToInt32(return_);
        }

        /// <summary>
        /// Closes the port if it is open and clears the reference, so the next ComSend_Ready or
        /// ComSendByte call builds a fresh port with the current settings. pre_comname_idx is left
        /// as it is.
        /// </summary>
        public static void ComSend_CloseTry()
        {
            if (Utils._serialPort != null)
            {
                if (Utils._serialPort.IsOpen)
                {
                    Utils._serialPort.Close();
                }
                PenTouchCommon.Utils._serialPort = null;
            }
        }

        //for comsay
        //https://docs.microsoft.com/ja-jp/dotnet/standard/io/using-a-serialport-as-a-stream
        //NEW https://docs.microsoft.com/ja-jp/dotnet/api/system.io.ports.serialport?redirectedfrom=MSDN&view=netframework-4.0
        static int pre_comname_idx = -1;
        /// <summary>
        /// Sends b on the port for the zero-based comname_idx. It first applies the byte budget,
        /// then switches or opens the port, then writes according to PreDrawColorModelIndex. When
        /// the port cannot be opened, the call returns without throwing.
        /// </summary>
        public static void ComSendByte(int comname_idx, byte[] b, int count = 0)
        {
            nowTick = GetTickCount32();
            {
                // The budget window resets once more than 1000 ms have passed since beforeTick, so
                // byteSum counts the bytes offered in roughly the current second.
                deltaTick = Math.Abs(nowTick - beforeTick);
                if (1000 < deltaTick)
                {
                    beforeTick = nowTick;
                    byteSum = 0;
                }
            }
            // Bytes are counted before the check, so dropped packets also use up the budget.
            byteSum += b.Length;
            // Only 8-byte packets are dropped. At 230400 baud the budget is 28800 bytes, so the
            // 3601st eight-byte packet in one window (28808 > 28800) and all after it are skipped.
            // Packets of other lengths always go through.
            if (b.Length == 8 && BaudRate_8 < byteSum)
            {
                return;
            }

            // When the index changes, the old port is closed and dropped so a new one is built for
            // the new name. This method does not update pre_comname_idx on success, so the check
            // stays true until ComSend_Ready records the index.
            if (pre_comname_idx != comname_idx)
            {
                if (ErrorComIndex != null && ErrorComIndex.ContainsKey(comname_idx)) { return; }
                comname = "COM" + (comname_idx + 1);
                if (_serialPort != null && _serialPort.IsOpen)
                {
                    _serialPort.Close();
                }
                _serialPort = null;
            }
            try
            {
                //serialPortはここで初期化するしかない
                if (_serialPort == null)
                {
                    _serialPort = new SerialPort();
                    if (!_serialPort.IsOpen)
                    {
                        _serialPort.PortName = SetPortName(comname);
                        _serialPort.BaudRate = SetPortBaudRate();
                        _serialPort.Parity = SetPortParity(_serialPort.Parity);
                        _serialPort.DataBits = SetPortDataBits(_serialPort.DataBits);
                        _serialPort.StopBits = SetPortStopBits(_serialPort.StopBits);
                        _serialPort.Handshake = SetPortHandshake(_serialPort.Handshake);

                        _serialPort.ReadTimeout = 500;
                        _serialPort.WriteTimeout = 500;
                        // A failure inside this inner try is reported through RegHelperCom and
                        // then passed on to the outer catch, which adds the index to
                        // ErrorComIndex and skips the Write below.
                        try
                        {
                            _serialPort.Open();
                            BaudRate = _serialPort.BaudRate;
                            BaudRate_8 = BaudRate / 8;
                            RegHelperCom.Instance.ComPortSummary = BaudRate + ", " + _serialPort.DataBits;
                        }
                        catch (Exception er)
                        {
                            RegHelperCom.Instance.ComPortSummary = "CommError";
                            RegHelperCom.Instance.ComPortError = er.Message;
                            throw;
                        }
                    }
                } else if (!_serialPort.IsOpen)
                {
                    // A port that exists but is closed is reopened as it is, and a failure here
                    // goes to the same catch below.
                    _serialPort.Open();
                }
            }
            catch (Exception)
            {
                // Each open failure, whether from a new port or a reopen, marks the index as
                // failed and skips the write.
                if (ErrorComIndex == null) { ErrorComIndex = new Dictionary<int, int>(); }
                if (!ErrorComIndex.ContainsKey(comname_idx))
                {
                    ErrorComIndex.Add(comname_idx, 0);
                }
                pre_comname_idx = -1;//次回必ず
                return;
            }
            // The flag is cleared at the end of the only pass, so this loop body runs exactly once
            // per call unless a write throws.
            _continue = true;
            while (_continue)
            {
                switch (RegHelperCom.Instance.PreDrawColorModelIndex)
                {
                    case 0: //0:透明, Val 1/50秒検出されるまでに複数commit。to002bd1毎に送出し終わるまで待つ
                        // Mode 0 writes the whole buffer every time and ignores count.
                        _serialPort.Write(b, 0, b.Length);
                        if (Cmd.CmdLog)
                        {
                            Console.WriteLine(nowTick + ":" + byte2intstring(ref b));
                        }
                        break;
                    case 1: //1:pre-INK, 2:USBモニター, Val 全commit, to002bd1 50ms内に送出し終わらなかったものを破棄
                    case 2: //2:USBモニター, Val 全commit, to002bd1 50ms内に送出し終わらなかったものを破棄
                            //tfの呼出し側: Save2DrawUcMoveUp.SendPMove2J() とかかる側で、不要パケットを削除
                        if (count == 0)
                        {
                            // With count 0, the length is found by scanning from index 1 for the
                            // first byte whose low bit is 0, and that byte is included; b[0] is
                            // never tested. For example, {9, 3, 5, 4, 7} stops at index 3 and
                            // sends 4 bytes. If no byte qualifies, only b[0] is sent.
                            _b_len = 1;
                            _b_len_idx = 1;
                            while (_b_len_idx < b.Length)
                            {
                                if ((b[_b_len_idx] & 1) == 0)
                                { _b_len = _b_len_idx = _b_len_idx + 1; break; }
                                _b_len_idx++;
                            }

                        }
                        else
                        {
                            // A nonzero count is sent as given, so it must not exceed b.Length, or
                            // Write throws.
                            _b_len = count;//配列全体を呼び出しているのではない場合、countで指定したbyteを送る
                        }
                        _serialPort.Write(b, 0, _b_len);
                        if (Cmd.CmdLog)
                        {
                            Console.WriteLine(nowTick + ":" + byte2intstring(ref b, _b_len));
                        }
                        break;

                    // Any mode other than 0, 1 or 2 throws after the port has been opened and the
                    // bytes have been counted.
                    default: throw new NotImplementedException("ComSendByte");
                }
                _continue = false;
            }
        }
        /// <summary>
        /// These are shared static scratch values for ComSendByte. comname holds "COM" plus the
        /// one-based number and is reused by the parameterless ComSend_Ready.
        /// </summary>
        static bool _continue;
        static int _b_len_idx;
        static int _b_len;
        static string comname;
        static StringBuilder sbbyte2intstring = null;
        /// <summary>
        /// Formats bytes as comma-separated decimals, reusing one static StringBuilder. With count
        /// nonzero, only the first count bytes are shown, so {1, 2, 3} with count 2 gives "1,2".
        /// </summary>
        static string byte2intstring(ref byte[] b, int count = 0)
        {
            if (sbbyte2intstring == null) { sbbyte2intstring = new StringBuilder(); }
            else { sbbyte2intstring.Clear(); }
            int end = b.Length - 1;
            if (count != 0) { end = count - 1; }
            for (int i = 0; i < end; i++)
            {
                sbbyte2intstring.Append(b[i]).Append(",");
            }
            // The last byte is appended on its own so that no comma follows it.
            sbbyte2intstring.Append(b[end]);
            return sbbyte2intstring.ToString();
        }
        /// <summary>
        /// Parses each string as an Int32 and narrows it to a byte. Text that is not numeric throws
        /// a FormatException, and a value outside 0 to 255 throws an OverflowException.
        /// </summary>
        static byte[] txt2byte(string[] t)
        {
            byte[] return_ = new byte[t.Length];
            for (int i = 0; i < return_.Length; i++)
            {
                return_[i] = Convert.ToByte(Convert.ToInt32(t[i]));
            }
            return return_;
        }


        /// <summary>
        /// Keys are zero-based COM indices whose port failed to open. Every value written here is
        /// 0, so only the keys matter.
        /// </summary>
        public static Dictionary<int, int> ErrorComIndex;

        /// <summary>
        /// Both open paths pass comname here, built as "COM" plus the one-based port number.
        /// </summary>
        public static String SetPortName(String defaultPortName)
        {
            String portName;

            foreach (String s in SerialPort.GetPortNames())
            {
            }

            portName = defaultPortName;

            if (portName == "" || !(portName.ToLower()).StartsWith("com"))
            {
                portName = defaultPortName;
            }
            return portName;
        }
        /// <summary>
        /// With the local left null, the result is always defaultPortBaudRate converted to text and
        /// parsed back.
        /// </summary>
        public static int SetPortBaudRate(int defaultPortBaudRate)
        {
            String baudRate = null;

            if (baudRate == null || baudRate == "")
            {
                baudRate = defaultPortBaudRate.ToString();
            }

            return int.Parse(baudRate);
        }

        /// <summary>
        /// This method and the stop-bits and handshake ones below get their default from a freshly
        /// built SerialPort. The name-to-enum round trip with ignoreCase then gives back that same
        /// value.
        /// </summary>
        public static Parity SetPortParity(Parity defaultPortParity)
        {
            String parity = null;
            foreach (string s in Enum.GetNames(typeof(Parity)))
            {
            }

            if (parity == null || parity == "")
            {
                parity = defaultPortParity.ToString();
            }
            return (Parity)Enum.Parse(typeof(Parity), parity, true);
        }
        /// <summary>
        /// Returns the default data-bit count after a string round trip; the upper-casing has no
        /// effect on digits.
        /// </summary>
        public static int SetPortDataBits(int defaultPortDataBits)
        {
            string dataBits = null;

            if (dataBits == null || dataBits == "")
            {
                dataBits = defaultPortDataBits.ToString();
            }

            return int.Parse(dataBits.ToUpperInvariant());
        }

        public static StopBits SetPortStopBits(StopBits defaultPortStopBits)
        {
            string stopBits = null;
            foreach (string s in Enum.GetNames(typeof(StopBits)))
            {
            }

            if (stopBits == null || stopBits == "")
            {
                stopBits = defaultPortStopBits.ToString();
            }

            return (StopBits)Enum.Parse(typeof(StopBits), stopBits, true);
        }

        public static Handshake SetPortHandshake(Handshake defaultPortHandshake)
        {
            string handshake = null;
            foreach (string s in Enum.GetNames(typeof(Handshake)))
            {
            }

            if (handshake == null || handshake == "")
            {
                handshake = defaultPortHandshake.ToString();
            }

            return (Handshake)Enum.Parse(typeof(Handshake), handshake, true);
        }

        /// <summary>
        /// Millisecond ticks from Environment.TickCount that mark the start of the current
        /// byte-budget window in ComSendByte.
        /// </summary>
        public static int beforeTick = 0;
        public static int nowTick = 0;
        static int byteSum;
        static int deltaTick;


        //for コマンドシーケンス　.ShowDialog() のため、MainWindow.Loadedから呼び出す

        internal static void ComSend_Ready()
        {
            // Rebuilds the index from the stored name, for example "COM3" to 3 to 2. The name is
            // empty only until a port has been chosen, and then the call does nothing.
            int comname_idx = -1;
            if (comname != null && 0 < comname.Length)
            {
                comname_idx = Convert.ToInt32(comname.Replace("COM", ""));
                Utils.ComSend_Ready(comname_idx - 1);
            }
        }

        /// <summary>
        /// Looks up the process by ID through WMI's Win32_Process and reads only ExecutablePath
        /// from it.
        /// </summary>
        public static string GetMainModuleFilepath(int processId)
        {
            string wmiQueryString = "SELECT ProcessId, ExecutablePath FROM Win32_Process WHERE ProcessId = " + processId;
            using (var searcher = new ManagementObjectSearcher(wmiQueryString))
            {
                using (var results = searcher.Get())
                {
                    // No matching process gives null, and the string cast also gives null if WMI
                    // reports no path.
                    ManagementObject mo = results.Cast<ManagementObject>().FirstOrDefault();
                    if (mo != null)
                    {
                        return (string)mo["ExecutablePath"];
                    }
                }
            }
            return null;
        }
    }
}
