/*
 * A WPF message window that counts down in its title bar and hides itself when the countdown runs
 * out. It records which button was pressed in retVal. The message, timeout and cancel flag are set
 * through the parameterized constructor or the public fields, and Window_Loaded reads them, so
 * they must be set before the window loads. Clicking the text or the grid stops the countdown.
 * Every exit path hides the window rather than closing it.
 */
using System;
using System.Windows;
using System.Windows.Threading;

namespace ValdeFen
{
    public partial class MessageBoxTimerClose : System.Windows.Window
    {
        public bool bShowCancel;
        public string msg = "";
        public int nShowTimeSec = 4;
        /// <summary>
        /// Stays 0 when the window hides because the timer ran out.
        /// </summary>
        public int retVal = 0;   //1:ok，2:cancel
        public MessageBoxTimerClose()
        {
            InitializeComponent();
        }
        private System.Windows.Threading.DispatcherTimer CloseTimer;
        private Boolean isFirst = true;

        //-------------------------------------------------------------
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            txtMsg.Text = msg;
            // When Cancel is hidden, OK is moved into grid column 1.
            if (!bShowCancel)
            {
                this.btnCancel.Visibility = Visibility.Hidden;
                System.Windows.Controls.Grid.SetColumn(this.btnOk, 1);
            }

            CloseTimer = new System.Windows.Threading.DispatcherTimer();
            CloseTimer.Tick += new EventHandler(positionTimer_Tick);
            CloseTimer.Interval = TimeSpan.FromMilliseconds(1000);
            CloseTimer.Start();

            Title = "DalteVex.exe";
            if (RegiHelperSrc.Instance != null )
            {
                this.Topmost = RegiHelperSrc.Instance.AlwaysTopMost;
            }
        }
        //-------------------------------------------------------------
        private void positionTimer_Tick(object sender, EventArgs e)
        {
            string str1 = (string)Localization.LocalizationManager.LocalizationProvider.GetValue("Msg.AutoCloseNSec");
            // The decrement is postfix. With nShowTimeSec = 4, ticks one to four show 3, 2, 1 and
            // 0, and the fifth tick sees 0 and hides the window, about five seconds after load.
            if (nShowTimeSec-- <= 0)
            {
                CloseTimer.Stop();
                this.Hide();
            }
            else
            {
                // The localized string receives the remaining seconds as {0}, and "[{1}]" appends
                // the program name.
                Title = string.Format(str1 + "[{1}]", nShowTimeSec, "DalteVex.exe"); 
                if (isFirst)
                {
                    isFirst = false;
                    // On the first tick only, a countdown longer than 15 seconds selects all of
                    // the message text.
                    if (15 < nShowTimeSec)
                    {
                        txtMsg.SelectAll();
                    }
                }
            }
        }

        public MessageBoxTimerClose(string strMsg, int timeoutSec = 4, bool ShowCancel=false)
        {
            InitializeComponent();
            msg = strMsg;
            nShowTimeSec = timeoutSec;
            bShowCancel = ShowCancel;
        }

        //-------------------------------------------------------------
        private void btnOk_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            retVal = 1;
            this.Hide();
        }
        //-------------------------------------------------------------
        private void btnCancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            retVal = 2;
            this.Hide();
        }
        //-------------------------------------------------------------
        private void Window_Unloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // CloseTimer is created in Window_Loaded and is still null if the window unloads
            // without having loaded.
            if (CloseTimer != null)
            {
                CloseTimer.Stop();
            }
        }
        //-------------------------------------------------------------
        private void txtMsg_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try{
                // Any exception from clipboard access is ignored, so a failed copy leaves the
                // window unchanged.
                System.Windows.Clipboard.SetText(txtMsg.Text);
            }catch (Exception ){}
        }

        //-------------------------------------------------------------
        private void txtMsg_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Once stopped, the timer is never restarted, so the window stays open until a button
            // is pressed.
            if ((CloseTimer != null) && CloseTimer.IsEnabled ) {
                CloseTimer.Stop();
            }
        }

        //-------------------------------------------------------------
        private void Grid_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if ((CloseTimer != null) && CloseTimer.IsEnabled)
            {
                CloseTimer.Stop();
            }
        }
    }
}
