using System.Windows;
using System.Windows.Controls;

namespace ContentsLibrary
{
    /// <summary>
    /// Asks for the name of a new folder; OK creates it under the folder selected in the library (MainPage.ReFlashDirectory).
    /// </summary>
    public class InputDialogBox : ChildWindow
    {
        private readonly TextBox txtName = new TextBox { Width = 240, Margin = new Thickness(8) };

        public InputDialogBox()
        {
            Button btnOK = new Button { Content = "OK", Width = 80, Margin = new Thickness(8), IsDefault = true };
            btnOK.Click += (s, e) =>
            {
                if (txtName.Text.Length == 0) return;
                ((MainPage)Application.Current.RootVisual).ReFlashDirectory(txtName.Text);
                Close();
            };
            Content = new StackPanel { Children = { txtName, btnOK } };
            Loaded += (s, e) => txtName.Focus();
        }
    }
}
