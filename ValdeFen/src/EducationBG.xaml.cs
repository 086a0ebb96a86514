/*
 * Shows a movable, resizable picker of background images. doEducationBackgroundInit copies bundled
 * images from the program's Resources/EducationBackground folder into a per-language data folder
 * under localized names. ClsImageLoader.LoadImages turns each file in that folder into a list tile
 * whose Border Tag holds the file's path. Picking a tile stores that path in the static
 * ClsImageLoader.selectedDir, sets mIsOk and raises OkClicked. ok() and okReplace() then act on
 * that path through PowerInkWindow.Instance, and only when mIsOk is true.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using Localization;
using Microsoft.Win32;
using System.Printing;
using System.Windows.Media.Animation;
using System.Windows.Ink;

namespace ValdeFen
{
    public partial class EducationBG : UserControl
    {
        /// <summary>
        /// Backing field for Instance; the constructor overwrites it, so it points to the most
        /// recently constructed control.
        /// </summary>
        private static EducationBG m_Instance = null;
        /// <summary>
        /// 현재 창의 크기 상태
        /// </summary>
        private System.Windows.WindowState m_windowState;       // resize에 사용되는 변수

        /// <summary>
        /// Resize Thumb에서 사용되는 변수
        /// Drag가 End되는 순가이 X,Y 값 
        /// </summary>
        private Size endSize;
        /// <summary>
        /// True only after ShowImage2Background found a non-empty path; ok() and okReplace() return
        /// without action while it is false.
        /// </summary>
        private bool mIsOk = false;
        /// <summary>
        /// Blocks repeated OK presses. It is set by btnOK_Click and cleared by btnHide_Click or any
        /// change of IsVisible, so a second press only takes effect after the control is hidden or
        /// shown again.
        /// </summary>
        public bool isClicked;
        /// <summary>
        /// Folder that ok() compares the chosen path against. A path not containing this text is
        /// first copied into its "img" subfolder before insertion.
        /// </summary>
        public string dataFolder = "";
              
        public delegate void OkClickedHandler(EducationBG sender);
        /// <summary>
        /// Initialized with an empty delegate, so raising the event needs no subscriber.
        /// </summary>
        public event OkClickedHandler OkClicked = delegate { };
            
        /// <summary>
        /// Raised by ClickMeExplore_MouseLeftButtonUp with the education background folder path.
        /// </summary>
        public delegate void OpenExplorerHandler(EducationBG sender, string path);
        /// <summary>
        /// Event if Nipple Explorer  MouseClick , StylusEnter, Touch Enter
        /// </summary>
        public event OpenExplorerHandler OpenExplorer = delegate { };

        /// <summary>
        /// The private setter means only this class can replace the shared instance.
        /// </summary>
        public static EducationBG Instance
        {
            get { return m_Instance; }
            private set { m_Instance = value; }
        }

        #region ctor
        /// <summary>
        /// The order matters: images are copied into the data folder before the list styling and
        /// slider bindings are applied. An exception from InitializeComponent is swallowed, but the
        /// later steps still run.
        /// </summary>
        public EducationBG()
        {
            try
            {
                this.InitializeComponent();
                // Every show or hide re-arms the OK button by clearing isClicked.
                this.IsVisibleChanged += EducationBG_IsVisibleChanged;

            }
            catch (Exception ex)
            {

            }
            // An exception thrown by EducationBGFileName for a bad resource name is not caught
            // here and leaves the constructor.
            doEducationBackgroundInit();

            listBox.Background = System.Windows.Media.Brushes.Transparent;
            listBox.BorderThickness = new Thickness(0.0);

            EducationBG.Instance = this;
            BindingProcess();
        }
        #endregion
        /// <summary>
        /// Fires on both showing and hiding, so isClicked starts false each time the picker
        /// appears.
        /// </summary>
        void EducationBG_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            isClicked = false;
        }
        /// <summary>
        /// Ties each tile's width and height to the slider value, so moving the slider resizes all
        /// tiles together as squares. listBox.ItemsSource must be set and hold only Grid items when
        /// this runs, or the foreach fails.
        /// </summary>
        private void BindingProcess()
        {
            Binding bind;
            foreach (Grid grd in listBox.ItemsSource)
            {
                bind = new Binding("Value");
                bind.Source = slider;

                BindingOperations.SetBinding(grd, Grid.WidthProperty, bind);
                BindingOperations.SetBinding(grd, Grid.HeightProperty, bind);
            }
        }
        #region ResizeLogic
        /// <summary>
        /// Captures mouse and stylus so the drag keeps reporting when the pointer leaves the thumb.
        /// Capture is taken even when maximized, and resizeThumb_DragCompleted releases it.
        /// </summary>
        private void resizeThumb_DragStarted(object sender, DragStartedEventArgs e)
        {
            resizeThumb.CaptureMouse();
            resizeThumb.CaptureStylus();

            if (m_windowState == WindowState.Maximized)
            {
                return;
            }
            // Seeds the running size with the current rendered size of LayoutRoot; DragDelta adds
            // its changes onto this value.
            endSize = new Size(LayoutRoot.ActualWidth, LayoutRoot.ActualHeight);
            return;
        }

        /// <summary>
        /// Applies the drag change to the stored size and clamps the result. Width and height may
        /// not go below 300. They also may not reach past the screen edge, measured from the
        /// current move offset in Layout_Trans. For example, a stored width of 400 with a change of
        /// -150 gives 250, which is raised to 300. On a 1920-wide screen with Layout_Trans.X at
        /// 200, a width of 1800 is cut to 1720.
        /// </summary>
        private void resizeThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
           
            if (m_windowState == WindowState.Maximized)
            {
                return;
            }

            double newWidth = endSize.Width + e.HorizontalChange;
            double newHeight = endSize.Height + e.VerticalChange;

            if (newWidth <= 300)
            {
                newWidth = 300;
            }
            if (newHeight <= 300)
            {
                newHeight = 300;
            }

            // Screen size comes from PowerInkWindow, so the clamp is against that screen and not
            // the parent container.
            double scrWidth = PowerInkWindow.SWidth();
            double scrHeight = PowerInkWindow.SHeight();

            // A negative or zero offset leaves the full screen width as the limit, because the
            // left part of the control is already off-screen or at the edge.
            if (Layout_Trans.X > 0)
            {
                if (newWidth > (scrWidth - Layout_Trans.X))
                {
                    newWidth = scrWidth - Layout_Trans.X;
                }
            }
            else
            {
                if (newWidth > scrWidth)
                {
                    newWidth = scrWidth;
                }
            }

            if (Layout_Trans.Y > 0)
            {
                if (newHeight > (scrHeight - Layout_Trans.Y))
                {
                    newHeight = scrHeight - Layout_Trans.Y;
                }
            }
            else
            {
                if (newHeight > scrHeight)
                {
                    newHeight = scrHeight;
                }
            }

            // endSize is updated with the clamped value, so the next delta builds on the size
            // actually applied rather than on the raw pointer position.
            if (m_windowState != WindowState.Maximized)
            {
                endSize.Width = newWidth;
                endSize.Height = newHeight;

                LayoutRoot.Width = newWidth;
                LayoutRoot.Height = newHeight;
            }
            return;
        }

        /// <summary>
        /// Public view of mIsOk; setting it here changes whether ok() and okReplace() act.
        /// </summary>
        public bool isOK
        {
            get { return mIsOk; }
            set { mIsOk = value; }
        }

        private void Window_Closed(object sender, EventArgs e)
        {

        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {

        }
        #endregion

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Reads the shared static selection, so every EducationBG instance reports the same path.
        /// </summary>
        public string dirPath
        {
            get
            {
                return ClsImageLoader.selectedDir;
            }
        }

        /// <summary>
        /// Cancels: clearing mIsOk makes any later ok() or okReplace() call do nothing until a new
        /// choice is made.
        /// </summary>
        private void btnHide_Click(object sender, RoutedEventArgs e)
        {
            // isOK = false means cancel educational background
            mIsOk = false;
            this.Visibility = Visibility.Hidden;
            isClicked = false;
        }

        /// <summary>
        /// The isClicked check stops a second OK press before the picker is hidden or shown again.
        /// Without it, ShowImage2Background would run again and OkClicked would be raised again.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
           
            lock (this)
            {
                if (!isClicked)
                {
                    isClicked = true;
                    // SelectedItem may be null. ShowImage2Background then keeps the previously
                    // stored path, and OkClicked is still raised.
                    var selectedGrid = (Grid)listBox.SelectedItem;
                    //Tag.Tostring() => file path
                    ShowImage2Background(selectedGrid);
                    if (OkClicked != null) { OkClicked(this); }
                }
            }
        }


        /// <summary>
        /// Turns a tile into a path. The tile's first child is the Border that LoadImages tagged
        /// with the full file path. With a null tile, the previous selectedDir is kept, so an
        /// earlier choice can be reused.
        /// </summary>
        private void ShowImage2Background(Grid selectedGrid)
        {
            if (selectedGrid != null)
            {
                Border srcBdr = (Border)selectedGrid.Children[0];
                ClsImageLoader.selectedDir = srcBdr.Tag.ToString();
            }
            
            // Only a non-empty path enables ok() and okReplace(); a missing one leaves mIsOk
            // false.
            if (ClsImageLoader.selectedDir == null || ClsImageLoader.selectedDir.Length == 0)
            {
                mIsOk = false;
                return;
            }

            mIsOk = true;

        }
     
        /// <summary>
        /// Inserts the chosen image into the main window, but only when mIsOk is true. The work
        /// runs synchronously on PowerInkWindow's dispatcher, so it waits for the UI thread to
        /// finish.
        /// </summary>
        internal void ok()
        {
            if (mIsOk)
            {
                PowerInkWindow mw = PowerInkWindow.Instance;
                mw.Dispatcher.Invoke(new Action(delegate()
                {                
                    //배경 입활때도 마지막 page 갤러리 위치로...
                    if (mw.CurSli != null)
                    {
                        // The current slide's canvas is saved before the image is inserted.
                        mw.pageExplorer.SaveCanvas(mw.CurSli, mw.canvas);
                    }

                    string file_path = dirPath;
                    // A path that does not contain dataFolder is first copied into dataFolder's
                    // img subfolder, and that copy is inserted. An empty result means the copy
                    // failed, and nothing is inserted.
                    if (dirPath.IndexOf(dataFolder) == -1)
                    {
                        file_path = copyImageToDatafolder(dirPath, dataFolder);
                    }
                    if (file_path != "")
                    {
                        mw.InsertImage(file_path);
                    }
                    

                }));
            }
        }

        /// <summary>
        /// Copies the file into dataFolder/img, creating that folder when needed. The new name is a
        /// yyMMddHHmmss timestamp, an underscore and the original file name. Any copy error is
        /// written to standard error and turns the result into an empty string. File.Copy does not
        /// overwrite here, so copying the same file twice within one second fails that way.
        /// </summary>
        private string copyImageToDatafolder(string p, string dataFolder)
        {
            FileInfo f = new FileInfo(p);
            string new_dir_path = dataFolder + Utils.SEPA + "img";
            Directory.CreateDirectory(new_dir_path);
            string new_path = dataFolder + Utils.SEPA + "img" + Utils.SEPA + DateTime.Now.ToString("yyMMddHHmmss") + "_" + f.Name;
            try
            {
                File.Copy(p, new_path);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.Message);
                Console.Error.WriteLine(ex.StackTrace);
                new_path = "";
            }

            return new_path;
        }

        /// <summary>
        /// Replaces the current image with the chosen file, using the original path with no copy
        /// into dataFolder. Like ok(), it runs synchronously on the main window's dispatcher and
        /// only when mIsOk is true.
        /// </summary>
        internal void okReplace()
        {
            if (mIsOk)
            {

                PowerInkWindow mw = PowerInkWindow.Instance;
                mw.Dispatcher.Invoke(new Action(delegate()
                {
                    // 배경화면을 변경할 때 -i 를 지운다.
                    if (mw.CurSli != null && mw.CurSli.IconPath != null)
                    {
                        // The current slide's entry in the page explorer's icon thumbnail
                        // dictionary is blanked, not removed, and only when it exists. The replace
                        // then starts from an empty thumbnail entry.
                        if (mw.pageExplorer.getDictIconFileThumbList().ContainsKey(mw.CurSli.IconPath))
                        {
                            mw.pageExplorer.getDictIconFileThumbList()[mw.CurSli.IconPath] = "";
                        }
                    }
                        mw.ReplaceImage(dirPath);
                   
                        

                }));
            }
        }

        #region moved from pageExplorer
        

        /// <summary>
        /// Builds BoardDataDirectory/EduationBackground/&lt;culture name&gt;, creating it when
        /// missing and ignoring errors. The path is returned even if creation failed.
        /// doEducationBackgroundInit builds the same string, so the two must stay in step.
        /// </summary>
        public static string getEducationBackgroundDir
        {
            get
            {
                string langCode = LocalizationManager.CurrentCulture.ToString();
                string boardEducationDataDirectory = RegiHelperSrc.Instance.BoardDataDirectory + Utils.SEPA + "EduationBackground" + Utils.SEPA + langCode;
                try
                {
                    if (Directory.Exists(boardEducationDataDirectory) == false)
                    {
                        Directory.CreateDirectory(boardEducationDataDirectory);
                    }
                }
                catch (Exception ex) { }

                return boardEducationDataDirectory;
            }
        }

        /// <summary>
        /// Fills the per-language data folder from the images shipped beside the executable. The
        /// resource folder is found by cutting the assembly's file name off at the last Utils.SEPA.
        /// </summary>
        public static void doEducationBackgroundInit()
        {
            string langCode = LocalizationManager.CurrentCulture.ToString();
            //EduationBackground
            string boardEducationDataDirectory = RegiHelperSrc.Instance.BoardDataDirectory + Utils.SEPA + "EduationBackground" + Utils.SEPA + langCode;
            string executedAssemblyDir = Assembly.GetExecutingAssembly().Location;
            string executedDir = executedAssemblyDir.Remove(executedAssemblyDir.LastIndexOf(Utils.SEPA));
            executedDir = executedDir + Utils.SEPA + "Resources" + Utils.SEPA + "EducationBackground" + Utils.SEPA;

            // Names with a single dot are shared by all languages. Names with a culture part
            // between two dots are meant for one language only.
            string[] fileList = new string[] {
                executedDir + "EduBG_GraphPaper.jpg",       //0.모눈종이 on F
                executedDir + "EduBG_WhiteBoard.jpg",       //1.WhiteBoard on F
                executedDir + "EduBG_WhiteBoard_line.jpg",  //2.WhiteBoard Line on F
                executedDir + "EduBG_ColorTable.jpg",       //3.COLOR TABLE on F
                executedDir + "EduBG_WorldMap.jpg",         //4.WorldMap on F
                executedDir + "EduBG_TimeTell.jpg",         //5.TimeTell on F
                    
                executedDir + "EduBG_Alphabet.jpg",         //6.Alphabet on F 

                executedDir + "EduBG_WordCell.jpg",         //7. WordCell on F

                executedDir + "EduBG_MusicNote.jpg",        //8.MusicNote on F
                executedDir + "EduBG_Notice04.jpg",         //9.Note04 on F
                executedDir + "EduBG_Notice05.jpg",         //10.Note05 on F
                executedDir + "EduBG_Notice06.jpg",         //11.Note06 on F
                

                executedDir + "EduBG_AtomTable01.ko-KR.jpg",     //12.원소 주기율표 on F
                executedDir + "EduBG_AtomTable01.zh-CN.jpg",     //13.원소 주기율표 on F
                executedDir + "EduBG_AtomTable01.ja-JP.jpg",     //14.원소 주기율표 on F
                executedDir + "EduBG_AtomTable01.en-US.jpg",     //15.원소 주기율표 on F
                
                executedDir + "EduBG_Chalkboard.jpg",       //16.Chalkboard on F
                executedDir + "EduBG_Chalkboard_line.jpg",  //17.Chalkboard Line on F
                
                executedDir + "EduBG_Letter01.jpg",         //18.Letter01 on F
                executedDir + "EduBG_Letter02.jpg",         //19.Letter02 on F
                executedDir + "EduBG_Letter03.jpg",         //20.Letter03 on F
                executedDir + "EduBG_Letter04.jpg",         //21.Letter04 on F

                executedDir + "EduBG_WritingWord.jpg",         //22
            };

            
            // If the folder cannot be created because part of its path is missing, a warning is
            // shown and BoardDataDirectory is switched to PowerInkConfig.mDataRootPath_safe
            // without copying. Any other error returns silently.
            if (Directory.Exists(boardEducationDataDirectory) == false)
            {
                try
                {
                    Directory.CreateDirectory(boardEducationDataDirectory);
                }
                catch(DirectoryNotFoundException e)
                {
                    MessageBox.Show(e.Message, PowerInkWindow.Instance.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                    RegiHelperSrc.Instance.BoardDataDirectory = PowerInkConfig.mDataRootPath_safe;
                    return;                   
                }
                catch (Exception ex)
                {
                    return;
                }
                
            }

            // A file is copied if its whole path has only one dot, or if the path contains the
            // current culture name. With langCode "ko-KR", "EduBG_AtomTable01.ko-KR.jpg" is copied
            // and the other three AtomTable files are skipped. The dot count covers the whole
            // path, so a dot in the install directory also counts.
            foreach (string item in fileList)
            {
                bool bFileCopy = false;
                int a = item.IndexOf(".");
                int b = item.LastIndexOf(".");

                if (a == b)
                {
                    bFileCopy = true;
                }
                else if (item.IndexOf(langCode) > -1)
                {
                    bFileCopy = true;
                }


                if (bFileCopy)
                {
                    doEduBackgroundFileCopy(boardEducationDataDirectory, item);    
                }
                
            }
        }

        /// <summary>
        /// Copies one resource file under its localized name into the data folder.
        /// </summary>
        private static void doEduBackgroundFileCopy(string educationDataDirectory, string f01)
        {
            string f02 = EducationBGFileName(f01);
            doEduBGFileCopyPosition(f01, educationDataDirectory, f02);
        }
        /// <summary>
        /// Copies only when the source exists and the target does not, so files already in the data
        /// folder are never overwritten. Errors are swallowed.
        /// </summary>
        public static void doEduBGFileCopyPosition(string file1, string folder, string file2)
        {
            try
            {
                if (File.Exists(file1))
                {
                    string file01 = Path.Combine(folder, file2);
                    if (File.Exists(file01) == false)
                    {
                        File.Copy(file1, file01, true);
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Takes the file name after the last separator, splits it at the first dot, and looks up
        /// the part before the dot in the localization provider. For "EduBG_AtomTable01.ko-KR.jpg",
        /// the key is "EduBG_AtomTable01" and the extension is ".ko-KR.jpg". The result is the
        /// localized title followed by ".ko-KR.jpg".
        /// </summary>
        private static string EducationBGFileName(string f01)
        {
            string string01 = "";
            string extension = "";
            try
            {
                int lastSEPA = f01.LastIndexOf(Utils.SEPA);
                string string02 = f01.Substring(lastSEPA + 1);
                int firstDOT = string02.IndexOf(".");
                extension = string02.Substring(firstDOT);
                string02 = string02.Substring(0, firstDOT);
                // A non-string value makes the cast throw, which goes to the catch below. A null
                // value leaves only the extension as the result.
                string01 = (string)LocalizationManager.LocalizationProvider.GetValue(string02);
            }
            catch (Exception ex)
            {
                // Any failure, including a name without a dot, is rethrown as
                // ArgumentNullException carrying the input path in its message.
                if (f01 != null)
                {
                    throw new ArgumentNullException("f01=" + f01.ToString());
                }
                else
                {
                    throw new ArgumentNullException("f01 = ");
                }
                                
            }

            return string01 + extension;
        }
        #endregion

        /// <summary>
        /// Moves the control by adding each drag change to the translate transform.
        /// resizeThumb_DragDelta uses this offset to limit size to the screen.
        /// </summary>
        private void moveThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            Layout_Trans.X += e.HorizontalChange;
            Layout_Trans.Y += e.VerticalChange;
        }

        /// <summary>
        /// Capture keeps the move going when the pointer outruns the thumb; moveThumb_DragCompleted
        /// releases it.
        /// </summary>
        private void moveThumb_DragStarted(object sender, DragStartedEventArgs e)
        {
            moveThumb.CaptureMouse();
            moveThumb.CaptureStylus();
        }

        private void moveThumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            moveThumb.ReleaseStylusCapture();
            moveThumb.ReleaseMouseCapture();
        }

        private void resizeThumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            resizeThumb.ReleaseMouseCapture();
            resizeThumb.ReleaseStylusCapture();
        }

        /// <summary>
        /// Image 입력
        /// </summary>

        #region clickEventHandler
        private void listBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Double-clicking a tile selects and chooses it directly. Unlike btnOK_Click, this
            // path does not check or set isClicked.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                ListBox uie = (ListBox)sender;
                object item = GetDataFromListBox(uie, e.GetPosition(uie));

                if (item != null)
                {
                    ShowImage2Background((Grid)item);
                    if (OkClicked != null) { OkClicked(this); }
                }

            }
        }

        /// <summary>
        /// Enter goes through btnOK_Click, so the same isClicked guard applies. Both arguments are
        /// unused there.
        /// </summary>
        private void listBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter || e.Key == Key.Return)
            {
                btnOK_Click(sender, null);
            }
        }


        /// <summary>
        /// Runs only for its side effect: the tile under the pointer becomes selected before the
        /// ListBox handles the press.
        /// </summary>
        private void listBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ListBox uie = (ListBox)sender;
            GetDataFromListBox(uie, e.GetPosition(uie));
        }

        /// <summary>
        /// Finds the tile under a point and selects it. Tiles are not hit-testable, so the hit
        /// lands on their container or an ancestor. The loop climbs visual parents until the item
        /// container generator maps an element to its item, and returns null on reaching the
        /// ListBox itself.
        /// </summary>
        private object GetDataFromListBox(ListBox source, Point point)
        {
            var elem = source.InputHitTest(point) as UIElement;
            if (elem != null)
            {
                object data = DependencyProperty.UnsetValue;
                while (data == DependencyProperty.UnsetValue)
                {
                    // try to get data object
                    data = source.ItemContainerGenerator.ItemFromContainer(elem);

                    // Get parent ,and try again
                    if (data == DependencyProperty.UnsetValue)
                    {
                        elem = VisualTreeHelper.GetParent(elem) as UIElement;
                    }

                    if (elem == source) return null;
                }

                if (data != DependencyProperty.UnsetValue)
                {
                    FrameworkElement selected = (FrameworkElement)data;
                    if (selected != null)
                    {
                        // The tile's Tag holds its index from LoadImages, which is used as the
                        // selected index.
                        listBox.SelectedIndex = (int)selected.Tag;
                    }

                    return data;
                }
            }

            return null;
        }

        /// <summary>
        /// Gives touch the same select-on-press behaviour as the left mouse button; the returned
        /// item is not used.
        /// </summary>
        private void listBox_PreviewTouchDown(object sender, TouchEventArgs e)
        {
            ListBox source = (ListBox)sender;
            TouchPoint tp = e.GetTouchPoint(source);
            Point pt = new Point(tp.Position.X, tp.Position.Y);

            object data = GetDataFromListBox(source, pt);
        }
        /// <summary>
        /// Right-clicking a tile selects it and presses OK in one step, subject to the isClicked
        /// guard.
        /// </summary>
        private void listBox_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            ListBox source = (ListBox)sender;
            object data = GetDataFromListBox(source, e.GetPosition(source));

            if (data != null)
            {
                btnOK_Click(sender, null);
            }
        }


        #endregion

        /// <summary>
        /// Each activation focuses the list so Enter works, selects the first tile if none is
        /// selected, and lowers the OK button back to z-index 0.
        /// </summary>
        private void Window_Activated(object sender, EventArgs e)
        {
            listBox.Focus();
            if (listBox.Items.Count > 0)
            {
                if (listBox.SelectedItems.Count == 0)
                {
                    listBox.SelectedIndex = 0;
                }
            }
            InitZIndex();
        }

        #region btnOk
        /// <summary>
        /// z-index 0 marks the OK button as not armed for stylus or touch presses.
        /// </summary>
        internal void InitZIndex()
        {
            Panel.SetZIndex(btnOK, 0);
        }
        /// <summary>
        /// Returns focus to the list after slider use, so Enter reaches listBox_KeyDown.
        /// </summary>
        private void slider_MouseLeave(object sender, MouseEventArgs e)
        {
            listBox.Focus();
        }

        /// <summary>
        /// A stylus press only acts when the button is focused and armed at z-index 1, which
        /// btnOK_StylusEnter sets up. The event is marked handled either way.
        /// </summary>
        private void btnOK_StylusButtonDown(object sender, StylusButtonEventArgs e)
        {
            if (((System.Windows.FrameworkElement)(sender)).IsFocused && Panel.GetZIndex((System.Windows.FrameworkElement)sender) == 1)
            {
                btnOK_Click(sender, null);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Arms the button for a following stylus press by focusing it and raising its z-index to
        /// 1.
        /// </summary>
        private void btnOK_StylusEnter(object sender, StylusButtonEventArgs e)
        {
            btnOK.Focus();
            InitZIndex();
            Panel.SetZIndex(btnOK, 1);
        }
        /// <summary>
        /// A touch press only acts once btnOK_TouchEnter has armed the button with z-index 1.
        /// </summary>
        private void btnOK_TouchDown(object sender, TouchEventArgs e)
        {
            if (Panel.GetZIndex((FrameworkElement)sender) == 1)
            {
                btnOK_Click(sender, null);
            }
        }

        /// <summary>
        /// Arms the button for a following touch press, the same way btnOK_StylusEnter does.
        /// </summary>
        private void btnOK_TouchEnter(object sender, TouchEventArgs e)
        {
            btnOK.Focus();
            InitZIndex();
            Panel.SetZIndex(btnOK, 1);
        }
        #endregion
        /// <summary>
        /// Reading getEducationBackgroundDir also creates the folder if it is missing, so
        /// subscribers get a folder that has at least been attempted.
        /// </summary>
        private void ClickMeExplore_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            //for not using double event invoke
            if (OpenExplorer != null) { OpenExplorer(this, getEducationBackgroundDir); }
        }
	}
        /// <summary>
        /// 교육용 기본배경 check box => image display area 
        /// image data setting area
        /// </summary>
        #region EducationBackGround Data System export
        public static class ClsImageLoader
        {
            /// <summary>
            /// Shared between ShowImage2Background, which writes the chosen path, and dirPath,
            /// which ok() and okReplace() read.
            /// </summary>
            public static string selectedDir;

            /// <summary>
            /// Get List Image.
            /// </summary>
            /// <returns></returns>
            public static List<Grid> LoadImages()
            {
                // A new list is built on every call, so each call reflects the folder's current
                // contents.
                List<Grid> DataOfListBox = new List<Grid>();

                try
                {
                    lock (DataOfListBox)
                    {
                        if (DataOfListBox.Count == 0)
                        {
                            int GridIndex = 0;
                            // Each file in the education background folder becomes one tile. An
                            // exception anywhere in the loop ends it, and the tiles built so far
                            // are returned.
                            foreach (string file in Directory.GetFiles(EducationBG.getEducationBackgroundDir))
                            {
                                Grid resviewItemgrd = new Grid();
                                Border innerStrokeBorder = new Border();

                                Uri fileUri = new Uri(file, UriKind.Absolute);
                                Grid Gd = new Grid();
                                System.Windows.Controls.Image itemImange = new System.Windows.Controls.Image();
                                Label lbl = new Label();

                                //item의 공간을 잡아준다.
                                resviewItemgrd.Width = 180;
                                // Starting size only: BindingProcess later ties width and height
                                // to the slider.
                                resviewItemgrd.Height = 180;
                                // All parts of a tile are not hit-testable, so pointer hits fall
                                // through to the ListBox item container, where GetDataFromListBox
                                // maps them back to the tile.
                                resviewItemgrd.IsHitTestVisible = false;
                                // The index is the tile's position in the returned list, and
                                // GetDataFromListBox uses it as SelectedIndex.
                                resviewItemgrd.Tag = GridIndex++;


                                innerStrokeBorder.Margin = new Thickness(5, 5, 5, 8);
                                innerStrokeBorder.BorderBrush = Brushes.Wheat;
                                innerStrokeBorder.BorderThickness = new Thickness(1);
                                innerStrokeBorder.Background = null;
                                innerStrokeBorder.CornerRadius = new CornerRadius(5);
                                // The full file path is kept on the Border, the tile's first
                                // child, where ShowImage2Background reads it.
                                innerStrokeBorder.Tag = file;
                                innerStrokeBorder.IsHitTestVisible = false;


                                try
                                {
                                    //이미지 읽어오기
                                    itemImange.Source = (ImageSource)(new ImageSourceConverter().ConvertFromString(file));
                                }
                                catch (Exception ex)
                                {
                                    // A file that cannot be read as an image is skipped, and the
                                    // index is stepped back so tags stay equal to list positions.
                                    // With files A, unreadable B and C, A gets 0 and C gets 1.
                                    GridIndex--;
                                    continue;
                                }



                                //타원형 출력 Image 여백 설정
                                itemImange.Margin = new Thickness(2, 5, 2, 23);
                                itemImange.IsHitTestVisible = false;
                                //Image 파일명 설정
                                lbl.Content = PowerInkWindow.getOnlyFileNameNoExtNoLangCode(file);
                                lbl.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                                lbl.Foreground = Brushes.MidnightBlue;
                                lbl.VerticalAlignment = VerticalAlignment.Bottom;
                                lbl.Margin = new Thickness(0, 0, 0, 3);
                                lbl.IsHitTestVisible = false;


                                // Clipping keeps the image and caption inside the rounded border.
                                Gd.ClipToBounds = true;

                                innerStrokeBorder.Child = Gd;

                                //Grid Gd 에 이미지 lbl을 넣어준다
                                Gd.Children.Add(itemImange);
                                Gd.Children.Add(lbl);

                                //Grid resviewItemgrd 에 StrokeBorder을 넣어준다.
                                resviewItemgrd.Children.Add(innerStrokeBorder);
                                DataOfListBox.Add(resviewItemgrd);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                }

                return DataOfListBox;
            }
        }
        #endregion
}
