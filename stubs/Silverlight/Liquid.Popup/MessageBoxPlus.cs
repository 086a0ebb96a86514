// Stand-in for Liquid's MessageBoxPlus (Liquid.Popup.dll, a Silverlight control library): shows its message in WPF's modal message box.
using System.Windows;
using System.Windows.Controls;

namespace Liquid
{
    public class MessageBoxPlus : Control
    {
        public void ShowAsModal(string message, string title)
        {
            MessageBox.Show(message, title);
        }
    }
}
