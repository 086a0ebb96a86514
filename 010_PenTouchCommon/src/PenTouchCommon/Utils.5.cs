using System;
using System.Windows;

namespace PenTouchCommon
{
    public partial class Utils
    {
        /// <summary>Shows a message with an OK button.</summary>
        public static void MessageBoxShow(string msg)
        {
            MessageBox.Show(msg);
        }

        /// <summary>Shows an exception's message, with its stack trace, as an error.</summary>
        public static void MessageBoxShowError(Exception ex)
        {
            MessageBox.Show(ex.Message + "\n" + ex.StackTrace, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
        }

        /// <summary>Asks a yes/no question; the answer the user gave.</summary>
        public static MessageBoxResult MessageBoxShowYN(string msg)
        {
            return MessageBox.Show(msg, "", MessageBoxButton.YesNo, MessageBoxImage.Question);
        }
    }
}
