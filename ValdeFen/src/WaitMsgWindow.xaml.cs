/*
 * A WPF window that shows a message, with the Msg property reading and writing the text of its
 * lblMsg label.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ValdeFen
{
    /// <summary>
    /// WaitMsgWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class WaitMsgWindow : Window
    {
        public WaitMsgWindow()
        {
            // This call creates lblMsg, so Msg works only after the constructor has run.
            InitializeComponent();

            
        }

        public String Msg
        {
            get
            {
                // Content holds an object, so the getter returns that object's string form.
                return lblMsg.Content.ToString();
            }
            set
            {
                lblMsg.Content = value;
            }
        }

    }
}
