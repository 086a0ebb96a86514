/*
 * Handles the pen, eraser, screen-board and path controls of the configuration window, and writes
 * each change straight into the RegiHelperSrc.Instance settings as it happens. The spinner
 * handlers read the current boxed int from the ButtonSpinner, step and clamp it, then write it
 * back to both the control and the matching setting. The dialog handlers open WinForms folder,
 * file or color pickers, and store a path or an ARGB string only when the user confirms with OK.
 * Six screen-board image slots share one pattern: InitScreenBoardImg loads them from settings,
 * each Img handler sets a new file, and each plain handler clears a slot after a Yes answer. Both
 * kinds of handler then ask PowerInkWindow's screenBoard to rebuild its background.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.IO;
using System.IO.Compression;
using ValdeFen;
using Localization;

namespace ValdeFen
{
    /// <summary>
    /// wndConfig.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class wndConfig : Window
    {
        /// <summary>
        /// Steps the S pen width by 1 within 1..30 and saves it to PenWidthS. For example, 30 stays
        /// 30 on Increase, and 1 stays 1 on Decrease.
        /// </summary>
        private void btnSpinS_Spin(object sender, Microsoft.Windows.Controls.SpinEventArgs e)
        {
            Microsoft.Windows.Controls.ButtonSpinner btnSpin = (Microsoft.Windows.Controls.ButtonSpinner)sender;
            // The cast needs Content to hold a boxed int, so the spinner's initial Content must be
            // set as an int and not as a string, or this throws InvalidCastException.
            int size = (int)btnSpin.Content;

            if (e.Direction == Microsoft.Windows.Controls.SpinDirection.Increase)
            {
                // Any value at or above the cap is forced to 30, so a stored 35 becomes 30 on the
                // next Increase instead of 36.
                if (size >= 30)
                    size = 30;
                else
                    ++size;
            }
            else
            {
                // Decrease goes down first and then undoes the step if the result drops below 1. A
                // 1 becomes 0 and then goes back to 1.
                --size;
                if (size < 1)
                    ++size;
            }
            // The control is updated before the setting, so the spinner always shows the value
            // that was stored.
            btnSpin.Content = size;
    
            RegiHelperSrc.Instance.PenWidthS = size;
        }

        /// <summary>
        /// Same 1..30 stepping as btnSpinS_Spin, but it saves to PenWidthV. For example, 29 plus
        /// Increase gives 30, and 5 plus Decrease gives 4.
        /// </summary>
        private void btnSpinV_Spin(object sender, Microsoft.Windows.Controls.SpinEventArgs e)
        {
            Microsoft.Windows.Controls.ButtonSpinner btnSpin = (Microsoft.Windows.Controls.ButtonSpinner)sender;
            int size = (int)btnSpin.Content;

            if (e.Direction == Microsoft.Windows.Controls.SpinDirection.Increase)
            {
                if (size >= 30)
                    size = 30;
                else
                    ++size;
            }
            else
            {
                // 1 minus one is 0, which the next check turns back into 1, so Decrease never
                // stores anything below 1 from a valid start.
                --size;
                if (size < 1)
                    ++size;
            }
            btnSpin.Content = size;

            // Only PenWidthV changes here. The S width set by btnSpinS_Spin is left alone.
            RegiHelperSrc.Instance.PenWidthV = size;
        }

        /// <summary>
        /// Steps PointLineSize in units of N100, with N100 as the floor and MAX_NOTICE_LINE_1800 as
        /// the ceiling, and saves it to PointLineSize.
        /// </summary>
        private void btnPointLineSize_Spin(object sender, Microsoft.Windows.Controls.SpinEventArgs e)
        {
            Microsoft.Windows.Controls.ButtonSpinner btnSpin = (Microsoft.Windows.Controls.ButtonSpinner)sender;
            int size = (int)btnSpin.Content;

            if (e.Direction == Microsoft.Windows.Controls.SpinDirection.Increase)
            {
                // Three cases on Increase: a value below one step jumps to N100, a value at or
                // above MAX_NOTICE_LINE_1800 is clamped to it, and any other value grows by N100.
                if (size < N100)
                    size = N100;
                else if (size >= MAX_NOTICE_LINE_1800)
                    size = MAX_NOTICE_LINE_1800;
                else
                    size += N100;
            }
            else
            {
                // Decrease subtracts a full step and then floors at N100, so the lowest value can
                // be stepped down repeatedly without going under one step.
                size -= N100;
                if (size < N100)
                    size = N100;
            }
            btnSpin.Content = size;
            // The setting gets exactly the value shown in the spinner, after clamping.
            RegiHelperSrc.Instance.PointLineSize = size;
        }

        /// <summary>
        /// Steps the eraser size in tens within 10..300 and saves it to EraserSize. For example,
        /// 290 gives 300 on Increase, and 300 stays 300.
        /// </summary>
        private void btnEraserSize_Spin(object sender, Microsoft.Windows.Controls.SpinEventArgs e)
        {
            Microsoft.Windows.Controls.ButtonSpinner btnSpin = (Microsoft.Windows.Controls.ButtonSpinner)sender;
            int size = (int)btnSpin.Content;

            if (e.Direction == Microsoft.Windows.Controls.SpinDirection.Increase)
            {
                // A value below 10, such as 0, snaps to 10 on Increase instead of adding 10, so
                // the first step always lands on the floor.
                if (size < 10)
                    size = 10;
                else if (size >= 300)
                    size = 300;
                else
                    size += 10;
            }
            else
            {
                // Decrease subtracts 10 and floors at 10. For example, 25 gives 15, and 10 gives
                // 0, which is raised back to 10.
                size -= 10;
                if (size < 10)
                    size = 10;
            }
            btnSpin.Content = size;
            // As with the other spinners, the value is saved on every spin, with no separate apply
            // step.
            RegiHelperSrc.Instance.EraserSize = size;
        }

        /// <summary>
        /// Lets the user pick the data folder with the WinForms folder dialog.
        /// </summary>
        private void btnDataDirectory_Click(object sender, RoutedEventArgs e)
        {
            FolderBrowserDialog dlg = new FolderBrowserDialog();
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string netPath = dlg.SelectedPath;
                // Only the text box receives the chosen path. This handler writes nothing to
                // RegiHelperSrc, so whatever reads txtDataDirectory decides when it is kept.
                // Cancel leaves the text unchanged.
                txtDataDirectory.Text = netPath;
            }
            // Runs whether the dialog was accepted or cancelled, and asks WPF to redraw the window
            // after the modal dialog closes.
            this.InvalidateVisual();
        }

        /// <summary>
        /// Picks the contents-library folder, stores it, and refreshes the library popup in the
        /// main window.
        /// </summary>
        private void btnContentLibDirectory_Click(object sender, RoutedEventArgs e)
        {
            FolderBrowserDialog dlg = new FolderBrowserDialog();
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string netPath = dlg.SelectedPath;
                // The new folder is saved before the popup handler is called, so that call happens
                // with the updated setting already in place.
                RegiHelperSrc.Instance.ContentsLibDirectory = netPath;
                // Calls the main window's popup-opened handler directly, passing this button as
                // the sender and null event args, to reload the library view.
                PowerInkWindow.Instance.PopupContentLib_Opened(sender, null);
            }
            this.InvalidateVisual();
        }

        /// <summary>
        /// Picks an executable and stores its full path in CustomProgramPath, but only on OK.
        /// </summary>
        private void btnCustomProgramPath_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            // Two filter pairs: program extensions first, which is the default shown, then all
            // files. The spaces around the bars are part of the description and pattern text.
            dlg.Filter = "Program Files | *.exe;*.com;*.cmd;*.bat | All files | *.*";
            // The dialog title comes from the localization provider under the key
            // wndConfig.selectprogramBTN. The result is cast to string, so the provider must
            // return a string for that key.
            string message = (string)LocalizationManager.LocalizationProvider.GetValue("wndConfig.selectprogramBTN");
            dlg.Title = message;
            dlg.RestoreDirectory = true;
            // RestoreDirectory, set above, puts the process's current directory back after the
            // dialog closes, so browsing here does not change relative-path lookups elsewhere.
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string netPath = dlg.FileName;
                RegiHelperSrc.Instance.CustomProgramPath = netPath;
            }
            this.InvalidateVisual();
        }


        /// <summary>
        /// Saves the selected pen kind index to OptPenKind. If nothing is selected, SelectedIndex
        /// is -1 and -1 is stored.
        /// </summary>
        private void cbPenKind_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int nSelectedIdx = cbPenKind.SelectedIndex;
            // Assigns the index the combo box already has, so the selection itself stays the same.
            cbPenKind.SelectedIndex = nSelectedIdx;
            RegiHelperSrc.Instance.OptPenKind = nSelectedIdx;
        }

        /// <summary>
        /// The second pen-kind combo box writes to the same OptPenKind setting as cbPenKind, so
        /// whichever box was changed last decides the stored value.
        /// </summary>
        private void cbPenKind2_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int nSelectedIdx = cbPenKind2.SelectedIndex;
            cbPenKind2.SelectedIndex = nSelectedIdx;
            RegiHelperSrc.Instance.OptPenKind = nSelectedIdx;
        }

        /// <summary>
        /// Steps the optional pen thickness by 1 within 1..99 and saves it to OptPenThick.
        /// </summary>
        private void btnPenThickOpt_Spin(object sender, Microsoft.Windows.Controls.SpinEventArgs e)
        {
            Microsoft.Windows.Controls.ButtonSpinner btnSpin = (Microsoft.Windows.Controls.ButtonSpinner)sender;
            int size = (int)btnSpin.Content;

            if (e.Direction == Microsoft.Windows.Controls.SpinDirection.Increase)
            {
                // At 99, Increase keeps 99. Any higher boxed value is also clamped to 99.
                if (size >= 99)
                    size = 99;
                else
                    ++size;
            }
            else
            {
                // The same go-down-then-undo rule as the pen width spinners: 1 becomes 0 and then
                // 1 again.
                --size;
                if (size < 1)
                    ++size;
            }
            btnSpin.Content = size;

            RegiHelperSrc.Instance.OptPenThick = size;
        }

        /// <summary>
        /// Lets the user pick the optional pen color and shows it on the button before saving it.
        /// </summary>
        private void btnPenColorOpt_Click(object sender, RoutedEventArgs e)
        {
            ColorDialog dlg = new ColorDialog();
            dlg.AllowFullOpen = true;
            dlg.AnyColor = true;
            // SolidColorOnly limits the dialog to solid colors, and AllowFullOpen lets the user
            // open the custom color section.
            dlg.SolidColorOnly = true;
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // dlg.Color is a System.Drawing.Color. Its four bytes are copied one by one to
                // build the WPF System.Windows.Media.Color used below.
                byte a, r, g, b;
                a = dlg.Color.A;
                r = dlg.Color.R;
                g = dlg.Color.G;
                b = dlg.Color.B;
                // The button's background becomes a swatch of the chosen color, so the user sees
                // the choice without reopening the dialog.
                btnPenColorOpt.Background = new SolidColorBrush(Color.FromArgb(a, r, g, b));

                // Convert.ToString calls the WPF Color's ToString, which gives a hex string in
                // #AARRGGBB form. For example, opaque red is stored as #FFFF0000.
                RegiHelperSrc.Instance.OptPenColor = Convert.ToString(Color.FromArgb(a, r, g, b));
            }
            this.InvalidateVisual();
        }

        /// <summary>
        /// Same flow as btnPenColorOpt_Click, but for the board color: the swatch goes on
        /// btnBoardColorOpt and the hex string goes to OptBoardColor.
        /// </summary>
        private void btnBoardColorOpt_Click(object sender, RoutedEventArgs e)
        {
            ColorDialog dlg = new ColorDialog();
            dlg.AllowFullOpen = true;
            dlg.AnyColor = true;
            dlg.SolidColorOnly = true;
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                byte a, r, g, b;
                a = dlg.Color.A;
                r = dlg.Color.R;
                g = dlg.Color.G;
                b = dlg.Color.B;
                btnBoardColorOpt.Background = new SolidColorBrush(Color.FromArgb(a, r, g, b));

                // Stored in the same #AARRGGBB text form as OptPenColor, so both settings can be
                // parsed the same way.
                RegiHelperSrc.Instance.OptBoardColor = Convert.ToString(Color.FromArgb(a, r, g, b));
            }
            this.InvalidateVisual();
        }

        /// <summary>
        /// Fills the six slot previews (orange, yellow, green, blue, cobalt blue, purple) from
        /// their stored paths. Each slot has three outcomes: no path shows the placeholder, an
        /// existing file is loaded, and a missing file clears the stored path and then shows the
        /// placeholder.
        /// </summary>
        private void InitScreenBoardImg()
        {
            // Only an empty string counts as "no image". A null setting would fall through to
            // findFileimg, where the FileInfo constructor throws ArgumentNullException.
            if (RegiHelperSrc.Instance.ScreenBoardOrange == "")
            {
                // The placeholder is a relative URI resolved against the application, so
                // images/NoImage.png must ship with it.
                imgOrange.Source = new BitmapImage(new Uri("images/NoImage.png", UriKind.RelativeOrAbsolute));
            }
            else
            {
                // The existence check runs before the BitmapImage is built, so a deleted or moved
                // file gives the placeholder instead of a load exception.
                bool fexist = findFileimg(RegiHelperSrc.Instance.ScreenBoardOrange);
                if (fexist)
                {
                    imgOrange.Source = new BitmapImage(new Uri(RegiHelperSrc.Instance.ScreenBoardOrange, UriKind.RelativeOrAbsolute));
                }
                else
                {
                    // A stale path is blanked in the settings as well, so the next load takes the
                    // empty branch straight away.
                    RegiHelperSrc.Instance.ScreenBoardOrange = "";
                    imgOrange.Source = new BitmapImage(new Uri("images/NoImage.png", UriKind.RelativeOrAbsolute));
                }
            }

            // The yellow slot repeats the orange logic against ScreenBoardYellow and imgYellow.
            if (RegiHelperSrc.Instance.ScreenBoardYellow == "")
            {
                imgYellow.Source = new BitmapImage(new Uri("images/NoImage.png", UriKind.RelativeOrAbsolute));
            }
            else
            {
                bool fexist = findFileimg(RegiHelperSrc.Instance.ScreenBoardYellow);
                if (fexist)
                {
                    imgYellow.Source = new BitmapImage(new Uri(RegiHelperSrc.Instance.ScreenBoardYellow, UriKind.RelativeOrAbsolute));
                }
                else
                {
                    // As for orange, a missing yellow file is removed from the settings
                    // permanently.
                    RegiHelperSrc.Instance.ScreenBoardYellow = "";
                    imgYellow.Source = new BitmapImage(new Uri("images/NoImage.png", UriKind.RelativeOrAbsolute));
                }
            }

            // The green slot follows the same three-way check.
            if (RegiHelperSrc.Instance.ScreenBoardGreen == "")
            {
                imgGreen.Source = new BitmapImage(new Uri("images/NoImage.png", UriKind.RelativeOrAbsolute));
            }
            else
            {
                bool fexist = findFileimg(RegiHelperSrc.Instance.ScreenBoardGreen);
                if (fexist)
                {
                    imgGreen.Source = new BitmapImage(new Uri(RegiHelperSrc.Instance.ScreenBoardGreen, UriKind.RelativeOrAbsolute));
                }
                else
                {
                    RegiHelperSrc.Instance.ScreenBoardGreen = "";
                    imgGreen.Source = new BitmapImage(new Uri("images/NoImage.png", UriKind.RelativeOrAbsolute));
                }
            }
            
            // The blue slot follows the same three-way check.
            if (RegiHelperSrc.Instance.ScreenBoardBlue == "")
            {
                imgBlue.Source = new BitmapImage(new Uri("images/NoImage.png", UriKind.RelativeOrAbsolute));
            }
            else
            {
                bool fexist = findFileimg(RegiHelperSrc.Instance.ScreenBoardBlue);
                if (fexist)
                {
                    imgBlue.Source = new BitmapImage(new Uri(RegiHelperSrc.Instance.ScreenBoardBlue, UriKind.RelativeOrAbsolute));
                }
                else
                {
                    RegiHelperSrc.Instance.ScreenBoardBlue = "";
                    imgBlue.Source = new BitmapImage(new Uri("images/NoImage.png", UriKind.RelativeOrAbsolute));
                }
            }

            // The cobalt blue slot follows the same three-way check. It is separate from
            // ScreenBoardBlue.
            if (RegiHelperSrc.Instance.ScreenBoardCobaltBlue == "")
            {
                imgCobaltBlue.Source = new BitmapImage(new Uri("images/NoImage.png", UriKind.RelativeOrAbsolute));
            }
            else
            {
                bool fexist = findFileimg(RegiHelperSrc.Instance.ScreenBoardCobaltBlue);
                if (fexist)
                {
                    imgCobaltBlue.Source = new BitmapImage(new Uri(RegiHelperSrc.Instance.ScreenBoardCobaltBlue, UriKind.RelativeOrAbsolute));
                }
                else
                {
                    RegiHelperSrc.Instance.ScreenBoardCobaltBlue = "";
                    imgCobaltBlue.Source = new BitmapImage(new Uri("images/NoImage.png", UriKind.RelativeOrAbsolute));
                }
            }
            
            // The purple slot is the last of the six and follows the same three-way check.
            if (RegiHelperSrc.Instance.ScreenBoardPurple == "")
            {
                imgPurple.Source = new BitmapImage(new Uri("images/NoImage.png", UriKind.RelativeOrAbsolute));
            }
            else
            {
                bool fexist = findFileimg(RegiHelperSrc.Instance.ScreenBoardPurple);
                if (fexist)
                {
                    imgPurple.Source = new BitmapImage(new Uri(RegiHelperSrc.Instance.ScreenBoardPurple, UriKind.RelativeOrAbsolute));
                }
                else
                {
                    RegiHelperSrc.Instance.ScreenBoardPurple = "";
                    imgPurple.Source = new BitmapImage(new Uri("images/NoImage.png", UriKind.RelativeOrAbsolute));
                }
            }
        }

        /// <summary>
        /// Reports whether fPath names an existing file. A directory path gives false, and an empty
        /// or malformed path makes the FileInfo constructor throw.
        /// </summary>
        private bool findFileimg(string fPath)
        {
            FileInfo fi = new FileInfo(fPath);
            // Exists does not throw for missing or inaccessible files. It just returns false, so
            // the callers treat those files the same as deleted ones.
            return fi.Exists;
        }

        /// <summary>
        /// Clears the orange slot after a Yes/No confirmation, then asks the main window's screen
        /// board to rebuild its background.
        /// </summary>
        private void btnOrange_Click(object sender, RoutedEventArgs e)
        {

            // A WinForms message box with fixed English text, titled with the main window's title.
            // Any answer except Yes leaves the slot as it is.
            System.Windows.Forms.DialogResult wndRgstHelper = System.Windows.Forms.MessageBox.Show("Do you want to delete?", System.Windows.Application.Current.MainWindow.Title, System.Windows.Forms.MessageBoxButtons.YesNo);
            if (wndRgstHelper == System.Windows.Forms.DialogResult.Yes)
            {
                // The preview is reset before the setting is cleared, and both happen before the
                // background rebuild, so the rebuild reads the empty path.
                imgOrange.Source = new BitmapImage(new Uri("images/NoImage.png", UriKind.RelativeOrAbsolute));
                RegiHelperSrc.Instance.ScreenBoardOrange = "";
                // The rebuild is wrapped in an action so that it runs through this window's
                // dispatcher.
                Action actionBackground = new Action(() =>
                {
                    // PowerInkWindow.isLoadCompleted guards the call, so nothing touches
                    // screenBoard until that flag is set. Otherwise only the setting changes.
                    if (PowerInkWindow.isLoadCompleted)
                    {
                        PowerInkWindow.Instance.screenBoard.InitBoardBackground();
                    }
                });
                // Dispatcher.Invoke runs synchronously, so the handler returns only after the
                // background rebuild has finished.
                this.Dispatcher.Invoke(actionBackground);
            }
        }

        /// <summary>
        /// Chooses a new orange image file, shows it, stores its full path, and rebuilds the
        /// screen-board background.
        /// </summary>
        private void btnOrangeImg_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            // Image extensions are the default filter. The all-files option lets any file through,
            // and a non-image then fails in the BitmapImage constructor and is caught below.
            dlg.Filter = "Image files | *.jpg;*.jpeg;*.png;*.bmp;*.gif;*.tif;*.tiff | All files | *.*";
            dlg.Title = "Select a ScreenBoard image file";
            dlg.RestoreDirectory = true;
            // The try covers the dialog, the image decode, and the background rebuild, so a
            // failure in any of them shows the same File Open Error box.
            try
            {
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // The BitmapImage is built from the absolute file path before the setting is
                    // written. If decoding throws, ScreenBoardOrange keeps its old value.
                    imgOrange.Source = new BitmapImage(new Uri(dlg.FileName));
                    RegiHelperSrc.Instance.ScreenBoardOrange = dlg.FileName;
                    Action actionBackground = new Action(() =>
                    {
                        if (PowerInkWindow.isLoadCompleted)
                        {
                            PowerInkWindow.Instance.screenBoard.InitBoardBackground();
                        }
                    });
                    // This is the same guarded, synchronous rebuild used by the delete handlers.
                    this.Dispatcher.Invoke(actionBackground);
                }
                // Runs after the dialog whether or not a file was chosen. It is skipped only when
                // an exception jumps to the catch.
                this.InvalidateVisual();
            }
            catch (Exception ex)
            {
                // Shows the exception message in a WPF message box with a warning icon. The
                // preview may already show the new image if the failure came later, in the
                // rebuild.
                System.Windows.MessageBox.Show("File Open Error : " + ex.Message, System.Windows.Application.Current.MainWindow.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        /// <summary>
        /// Clears the yellow slot with the same confirm, reset, and rebuild sequence as
        /// btnOrange_Click.
        /// </summary>
        private void btnYellow_Click(object sender, RoutedEventArgs e)
        {

            System.Windows.Forms.DialogResult wndRgstHelper = System.Windows.Forms.MessageBox.Show("Do you want to delete?", System.Windows.Application.Current.MainWindow.Title, System.Windows.Forms.MessageBoxButtons.YesNo);
            if (wndRgstHelper == System.Windows.Forms.DialogResult.Yes)
            {
                imgYellow.Source = new BitmapImage(new Uri("images/NoImage.png", UriKind.RelativeOrAbsolute));
                // Clearing ScreenBoardYellow makes InitScreenBoardImg show the placeholder the
                // next time it runs.
                RegiHelperSrc.Instance.ScreenBoardYellow = "";
                Action actionBackground = new Action(() =>
                {
                    if (PowerInkWindow.isLoadCompleted)
                    {
                        PowerInkWindow.Instance.screenBoard.InitBoardBackground();
                    }
                });
                this.Dispatcher.Invoke(actionBackground);
            }
        }

        /// <summary>
        /// Sets the yellow image the same way as btnOrangeImg_Click, so a decode failure leaves
        /// ScreenBoardYellow unchanged.
        /// </summary>
        private void btnYellowImg_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "Image files | *.jpg;*.jpeg;*.png;*.bmp;*.gif;*.tif;*.tiff | All files | *.*";
            dlg.Title = "Select a ScreenBoard image file";
            dlg.RestoreDirectory = true;
            try
            {
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    imgYellow.Source = new BitmapImage(new Uri(dlg.FileName));
                    RegiHelperSrc.Instance.ScreenBoardYellow = dlg.FileName;
                    Action actionBackground = new Action(() =>
                    {
                        if (PowerInkWindow.isLoadCompleted)
                        {
                            PowerInkWindow.Instance.screenBoard.InitBoardBackground();
                        }
                    });
                    this.Dispatcher.Invoke(actionBackground);
                }
                this.InvalidateVisual();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("File Open Error : " + ex.Message, System.Windows.Application.Current.MainWindow.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        /// <summary>
        /// Clears the green slot after Yes, then rebuilds the background if the main window has
        /// finished loading.
        /// </summary>
        private void btnGreen_Click(object sender, RoutedEventArgs e)
        {

            System.Windows.Forms.DialogResult wndRgstHelper = System.Windows.Forms.MessageBox.Show("Do you want to delete?", System.Windows.Application.Current.MainWindow.Title, System.Windows.Forms.MessageBoxButtons.YesNo);
            if (wndRgstHelper == System.Windows.Forms.DialogResult.Yes)
            {
                imgGreen.Source = new BitmapImage(new Uri("images/NoImage.png", UriKind.RelativeOrAbsolute));
                RegiHelperSrc.Instance.ScreenBoardGreen = "";
                Action actionBackground = new Action(() =>
                {
                    if (PowerInkWindow.isLoadCompleted)
                    {
                        PowerInkWindow.Instance.screenBoard.InitBoardBackground();
                    }
                });
                this.Dispatcher.Invoke(actionBackground);
            }
        }

        /// <summary>
        /// Sets the green image. The preview is updated first, then ScreenBoardGreen, then the
        /// background.
        /// </summary>
        private void btnGreenImg_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "Image files | *.jpg;*.jpeg;*.png;*.bmp;*.gif;*.tif;*.tiff | All files | *.*";
            dlg.Title = "Select a ScreenBoard image file";
            dlg.RestoreDirectory = true;
            try
            {
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    imgGreen.Source = new BitmapImage(new Uri(dlg.FileName));
                    RegiHelperSrc.Instance.ScreenBoardGreen = dlg.FileName;
                    Action actionBackground = new Action(() =>
                    {
                        if (PowerInkWindow.isLoadCompleted)
                        {
                            PowerInkWindow.Instance.screenBoard.InitBoardBackground();
                        }
                    });
                    this.Dispatcher.Invoke(actionBackground);
                }
                this.InvalidateVisual();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("File Open Error : " + ex.Message, System.Windows.Application.Current.MainWindow.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        /// <summary>
        /// Clears the blue slot after confirmation, using the same guarded rebuild as the other
        /// slots.
        /// </summary>
        private void btnBlue_Click(object sender, RoutedEventArgs e)
        {

            System.Windows.Forms.DialogResult wndRgstHelper = System.Windows.Forms.MessageBox.Show("Do you want to delete?", System.Windows.Application.Current.MainWindow.Title, System.Windows.Forms.MessageBoxButtons.YesNo);
            if (wndRgstHelper == System.Windows.Forms.DialogResult.Yes)
            {
                imgBlue.Source = new BitmapImage(new Uri("images/NoImage.png", UriKind.RelativeOrAbsolute));
                RegiHelperSrc.Instance.ScreenBoardBlue = "";
                Action actionBackground = new Action(() =>
                {
                    if (PowerInkWindow.isLoadCompleted)
                    {
                        PowerInkWindow.Instance.screenBoard.InitBoardBackground();
                    }
                });
                this.Dispatcher.Invoke(actionBackground);
            }
        }

        /// <summary>
        /// Sets the blue image. Errors from the dialog, the decode, or the rebuild are reported,
        /// not thrown.
        /// </summary>
        private void btnBlueImg_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "Image files | *.jpg;*.jpeg;*.png;*.bmp;*.gif;*.tif;*.tiff | All files | *.*";
            dlg.Title = "Select a ScreenBoard image file";
            dlg.RestoreDirectory = true;
            try
            {
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    imgBlue.Source = new BitmapImage(new Uri(dlg.FileName));
                    RegiHelperSrc.Instance.ScreenBoardBlue = dlg.FileName;
                    Action actionBackground = new Action(() =>
                    {
                        if (PowerInkWindow.isLoadCompleted)
                        {
                            PowerInkWindow.Instance.screenBoard.InitBoardBackground();
                        }
                    });
                    this.Dispatcher.Invoke(actionBackground);
                }
                this.InvalidateVisual();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("File Open Error : " + ex.Message, System.Windows.Application.Current.MainWindow.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        /// <summary>
        /// Clears the cobalt blue slot. It is stored separately from ScreenBoardBlue, so clearing
        /// one does not touch the other.
        /// </summary>
        private void btnCobaltBlue_Click(object sender, RoutedEventArgs e)
        {

            System.Windows.Forms.DialogResult wndRgstHelper = System.Windows.Forms.MessageBox.Show("Do you want to delete?", System.Windows.Application.Current.MainWindow.Title, System.Windows.Forms.MessageBoxButtons.YesNo);
            if (wndRgstHelper == System.Windows.Forms.DialogResult.Yes)
            {
                imgCobaltBlue.Source = new BitmapImage(new Uri("images/NoImage.png", UriKind.RelativeOrAbsolute));
                RegiHelperSrc.Instance.ScreenBoardCobaltBlue = "";
                Action actionBackground = new Action(() =>
                {
                    if (PowerInkWindow.isLoadCompleted)
                    {
                        PowerInkWindow.Instance.screenBoard.InitBoardBackground();
                    }
                });
                this.Dispatcher.Invoke(actionBackground);
            }
        }

        /// <summary>
        /// Sets the cobalt blue image with the same decode-then-store order.
        /// </summary>
        private void btnCobaltBlueImg_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "Image files | *.jpg;*.jpeg;*.png;*.bmp;*.gif;*.tif;*.tiff | All files | *.*";
            dlg.Title = "Select a ScreenBoard image file";
            dlg.RestoreDirectory = true;
            try
            {
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    imgCobaltBlue.Source = new BitmapImage(new Uri(dlg.FileName));
                    RegiHelperSrc.Instance.ScreenBoardCobaltBlue = dlg.FileName;
                    Action actionBackground = new Action(() =>
                    {
                        if (PowerInkWindow.isLoadCompleted)
                        {
                            PowerInkWindow.Instance.screenBoard.InitBoardBackground();
                        }
                    });
                    this.Dispatcher.Invoke(actionBackground);
                }
                this.InvalidateVisual();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("File Open Error : " + ex.Message, System.Windows.Application.Current.MainWindow.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        /// <summary>
        /// Clears the purple slot, the last of the six, with the same confirm and rebuild.
        /// </summary>
        private void btnPurple_Click(object sender, RoutedEventArgs e)
        {

            System.Windows.Forms.DialogResult wndRgstHelper = System.Windows.Forms.MessageBox.Show("Do you want to delete?", System.Windows.Application.Current.MainWindow.Title, System.Windows.Forms.MessageBoxButtons.YesNo);
            if (wndRgstHelper == System.Windows.Forms.DialogResult.Yes)
            {
                imgPurple.Source = new BitmapImage(new Uri("images/NoImage.png", UriKind.RelativeOrAbsolute));
                RegiHelperSrc.Instance.ScreenBoardPurple = "";
                Action actionBackground = new Action(() =>
                {
                    if (PowerInkWindow.isLoadCompleted)
                    {
                        PowerInkWindow.Instance.screenBoard.InitBoardBackground();
                    }
                });
                this.Dispatcher.Invoke(actionBackground);
            }
        }

        /// <summary>
        /// Sets the purple image, following the same sequence as the other five Img handlers.
        /// </summary>
        private void btnPurpleImg_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "Image files | *.jpg;*.jpeg;*.png;*.bmp;*.gif;*.tif;*.tiff | All files | *.*";
            dlg.Title = "Select a ScreenBoard image file";
            dlg.RestoreDirectory = true;
            try
            {
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    imgPurple.Source = new BitmapImage(new Uri(dlg.FileName));
                    // The full path chosen in the dialog is stored, which is the form
                    // InitScreenBoardImg later checks with findFileimg.
                    RegiHelperSrc.Instance.ScreenBoardPurple = dlg.FileName;
                    Action actionBackground = new Action(() =>
                    {
                        if (PowerInkWindow.isLoadCompleted)
                        {
                            PowerInkWindow.Instance.screenBoard.InitBoardBackground();
                        }
                    });
                    this.Dispatcher.Invoke(actionBackground);
                }
                this.InvalidateVisual();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("File Open Error : " + ex.Message, System.Windows.Application.Current.MainWindow.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }
    }
}
