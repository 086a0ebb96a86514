/*
 * Shows a message dialog whose buttons record the user's choice in State and then close the
 * window, so the caller reads State once the dialog has ended. setText and setFileList fill in the
 * message and a menu of file paths before the dialog is shown. Picking a menu entry also stores
 * that entry's full path in ReOpenFileName. When the window closes, each menu item's click handler
 * is detached and the item is removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Ink;
using System.Windows.Interop;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Win32;
using ValdeFen;
using System.Windows.Controls.Primitives;

namespace ValdeFen {
    /// <summary>
    /// PPT 파일(Shape있는)을 목록에 추가 + PPT닫을 때
    /// </summary>
    public partial class MessageBoxPPTClose : Window {
        public MessageBoxResult DialogResult2 = MessageBoxResult.Cancel;
        /// <summary>
        /// Codes set here: 0 for cancel, 1 for OK, 3 for close-and-open, and 4 for a file picked
        /// from the menu. It stays 0 if the window is closed any other way.
        /// </summary>
        public int State = 0;
        public String FilePath = "";
        public String ReOpenFileName = "";

        public MessageBoxPPTClose() {
            InitializeComponent();
            this.Closing += MessageBoxPPTClose_Closing;
        }

        void MessageBoxPPTClose_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
            this.Dispose();
        }

        /// <summary>
        /// Only 1 and 2 change the background. Any other value leaves the current background as it
        /// is.
        /// </summary>
        public void setBtnCloseAndOpenColor(int n) {
            switch (n) {
                case 1: this.btnCloseAndOpen.Background = System.Windows.Media.Brushes.LightYellow; break;
                case 2: this.btnCloseAndOpen.Background = System.Windows.Media.Brushes.LightCyan; break;
            }            
        }

        private void btnCloseAndOpen_Click(object sender, RoutedEventArgs e) {
            this.State = 3;
            this.Close();
        }

        private void btnOk_Click(object sender, RoutedEventArgs e) {
            this.State = 1;
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e) {
            this.State = 0;
            this.Close();
        }

        private void MenuItem_Click(object sender, RoutedEventArgs e) {
            this.State = 4;
            // Tag holds the full path set in setFileList, while the Header shows only the file
            // name.
            this.ReOpenFileName = (sender as MenuItem).Tag as string;
            this.Close();
        }

        internal void setText(string msg) {
            this.txtMsg.Text = msg;
        }

        internal void setFileList(List<string> list) {
            // A list with zero or one path adds nothing to the menu.
            if( 1 < list.Count ) {
                for( int i = 0; i < list.Count; i++ ) {
                    MenuItem mnu = new MenuItem();
                    mnu.Visibility = System.Windows.Visibility.Visible;
                    mnu.Tag = list[i];
                    mnu.Header = Utils.getFileName(list[i]);
                    mnu.Click += MenuItem_Click;
                    mnu.ToolTip = list[i];
                    mnu.IsCheckable = false;
                    // The entry equal to CPPTMake.strLatestFile appears checked. Because
                    // IsCheckable is false, clicking an entry does not toggle its check.
                    mnu.IsChecked = ( list[i] == CPPTMake.strLatestFile );
                    this.mnuList.Items.Add(mnu);
                }
            }
        }

        private void Dispose() {
            // The loop walks from the end so that RemoveAt does not shift the indexes it has yet
            // to visit.
            for (int i = this.mnuList.Items.Count - 1; 0 <= i; i--) {
                (this.mnuList.Items[i] as MenuItem).Click -= MenuItem_Click;
                this.mnuList.Items.RemoveAt(i);
            }            
        }
    }
}
