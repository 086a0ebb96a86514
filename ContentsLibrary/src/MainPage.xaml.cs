/*
 * Turns image, video and audio files into movable, touch-scalable items on the LayoutRoot surface,
 * fed from a library window hosted in a popup. When the app runs out of browser, the constructor
 * first reads the screen size and a URL from config.txt under Documents\ContentsLibrary, creating
 * that folder tree if needed, and then builds the popup. A file dropped on the control or released
 * from the library window goes to NewFileEx, which wraps it in an SCImage, attaches a
 * MultiTouchBehavior, centres it and raises it above its siblings. The max, min and delete buttons
 * inside each SCImage find their owner by walking up a fixed parent chain and then resize or
 * remove it. MonitorWidth and MonitorHeight, read once at start-up, drive every centring, sizing
 * and scale limit.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

using System.Windows.Media.Imaging;
using System.IO;
using System.Text;
using System.Windows.Interactivity;
using MultiTouch.Behaviors.Silverlight4;
using System.Windows.Controls.Primitives;
using System.Collections;
using System.Linq;
using System.Threading;
using System.Linq.Expressions;
using Liquid;
using ContentsLibrary.images;			//2023.07.31 추가 : Contents Library Project SCImage Class
using ImageTools;
using ImageTools.IO;
using ImageTools.IO.Gif;
using ImageTools.IO.Bmp;

using SilverlightControlLibrary1;		//2023.10.11 : Alpha Blending with Aero Effect

using System.Windows.Threading;


namespace ContentsLibrary
{
    public partial class MainPage : UserControl
    {
        #region Global Variable Settings Area

        public int bCheckDoubleClick = 0;
        public Point beforePositionDoubleClick = new Point();
        /// <summary>
        /// One-shot timer: TimerSetting creates it with a whole-second interval, and its first tick
        /// stops it.
        /// </summary>
        public DispatcherTimer MainTimer;
        /// <summary>
        /// Latest one-second delay timer from PictureTimerSetting; PictureTimer_Tick sets it back
        /// to null when the timer that fired is still this one.
        /// </summary>
        public DispatcherTimer PictureTimer;
        /// <summary>
        /// Library window inside the popup, created only on the out-of-browser path of the
        /// constructor, so ReFlashDirectory, AddImageFolder and Item_MouseLeftButtonUp need that
        /// path to have run.
        /// </summary>
        public ChildWindow1 flotwin;
        /// <summary>
        /// Parent panel an element had before a "[draggable]" drag lifted it into LayoutRoot.
        /// </summary>
        private Panel OriginalParentPanel;
        private Point OriginalStartingDragPoint;
        /// <summary>
        /// Looked up by GetPostion to find its index among a Grid's children.
        /// </summary>
        public static System.Windows.Controls.Image SelectedImage { get; set; }
        public static Viewbox SelectedViewbox { get; set; }
        public static MediaElement SelectedMove { get; set; }

        /// <summary>
        /// Set from the first line of config.txt and used for centring, popup height and scale
        /// limits; it stays 0 when the config cannot be read.
        /// </summary>
        public int MonitorWidth { get; set; }
        public int MonitorHeight { get; set; }

        //2023.10.04 : Popup으로 메뉴구성 : Start
        public Point StartingDragPoint;
        /// <summary>
        /// Cleared when an item dragged from the library is dropped onto the surface.
        /// </summary>
        public bool isMouseCaptured;
        /// <summary>
        /// Root-relative point where the last library item was released.
        /// </summary>
        public Point beforePosition;
        //2023.10.04 : Popup으로 메뉴구성 : End

        //2023.10.04 : LibExpender를 훨씬 간편하게 ~
        private bool bFirstTimeOnce = true;

        //2023.10.05 : More Quick Response Setup ~
        private DateTime mouseLastClick = DateTime.Now.AddSeconds(-1);

        //2023.10.10 : Contents Library URL
        public string strContentsLibURL;

        //2023.10.10 : folder Dir Path ~
        public string strContentsLibDir;

        //2023.10.12 : My images Counting code ~
        public static int ImageTotalCount = 0;
        #endregion
        /// <summary>
        /// Sets up the page according to how the application is running: not installed, installed
        /// but inside the browser, or out of browser.
        /// </summary>
        public MainPage()
        {
            InitializeComponent();


            // Only two of the three states do anything: an app that is installed but running in
            // the browser gets neither the install button nor the library.
            if (Application.Current.InstallState == InstallState.NotInstalled)
            {
                InstallButton.Visibility = Visibility.Visible;
            }
            else if (Application.Current.IsRunningOutOfBrowser == true)
            {
                //생성자에서 관련 Config파일을 읽어서 MonitorSize 설정
                ReadConfigFile();

                // ReadConfigFile has to run before this so that PopupChildWindow sizes the window
                // from the screen height in the config.
                LibExpender.Visibility = Visibility.Visible;
                PopupChildWindow();

                // The static counter restarts at 0 for each new page, so item names begin again at
                // "Image0".
                ImageTotalCount = 0;
            }
        }

        /// <summary>
        /// Builds the library window and hosts it in a Popup inside LayoutRoot, with the window's
        /// height taken from the configured screen height.
        /// </summary>
        private void PopupChildWindow()
        {
            flotwin = new ChildWindow1();
            flotwin.Title = "Contents Library";
            System.Windows.Controls.Primitives.Popup pop = new System.Windows.Controls.Primitives.Popup();
            flotwin.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;

            // Removing and then adding moves the popup to the end of LayoutRoot's children and
            // reopens it; Remove does nothing when the popup is not a child.
            flotwin.MouseLeftButtonDown += (a, x) => {
                this.LayoutRoot.Children.Remove(pop);
                this.LayoutRoot.Children.Add(pop);
                pop.IsOpen = true;
            };

            // Closing the window only closes the popup; the window and the popup both stay in the
            // tree.
            flotwin.Closing += new EventHandler<System.ComponentModel.CancelEventArgs>((ss, ee) => {
                pop.IsOpen = false;
            });

            pop.Child = flotwin;
            // Takes 80 off the top for the offset below and divides by 1.13. With MonitorHeight
            // 1080 this gives 1000 / 1.13 ≈ 885. With MonitorHeight 0 after a failed config read,
            // the result is negative.
            flotwin.Height = (MonitorHeight - 80) / 1.13;
            // A WPF popup is placed relative to its parent, LayoutRoot: the popup opens 80 down
            // from its top-left corner.
            pop.Placement = PlacementMode.Relative;
            pop.VerticalOffset = 80;

            // The popup joins LayoutRoot and opens once the page shows in its window. The
            // mouse-down handler above re-adds it whenever the window is pressed.
            this.LayoutRoot.Children.Add(pop);
            this.Loaded += (s, e) => pop.IsOpen = true;
        }

        /// <summary>
        /// Adds a subfolder named by the argument under the selected tree node, but only when that
        /// node's parent is one of the two theme nodes or "Contents", and only when no folder with
        /// that name already exists.
        /// </summary>
        public void ReFlashDirectory(string strDeleteDirName)
        {
            // Needs a selected node that has a parent node; the titles are compared exactly.
            if ((flotwin.fileTree.Selected.ParentNode.Title == "사용자테마")
                || (flotwin.fileTree.Selected.ParentNode.Title == "기본테마"))
            {
                // The selected node's ID serves as the directory path that DirectoryCheck
                // searches.
                bool check = this.DirectoryCheck((flotwin.fileTree.Selected as Liquid.BaseTreeViewControl).ID, strDeleteDirName);
                if (check)
                {
                    MessageBox.Show("디렉토리가 있습니다.");
                    return;
                }
                else
                {
                    flotwin.AddDirectory(strDeleteDirName);
                   
                }
            }
            else if ((flotwin.fileTree.Selected.ParentNode.Title == "Contents"))
            {
                bool check = this.DirectoryCheck((flotwin.fileTree.Selected as Liquid.BaseTreeViewControl).ID, strDeleteDirName);
                if (check)
                {
                    MessageBox.Show("디렉토리가 있습니다.");
                    return;
                }
                else
                {
                    flotwin.AddDirectory(strDeleteDirName);
                    
                }

            }
            else
            {
                // Any other node, including the top-level ones themselves, gets this refusal and
                // nothing is created.
                MessageBox.Show("디렉토리를 생성할 수가 없습니다.");
            }
        }

        /// <summary>
        /// Selects the user-theme node, adds the named folder under it, and makes sure the Temp
        /// folder exists on disk.
        /// </summary>
        public void AddImageFolder(string strFolderName)
        { 
            flotwin.FindName("사용자테마");
            // AddDirectory works on the selected node, so this selection has to come first.
            flotwin.fileTree.SelectChild("사용자테마");

            flotwin.AddDirectory(strFolderName);

            //2023.10.10 : temp Folder 생성
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + @"\ContentsLibrary" + @"\사용자테마" + @"\" + "Temp");
        }

        /// <summary>
        /// Places a file dropped onto the control by passing it to NewFileEx.
        /// </summary>
        private void UserControl_Drop(object sender, DragEventArgs e)
        {
            if (e.Data != null)
            {
                // Only the first dropped file is taken; any others in the same drop are ignored.
                FileInfo file = Array.ConvertAll((string[])e.Data.GetData(DataFormats.FileDrop), s => new FileInfo(s)).FirstOrDefault();
                this.NewFileEx(file);
            }
        }

        /// <summary>
        /// Starts a mouse drag on an element: it captures the mouse, records the grab offset and
        /// hooks move and release handlers. Elements whose Tag is null are ignored.
        /// </summary>
        public void objFrameworkElement_MouseLeftButtonDown(Object sender, MouseButtonEventArgs e)
        {
            FrameworkElement objFrameworkElement = (FrameworkElement)sender;

            if (objFrameworkElement.Tag == null)
                return;

            // Capturing the mouse keeps move and release events coming to this element even when
            // the pointer leaves it.
            objFrameworkElement.CaptureMouse();

            // The pointer's offset inside the element, which UpdateElementPosition subtracts so
            // the element keeps its grab point. A grab at (10,5) with the pointer at (200,100)
            // places the element at left 190, top 95.
            StartingDragPoint = e.GetPosition(objFrameworkElement);
            // A Tag containing "[draggable]" lifts the element out of its own panel and into
            // LayoutRoot, on top of everything, so it can move across the whole surface.
            if (objFrameworkElement.Tag.ToString().Contains("[draggable]"))
            {
                OriginalParentPanel = objFrameworkElement.Parent as Panel;
                OriginalStartingDragPoint =
                    e.GetPosition(OriginalParentPanel);
                // An element can have only one parent, so it has to leave the old panel before
                // LayoutRoot.Children.Add will take it.
                OriginalParentPanel.Children.Remove(objFrameworkElement);
                LayoutRoot.Children.Add(objFrameworkElement);
                MoveToTop(objFrameworkElement);
                UpdateElementPosition(objFrameworkElement, e.GetPosition(LayoutRoot));
            }

            // These handlers are added on each press and removed on release, so they do not pile
            // up across drags.
            objFrameworkElement.MouseMove += new MouseEventHandler(objFrameworkElement_MouseMove);
            objFrameworkElement.MouseLeftButtonUp +=
                new MouseButtonEventHandler(objFrameworkElement_MouseLeftButtonUp);
        }

        /// <summary>
        /// Moves the dragged element with the pointer, measured against its current parent.
        /// </summary>
        private void objFrameworkElement_MouseMove(Object sender, MouseEventArgs e)
        {
            FrameworkElement objFrameworkElement = (FrameworkElement)sender;
            // The cast needs the parent to be a Canvas; any other parent throws here.
            Canvas objCanvas = (Canvas)objFrameworkElement.Parent;
            Point currentPosition = e.GetPosition(objCanvas);

            UpdateElementPosition(objFrameworkElement, currentPosition);
        }

        /// <summary>
        /// Ends the drag by releasing capture and unhooking the handlers added on press.
        /// </summary>
        private void objFrameworkElement_MouseLeftButtonUp(Object sender, MouseButtonEventArgs e)
        {
            FrameworkElement objFrameworkElement = (FrameworkElement)sender;
            objFrameworkElement.ReleaseMouseCapture();

            objFrameworkElement.MouseMove -= objFrameworkElement_MouseMove;
            objFrameworkElement.MouseLeftButtonUp -= objFrameworkElement_MouseLeftButtonUp;

            if (objFrameworkElement.Tag.ToString().Contains("[draggable]"))
            {
                Point canvasPoint = e.GetPosition(null);
            }
        }

        /// <summary>
        /// Sets Canvas.Left and Canvas.Top, which place the element only while its parent is a
        /// Canvas.
        /// </summary>
        private void UpdateElementPosition(FrameworkElement objFrameworkElement, Point Point)
        {
            Canvas.SetLeft(objFrameworkElement, Point.X - StartingDragPoint.X);
            Canvas.SetTop(objFrameworkElement, Point.Y - StartingDragPoint.Y);
        }

        /// <summary>
        /// Raises the element above its siblings with a z-index one higher than the largest among
        /// them. Since the running maximum starts at 0, the result is at least 1, and when every
        /// sibling is still at 0 the element gets 1.
        /// </summary>
        private void MoveToTop(FrameworkElement objFrameworkElement)
        {
            Panel objPanel = (Panel)objFrameworkElement.Parent;
            int iMaxIndex = 0;
            foreach (UIElement objUIElement in objPanel.Children)
            {
                int iCurIndex = Canvas.GetZIndex(objUIElement);
                iMaxIndex = iCurIndex > iMaxIndex ? iCurIndex : iMaxIndex;
            }

            Canvas.SetZIndex(objFrameworkElement, iMaxIndex + 1);
        }

        private void UserControl_KeyDown(object sender, KeyEventArgs e)
        {                        
            IInputElement focusedElement = FocusManager.GetFocusedElement();

            base.OnKeyDown(e);
        }

        private void UserControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
        }

        /// <summary>
        /// Returns the index of SelectedImage among the grid's children, or -1 when it is not one
        /// of them.
        /// </summary>
        private static int GetPostion(System.Windows.Controls.Grid panel)
        {
            int position = panel.Children.ToList().IndexOf(SelectedImage);
            return position;
        }

        /// <summary>
        /// Adds a plain Image or MediaElement for a .jpg, .png, .gif, .bmp, .wmv or .mp4 file
        /// straight to LayoutRoot, with a double-press delete handler and a MultiTouchBehavior that
        /// centres it. Unlike NewFileEx, this path allows horizontal movement only.
        /// </summary>
        public void NewFile(System.IO.FileInfo @file)
        {
            string strPicExtName = @file.Extension.ToLowerInvariant();

            int xPos = (MonitorWidth - 300) / 2;
            int yPos = (MonitorHeight - 300) / 2;

            // Post-increment: the first call names the element "Image0". The counter rises even
            // when the extension matches no branch below.
            string strImageName = "Image" + Convert.ToString(ImageTotalCount++);


            // Any other file falls through every branch and nothing is added.
            if (strPicExtName == ".jpg")
            {
                BitmapImage objBitmapImage = new BitmapImage();
                using (System.IO.Stream stream = @file.OpenRead())
                {
                    objBitmapImage.SetSource(stream);
                }
                Image newImage = new Image()
                {
                    Source = objBitmapImage,
                    Name = strImageName
                };

                newImage.Stretch = Stretch.Fill;
                // Two presses within 200 ms then offer to delete the element.
                newImage.MouseLeftButtonDown += new MouseButtonEventHandler(newImage_MouseLeftButtonDown);
                LayoutRoot.Children.Add(newImage);

                // Clearing first leaves the new MultiTouchBehavior as the only behavior on the
                // element.
                BehaviorCollection objInteraction = Interaction.GetBehaviors(newImage);
                objInteraction.Clear();

                //1. Image
                MultiTouchBehavior objMultiTouchBehavior = new MultiTouchBehavior
                {
                    IsRotateEnabled = true,
                    IsScaleEnabled = true,
                    IsTranslateXEnabled = true,
                    IsInertiaEnabled = true,
                    MinimumScale = 10,
                    MaximumScale = MonitorWidth
                };
                objInteraction.Add(objMultiTouchBehavior);
                // Reads back the behavior just added so that Move can centre the element at half
                // the screen size; 180 is the same value iMin_MouseLeftButtonDown uses.
                var op = Interaction.GetBehaviors(newImage).OfType<MultiTouchBehavior>().ToList();
                if (op.Count > 0)
                {
                    op.First().Move(new Point(MonitorWidth / 2, MonitorHeight / 2), 0,180);
                }
            }
            else if (strPicExtName == ".png")
            {
                BitmapImage objBitmapImage = new BitmapImage();
                using (System.IO.Stream stream = @file.OpenRead())
                {
                    objBitmapImage.SetSource(stream);
                }
                Image newImage = new Image()
                {
                    Source = objBitmapImage,
                    Name = strImageName
                };

                newImage.Stretch = Stretch.Fill;
                newImage.MouseLeftButtonDown += new MouseButtonEventHandler(newImage_MouseLeftButtonDown);
                LayoutRoot.Children.Add(newImage);

                BehaviorCollection objInteraction = Interaction.GetBehaviors(newImage);
                objInteraction.Clear();

                //1. Image
                MultiTouchBehavior objMultiTouchBehavior = new MultiTouchBehavior
                {
                    IsRotateEnabled = true,
                    IsScaleEnabled = true,
                    IsTranslateXEnabled = true,
                    IsInertiaEnabled = true,
                    MinimumScale = 10,
                    MaximumScale = MonitorWidth
                };
                objInteraction.Add(objMultiTouchBehavior);
                var op = Interaction.GetBehaviors(newImage).OfType<MultiTouchBehavior>().ToList();
                if (op.Count > 0)
                {
                    op.First().Move(new Point(MonitorWidth / 2, MonitorHeight / 2), 0,180);
                }
            }
            else if (strPicExtName == ".gif")
            {
                // Silverlight's BitmapImage decodes only JPEG and PNG, so ImageTools decodes the
                // GIF and ToStream re-encodes it into a form BitmapImage can read.
                BitmapImage objBitmapImage = new BitmapImage();
                ImageTools.IO.Gif.GifDecoder gifDecoder = new ImageTools.IO.Gif.GifDecoder();
                ImageTools.ExtendedImage image = new ImageTools.ExtendedImage();
                using (System.IO.Stream stream = @file.OpenRead())
                {
                    gifDecoder.Decode(image, stream);
                    objBitmapImage.SetSource(image.ToStream());
                }
                Image newImage = new Image()
                {
                    Source = objBitmapImage,
                    Name = strImageName
                };

                newImage.Stretch = Stretch.Fill;
                newImage.MouseLeftButtonDown += new MouseButtonEventHandler(newImage_MouseLeftButtonDown);
                LayoutRoot.Children.Add(newImage);

                BehaviorCollection objInteraction = Interaction.GetBehaviors(newImage);
                objInteraction.Clear();

                //1. Image
                MultiTouchBehavior objMultiTouchBehavior = new MultiTouchBehavior
                {
                    IsRotateEnabled = true,
                    IsScaleEnabled = true,
                    IsTranslateXEnabled = true,
                    IsInertiaEnabled = true,
                    MinimumScale = 10,
                    MaximumScale = MonitorWidth
                };
                objInteraction.Add(objMultiTouchBehavior);
                var op = Interaction.GetBehaviors(newImage).OfType<MultiTouchBehavior>().ToList();
                if (op.Count > 0)
                {
                    op.First().Move(new Point(MonitorWidth / 2, MonitorHeight / 2), 0,180);
                }
            }
            else if (strPicExtName == ".bmp")
            {
                // BMP goes through the same ImageTools decode-and-re-encode path as GIF.
                BitmapImage objBitmapImage = new BitmapImage();
                ImageTools.IO.Bmp.BmpDecoder bmpDecoder = new ImageTools.IO.Bmp.BmpDecoder();
                ImageTools.ExtendedImage image = new ImageTools.ExtendedImage();
                using (System.IO.Stream stream = @file.OpenRead())
                {
                    bmpDecoder.Decode(image, stream);
                    objBitmapImage.SetSource(image.ToStream());
                }
                Image newImage = new Image()
                {
                    Source = objBitmapImage,
                    Name = strImageName
                };

                newImage.Stretch = Stretch.Fill;
                newImage.MouseLeftButtonDown += new MouseButtonEventHandler(newImage_MouseLeftButtonDown);
                LayoutRoot.Children.Add(newImage);

                BehaviorCollection objInteraction = Interaction.GetBehaviors(newImage);
                objInteraction.Clear();

                //1. Image
                MultiTouchBehavior objMultiTouchBehavior = new MultiTouchBehavior
                {
                    IsRotateEnabled = true,
                    IsScaleEnabled = true,
                    IsTranslateXEnabled = true,
                    IsInertiaEnabled = true,
                    MinimumScale = 10,
                    MaximumScale = MonitorWidth
                };
                objInteraction.Add(objMultiTouchBehavior);
                var op = Interaction.GetBehaviors(newImage).OfType<MultiTouchBehavior>().ToList();
                if (op.Count > 0)
                {
                    op.First().Move(new Point(MonitorWidth / 2, MonitorHeight / 2), 0,180);
                }
            }
            else if (strPicExtName == ".wmv")
            {
                // Video gets a MediaElement in place of an Image and the same behavior setup.
                MediaElement mElel = new MediaElement()
                {
                    Name = strImageName
                };
                // SetSource plays the file by its name and closes the stream.
                mElel.SetSource(@file.OpenRead());
                mElel.Stretch = Stretch.Fill;
                mElel.MouseLeftButtonDown += new MouseButtonEventHandler(newImage_MouseLeftButtonDown);
                LayoutRoot.Children.Add(mElel);

                BehaviorCollection objInteraction = Interaction.GetBehaviors(mElel);
                objInteraction.Clear();

                //1. Image
                MultiTouchBehavior objMultiTouchBehavior = new MultiTouchBehavior
                {
                    IsRotateEnabled = true,
                    IsScaleEnabled = true,
                    IsTranslateXEnabled = true,
                    IsInertiaEnabled = true,
                    MinimumScale = 10,
                    MaximumScale = MonitorWidth
                };
                objInteraction.Add(objMultiTouchBehavior);
                var op = Interaction.GetBehaviors(mElel).OfType<MultiTouchBehavior>().ToList();
                if (op.Count > 0)
                {
                    op.First().Move(new Point(MonitorWidth / 2, MonitorHeight / 2), 0, 180);
                }
            }
            else if (strPicExtName == ".mp4")
            {
                MediaElement mElel = new MediaElement()
                {
                    Name = strImageName
                };
                // Same steps as the .wmv branch above.
                mElel.SetSource(@file.OpenRead());
                mElel.Stretch = Stretch.Fill;
                mElel.MouseLeftButtonDown += new MouseButtonEventHandler(newImage_MouseLeftButtonDown);
                LayoutRoot.Children.Add(mElel);

                BehaviorCollection objInteraction = Interaction.GetBehaviors(mElel);
                objInteraction.Clear();

                //1. Image
                MultiTouchBehavior objMultiTouchBehavior = new MultiTouchBehavior
                {
                    IsRotateEnabled = true,
                    IsScaleEnabled = true,
                    IsTranslateXEnabled = true,
                    IsInertiaEnabled = true,
                    MinimumScale = 10,
                    MaximumScale = MonitorWidth
                };
                objInteraction.Add(objMultiTouchBehavior);
                var op = Interaction.GetBehaviors(mElel).OfType<MultiTouchBehavior>().ToList();
                if (op.Count > 0)
                {
                    op.First().Move(new Point(MonitorWidth / 2, MonitorHeight / 2), 0, 180);
                }
            }
        }

        /// <summary>
        /// Main way items reach the surface: drops, library releases and the picture timer all come
        /// here. It builds an SCImage for the file, wires its buttons, adds a MultiTouchBehavior
        /// that can move in both directions, centres it, focuses it and raises it above the rest.
        /// </summary>
        public void NewFileEx(System.IO.FileInfo @file)
        {
            string strPicExtName = @file.Extension.ToLowerInvariant();

            // Audio files (.wma, .mp3) are accepted by this path, unlike NewFile.
            if ((strPicExtName != ".jpg") && (strPicExtName != ".png") && (strPicExtName != ".gif") && (strPicExtName != ".bmp") &&
               (strPicExtName != ".wmv") && (strPicExtName != ".mp4") && (strPicExtName != ".wma") && (strPicExtName != ".mp3")) return;

            // The SCImage gets the file and the screen size before it is added to the tree.
            SCImage objSCImage = new SCImage();
            objSCImage.SetImage(@file);
            objSCImage.SetMonitorSize(MonitorWidth, MonitorHeight);

            // The buttons are found by name inside the SCImage; a name that is not found gives
            // null, and that button is then left unwired.
            Image imgMax = objSCImage.FindName("imgMax") as Image;
            Image imgMin = objSCImage.FindName("imgMin") as Image;
            Image imgDel = objSCImage.FindName("imgDel") as Image;
            Image imgDeleteImgId = objSCImage.FindName("imgDelete") as Image;

            if (imgMax != null) imgMax.MouseLeftButtonDown += new MouseButtonEventHandler(iMax_MouseLeftButtonDown);
            if (imgMin != null) imgMin.MouseLeftButtonDown += new MouseButtonEventHandler(iMin_MouseLeftButtonDown);
            
            //2023.10.12 : Image Delete를 할 수 있는 이미지 버튼을 2개 설정
            if (imgDel != null) imgDel.MouseLeftButtonDown += new MouseButtonEventHandler(iDel_MouseLeftButtonDown);
            if (imgDeleteImgId != null) imgDeleteImgId.MouseLeftButtonDown += new MouseButtonEventHandler(iDel_MouseLeftButtonDown);

            // The item has to be in LayoutRoot before BringToFront, which reads its Parent.
            LayoutRoot.Children.Add(objSCImage);

            // Any behaviors already on the new item are cleared so that only this one applies.
            BehaviorCollection objInteraction = Interaction.GetBehaviors(objSCImage);
            objInteraction.Clear();

            //1. Image
            MultiTouchBehavior objMultiTouchBehavior = new MultiTouchBehavior
            {
                IsRotateEnabled = true,
                IsScaleEnabled = true,
                IsTranslateXEnabled = true,
                IsTranslateYEnabled = true,
                IsInertiaEnabled = true,
                MinimumScale = 20,
                MaximumScale = MonitorWidth*3
            };
            // With MonitorWidth 1920, the item can scale between 20 and 5760.
            objInteraction.Add(objMultiTouchBehavior);
            // Centres the new item at half the screen size, with 180 as the third value, the same
            // one iMin_MouseLeftButtonDown restores.
            var op = Interaction.GetBehaviors(objSCImage).OfType<MultiTouchBehavior>().ToList();
            if (op.Count > 0)
            {
                op.First().Move(new Point(MonitorWidth / 2, MonitorHeight / 2), 0, 180);
            }
			
			// Gives the new item keyboard focus.
			objSCImage.Focus();
            // When the parent is not a Canvas, BringToFront returns without changing anything.
            BringToFront(objSCImage, objSCImage.Parent);

            //2023.10.09 : added Single Call Update Code
            LayoutRoot.UpdateLayout();
        }

       

        /// <summary>
        /// Shows a hand cursor over the surface while an item from the library is being dragged.
        /// </summary>
        public void Item_MouseMove(object sender, MouseEventArgs e)
        {
            LayoutRoot.Cursor = Cursors.Hand;
        }

        /// <summary>
        /// Finishes a drag from the library: when the release point lands on the surface, it clears
        /// the drag state and places the file held by the item.
        /// </summary>
        public void Item_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The item is only placed when it is released over LayoutRoot itself, outside the library window,
            // that is, when it lands on the canvas. LiquidTag holds the file path.
            if (LayoutRoot.InputHitTest(e.GetPosition(LayoutRoot)) == LayoutRoot && flotwin.InputHitTest(e.GetPosition(flotwin)) == null)
            {
                // The sender has to be a FileItem; its move and release handlers are removed here,
                // so they must be attached again for each drag.
                FileItem item = sender as FileItem;
                item.MouseLeftButtonUp -= Item_MouseLeftButtonUp;
                item.MouseMove -= Item_MouseMove;
                LayoutRoot.Cursor = null;
                this.isMouseCaptured = false;
                item.ReleaseMouseCapture();

                // Resetting the values
                this.beforePosition.X = -1;
                this.beforePosition.Y = -1;

                // GetPosition(null) gives the point relative to the application's root.
                this.beforePosition = (e.GetPosition(null));
                string ph = item.LiquidTag.ToString();
                FileInfo file = new FileInfo(ph);
                //2023.10.10 : more smoot ~ 
                this.NewFileEx(file);
            }
        }

        #region ImageMax/Min/Del Method Area

        /// <summary>
        /// Puts the given element on top by renumbering the z-indices of all the Canvas's children.
        /// </summary>
        private void BringToFront(UIElement elm, DependencyObject dobj)
        {
            Canvas parent = dobj as Canvas;
            FrameworkElement felm = elm as FrameworkElement;

            if (parent == null) return;

            UIElement[] arr = new UIElement[parent.Children.Count];
            parent.Children.CopyTo(arr, 0);
            // The comparison always ranks the given element last and orders the rest by z-index.
            // Array.Sort is not stable, so children with equal z-index may swap. For siblings at z
            // 5 and 2 plus the element, the order becomes [z2, z5, element].
            Array.Sort(arr, (e1, e2) => object.ReferenceEquals(e1, felm) ? int.MaxValue : object.ReferenceEquals(felm, e2) ? int.MinValue : Canvas.GetZIndex(e1) - Canvas.GetZIndex(e2));

            int adorner_index = 0;
            // The sorted children get z-indices 0 to n-1, so the element ends at n-1; the last
            // Adorner met in the loop is remembered.
            for (int i = 0; i < arr.Length; i++)
            {
                if (arr[i] is Adorner) adorner_index = i;
                Canvas.SetZIndex(arr[i], i);
            }
            // The remembered Adorner is also given the top value n-1, so it shares the top with
            // the element.
            Canvas.SetZIndex(arr[adorner_index], (arr.Length - 1));
        }
        #endregion

        //2023.10.04 : more quick way Event
        private void newImage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Two presses less than 200 ms apart count as a double press; for example, presses 150
            // ms apart lead to the delete prompt.
            if ((DateTime.Now - mouseLastClick).TotalMilliseconds < 200)
            {
                //2023.10.09 : My Image Delete Method
                if (MessageBox.Show("삭제하시겠습니까?", "경고", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                    LayoutRoot.Children.Remove(sender as UIElement);
                //2023.10.05 : Reset Delay Timer ~ 
                mouseLastClick = DateTime.Now.AddSeconds(-1);
                // mouseLastClick was pushed one second back just above, so a third quick press
                // starts a new pair and does not open the prompt again.
                return;
            }
            //2023.10.04 : fill Current Time ~ 
            mouseLastClick = DateTime.Now;

        }

        #region Initial Read Xml Config Area

        /// <summary>
        /// Makes sure Documents\ContentsLibrary and its two theme folders and Temp exist, then
        /// reads the screen width, height and URL from the first three lines of config.txt.
        /// </summary>
        private void ReadConfigFile()
        {
            // Each level is checked and created in order, parent before child.
            if (DirectoryCheck(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "ContentsLibrary") == false)
            {
                Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + @"\ContentsLibrary");
            }

            if (DirectoryCheck(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + @"\ContentsLibrary", "기본테마") == false)
            {
                Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + @"\ContentsLibrary" + @"\기본테마");
            }

            if (DirectoryCheck(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + @"\ContentsLibrary", "사용자테마") == false)
            {
                Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + @"\ContentsLibrary" + @"\사용자테마");
            }


            if (DirectoryCheck(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + @"\ContentsLibrary" + @"\사용자테마", "Temp") == false)
            {
                Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + @"\ContentsLibrary" + @"\사용자테마" + @"\" + "Temp");
            }


            try
            {
                string inifile = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + @"\" + "ContentsLibrary" + @"\";

                StreamReader xmlReader = new StreamReader(String.Format("{0}\\{1}{2}",
                        inifile,
                        "config",
                        ".txt",
                        Encoding.UTF8));

                // Convert.ToInt16 limits the size to 32767. A missing line reads as null and
                // becomes 0; text that is not a number throws, and the catch below deals with it.
                MonitorWidth = Convert.ToInt16(xmlReader.ReadLine());
                MonitorHeight = Convert.ToInt16(xmlReader.ReadLine());
                strContentsLibURL = xmlReader.ReadLine();

                xmlReader.Close();

                int nX = MonitorWidth / 2;
                double dWidth = InstallButton.Width;

                int nY = MonitorHeight / 2;
                double dHeight = InstallButton.Height;
            }
            catch (Exception e)
            {
                // Every failure, such as a missing file or a bad number, only shows its message;
                // fields read before the failure keep their values.
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Tells whether the directory has a direct subfolder whose name equals the given one
        /// exactly and with the same case.
        /// </summary>
        public bool DirectoryCheck(string strDirectoryPath, string strDirectoryName)
        {
            DirectoryInfo dirInfo = new DirectoryInfo(strDirectoryPath);
            IEnumerable<DirectoryInfo> currdirs = dirInfo.EnumerateDirectories();

            try
            {
                // Errors raised while iterating are caught and shown, and the method then returns
                // false.
                foreach (DirectoryInfo directory in currdirs)
                {
                    if (directory.Name == strDirectoryName)
                    {
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }

            return false;
        }
        #endregion

        #region Some Other Events Area
        /// <summary>
        /// Installs the application for out-of-browser use.
        /// </summary>
        private void InstallButton_Click(object sender, RoutedEventArgs e)
        {
            Application.Current.Install();
        }

        /// <summary>
        /// Creates and starts MainTimer with an interval of nTimerTime seconds.
        /// </summary>
        private void TimerSetting(int nTimerTime)
        {
            MainTimer = new System.Windows.Threading.DispatcherTimer();
            MainTimer.Interval = new System.TimeSpan(0, 0, nTimerTime);
            MainTimer.Tick += new EventHandler(MainTimer_Tick);
            MainTimer.Start();
        }

        private void MainTimer_Tick(object sender, EventArgs e)
        {
            MainTimer.Stop();
        }


        /// <summary>
        /// Places the file through NewFileEx after a one-second delay.
        /// </summary>
        public void PictureTimerSetting(System.IO.FileInfo fileInfo)
        {
            PictureTimer = new System.Windows.Threading.DispatcherTimer();
            PictureTimer.Interval = new System.TimeSpan(0, 0, 1);
            // The lambda captures this call's file and stores it just before the tick, so each
            // timer places its own file even after a later call has replaced PictureTimer.
            PictureTimer.Tick += (s, ev) => { g_Picture_FileInfo = fileInfo; PictureTimer_Tick(s, ev); };
            PictureTimer.Start();
        }

        //2023.10.10 : picture class fault code modefied ~ with Delegate Instance ~
        private System.IO.FileInfo g_Picture_FileInfo;
        private void PictureTimer_Tick(object sender, EventArgs e)
        {
            // Stopping the timer that fired makes it one-shot.
            DispatcherTimer objTimer = (DispatcherTimer)sender;
            objTimer.Stop();
            // The field is cleared only when it still holds this timer, so a newer pending timer
            // is left alone.
            if (PictureTimer == objTimer) PictureTimer = null;
            //2023.10.10 : more smoot~~~~
            NewFileEx(g_Picture_FileInfo);
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Enlarges the owning SCImage in the middle of the screen and collapses the library
        /// header.
        /// </summary>
        private void iMax_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Walks up a fixed chain, Image → StackPanel → Grid → Border → Grid → SCImage. This
            // matches where the max, min and delete buttons sit inside SCImage's layout, so changing
            // that layout changes what this chain finds.
            SCImage objSCImage = ((((((sender as System.Windows.Controls.Image).Parent as StackPanel).Parent as Grid).Parent as Border).Parent as Grid).Parent) as SCImage;

            var op = Interaction.GetBehaviors(objSCImage).OfType<MultiTouchBehavior>().ToList();
            if (op.Count > 0)
            {
                // The third value is half the shorter screen side; on a 1920×1080 screen it is
                // 540.
                op.First().Move(new Point(MonitorWidth / 2, MonitorHeight / 2), 0,
                                        (MonitorWidth > MonitorHeight) ? (MonitorHeight / 2): (MonitorWidth / 2));
            }

            //2023.10.10 : 더 간편하게 돌립니다 ~ 메뉴를 Wide하게 가져간다
            LibExpenderHeader.IsExpanded = false;
        }
        /// <summary>
        /// Both delete buttons in an SCImage come here.
        /// </summary>
        private void iDel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ElementDelete(sender);
        }

        /// <summary>
        /// Puts the owning SCImage back at the centre with the default value 180.
        /// </summary>
        private void iMin_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            SCImage objSCImage = ((((((sender as System.Windows.Controls.Image).Parent as StackPanel).Parent as Grid).Parent as Border).Parent as Grid).Parent) as SCImage;

            var op = Interaction.GetBehaviors(objSCImage).OfType<MultiTouchBehavior>().ToList();
            if (op.Count > 0)
            {
                op.First().Move(new Point(MonitorWidth / 2, MonitorHeight / 2), 0, 180);
            }
        }
        #endregion
        /// <summary>
        /// After a Yes answer, unhooks the SCImage's button handlers and removes it from
        /// LayoutRoot.
        /// </summary>
        private void ElementDelete(object sender)
        {
            MessageBoxResult result = MessageBox.Show("삭제하시겠습니까?", "경고", MessageBoxButton.YesNo);

            if (result == MessageBoxResult.Yes)
            {
                // Uses the same parent chain as iMax_MouseLeftButtonDown; when the chain does not
                // end in an SCImage, nothing is removed.
                SCImage scObj = ((((((sender as System.Windows.Controls.Image).Parent as StackPanel).Parent as Grid).Parent as Border).Parent as Grid).Parent) as SCImage;

                if (scObj != null)
                {
                    Image imgMax = scObj.FindName("imgMax") as Image;
                    Image imgMin = scObj.FindName("imgMin") as Image;
                    Image imgDel = scObj.FindName("imgDel") as Image;
                    Image imgDeleteImgId = scObj.FindName("imgDelete") as Image;

                    // A new delegate instance still unhooks the handler because delegates compare
                    // equal when they have the same target and method.
                    if (imgMax != null) imgMax.MouseLeftButtonDown -= new MouseButtonEventHandler(iMax_MouseLeftButtonDown);
                    if (imgMin != null) imgMin.MouseLeftButtonDown -= new MouseButtonEventHandler(iMin_MouseLeftButtonDown);
                    if (imgDel != null) imgDel.MouseLeftButtonDown -= new MouseButtonEventHandler(iDel_MouseLeftButtonDown);
                    if (imgDeleteImgId != null) imgDeleteImgId.MouseLeftButtonDown -= new MouseButtonEventHandler(iDel_MouseLeftButtonDown);

                    LayoutRoot.Children.Remove(scObj);
                }  
            }
        }
        #region Debugging Area
        /// <summary>
        /// Runs its body only on the first call: it adds a MainControl for a sample picture path
        /// with a touch behavior and moves it off screen.
        /// </summary>
        private void ResizeOne(System.IO.FileInfo @file)
        {
            //2023.10.04 : it just one time Call event ~ 
            if (bFirstTimeOnce) bFirstTimeOnce = false;
            else return;


            MainControl objMainControl = new MainControl();
            // The path is built from the user's Pictures folder.
            string strMoviePath = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures) + @"\Sample Pictures\Jellyfish.jpg";
            objMainControl.SetURL(strMoviePath);

            LayoutRoot.Children.Add(objMainControl);

            BehaviorCollection objInteraction = Interaction.GetBehaviors(objMainControl);
            objInteraction.Clear();

            //1. Image
            MultiTouchBehavior objMultiTouchBehavior = new MultiTouchBehavior
            {
                IsRotateEnabled = true,
                IsScaleEnabled = true,
                IsTranslateXEnabled = true,
                IsInertiaEnabled = true,
                MinimumScale = 30,
                MaximumScale = MonitorWidth * 3
            };
            objInteraction.Add(objMultiTouchBehavior);

            // The control is moved to (-1000, -1000), outside the visible area.
            var op = Interaction.GetBehaviors(objMainControl).OfType<MultiTouchBehavior>().ToList();
            if (op.Count > 0)
            {
                //2023.10.09 : Screen Area out   
                op.First().Move(new Point(-1000, -1000), 0, 250);
            }
        }
        #endregion

        //2023.10.09 : Mouse Enter Event
        private void LibExpender_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hovering over the library opens its header.
            LibExpenderHeader.IsExpanded = true;
        }
        /// <summary>
        /// Leaving does nothing; the header closes only through iMax_MouseLeftButtonDown.
        /// </summary>
        private void LibExpender_MouseLeave(object sender, MouseEventArgs e)
        {

        }

		//2023.10.18 : Resolution Change

        private void buttonEx_Click(object sender, RoutedEventArgs e)
        {
            // Sizes the main window to the configured screen size; Application.MainWindow applies
            // to out-of-browser running.
            Application.Current.MainWindow.Height = MonitorHeight;
            Application.Current.MainWindow.Width = MonitorWidth;
        }
    }
}
