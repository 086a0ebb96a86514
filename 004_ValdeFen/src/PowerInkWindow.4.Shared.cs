using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using PenTouchCommon;

namespace ValdeFen
{
    /// <summary>
    /// Members of the main window the page navigator calls that issue 7 (menus and board controls) also
    /// writes in its PowerInkWindow.7 pieces: the board mode switch, the zoom view, the screen navigator,
    /// the grayscale effect and the content library lists. When issue 7 lands, its copies stay and this
    /// file goes.
    /// </summary>
    public partial class PowerInkWindow
    {
        #region content library
        /// <summary>The content library's folder, set when its tree is loaded.</summary>
        public static string strContentsLibDirectory;
        /// <summary>Length of the clip art folder's path, cut from the file names shown as tooltips.</summary>
        public static int posContentLibDirStringLen_Clip;
        public bool isTreeViewOpening_Clip;

        private static string ClipArtDirectory
        {
            get { return RegiHelperSrc.Instance.BoardDataDirectory + Utils.SEPA + "@ClipArt"; }
        }

        /// <summary>Fills the content library tree: its root item ("Root") holds the library folder.</summary>
        public void TreeView_Loaded(object sender, RoutedEventArgs e)
        {
            strContentsLibDirectory = RegiHelperSrc.Instance.ContentsLibDirectory;
            LoadLibraryTree(sender as TreeView, strContentsLibDirectory);
        }

        public void TreeView_Clip_Loaded(object sender, RoutedEventArgs e)
        {
            posContentLibDirStringLen_Clip = ClipArtDirectory.Length;
            LoadLibraryTree(sender as TreeView, ClipArtDirectory);
        }

        private void LoadLibraryTree(TreeView tree, string dir)
        {
            if (tree == null || string.IsNullOrEmpty(dir))
                return;
            Directory.CreateDirectory(dir);
            TreeViewItem root = tree.Items.OfType<TreeViewItem>().FirstOrDefault();
            if (root == null)
            {
                root = new TreeViewItem { Header = Path.GetFileName(dir) };
                tree.Items.Add(root);
            }
            root.Tag = dir;
            root.Items.Clear();
            subDirectoryInspect(ref root, 1);
            root.IsExpanded = true;
        }

        /// <summary>An expanded folder gets the items of its sub-folders' sub-folders, one level ahead.</summary>
        public void TreeViewItem_Expanded(object sender, RoutedEventArgs e)
        {
            TreeViewItem item = e.OriginalSource as TreeViewItem;
            if (item == null)
                return;
            foreach (TreeViewItem child in item.Items.OfType<TreeViewItem>().ToArray())
            {
                TreeViewItem c = child;
                if (c.Items.Count == 0)
                    subDirectoryInspect(ref c, 1);
            }
        }

        public void TreeViewItem_Clip_Expanded(object sender, RoutedEventArgs e)
        {
            TreeViewItem_Expanded(sender, e);
        }

        /// <summary>Adds an item for each sub-folder of item's folder (Tag), depth levels down.</summary>
        public void subDirectoryInspect(ref TreeViewItem item, int depth)
        {
            string dir = item.Tag as string;
            if (depth <= 0 || string.IsNullOrEmpty(dir) || !Directory.Exists(dir))
                return;
            string[] subs;
            try
            {
                subs = Directory.GetDirectories(dir);
            }
            catch (UnauthorizedAccessException)
            {
                return;
            }
            foreach (string sub in subs.OrderBy(s => s, StringComparer.CurrentCultureIgnoreCase))
            {
                TreeViewItem child = new TreeViewItem { Header = Path.GetFileName(sub), Tag = sub };
                item.Items.Add(child);
                subDirectoryInspect(ref child, depth - 1);
            }
        }

        /// <summary>A thumbnail of the image file (large: 200 px wide, else 50 px).</summary>
        public static ImageSource Bitmap2ImageSource_Clip(string path, string ext, bool large)
        {
            try
            {
                BitmapImage bmp = new BitmapImage();
                bmp.BeginInit();
                bmp.CacheOption = BitmapCacheOption.OnLoad;
                bmp.DecodePixelWidth = large ? 200 : 50;
                bmp.UriSource = new Uri(path);
                bmp.EndInit();
                bmp.Freeze();
                return bmp;
            }
            catch (Exception)
            {
                return Bitmap2ImageSource(ext, "");
            }
        }

        /// <summary>Puts a content library file on the board: images as images, documents and media as pages.</summary>
        public void fileViewer(object sender, string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                return;
            switch (Path.GetExtension(path).ToLowerInvariant())
            {
                case ".bmp":
                case ".gif":
                case ".jpg":
                case ".jpeg":
                case ".png":
                    viewer_ImageAttachedEvent2(canvas, path, 0, new Point(0, 0), new Point(SWidth() / 4, SHeight() / 4), new Point(0, 0), new Point(1, 1),
                        false, false, false, false, false);
                    break;
                default:
                    if (pageExplorer != null)
                        pageExplorer.ImportDocFile(new[] { path }, false);
                    break;
            }
        }

        /// <summary>Puts a clip art on the board.</summary>
        public void fileViewer_Clip(object sender, string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                return;
            viewer_ImageAttachedEvent2(canvas, path, 0, new Point(0, 0), new Point(SWidth() / 4, SHeight() / 4), new Point(0, 0), new Point(1, 1),
                true, false, false, false, false);
        }

        /// <summary>The file of a list item: its content panel's Tag.</summary>
        private static string ItemPath(object sender)
        {
            FrameworkElement fe = sender as FrameworkElement;
            if (fe is ContentControl && ((ContentControl)fe).Content is FrameworkElement)
                fe = (FrameworkElement)((ContentControl)fe).Content;
            return fe == null ? null : fe.Tag as string;
        }

        private void OpenItem(object sender)
        {
            string path = ItemPath(sender);
            if (pageExplorer != null && pageExplorer.getGrdCon_Visibility())
                fileViewer(sender, path);
            else
                fileViewer_Clip(sender, path);
        }

        public void myStackPanelWrap_Click(object sender, RoutedEventArgs e)
        {
            OpenItem(sender);
        }

        public void myStackPanelWrap_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        public void myStackPanelWrap_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter || e.Key == Key.Space)
                OpenItem(sender);
        }

        public void myStackPanelWrap_StylusButtonDown(object sender, StylusButtonEventArgs e)
        {
            OpenItem(sender);
        }

        /// <summary>A thumbnail pressed: its file (Tag) is put on the board.</summary>
        public void myButton_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            string path = (sender as FrameworkElement)?.Tag as string;
            if (pageExplorer != null && pageExplorer.getGrdCon_Visibility())
                fileViewer(sender, path);
            else
                fileViewer_Clip(sender, path);
        }

        public void myButton_PreviewTouchDown(object sender, TouchEventArgs e)
        {
            myButton_PreviewMouseLeftButtonDown(sender, null);
            e.Handled = true;
        }

        public void myImage_StylusLeave(object sender, StylusEventArgs e)
        {
            if (dragSource != null && e.InAir == false)
                dragSource.ReleaseStylusCapture();
        }

        /// <summary>The documents tab's button: pick an image or document file and open it.</summary>
        public void ImageButton_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.Filter = "Images and documents|*.jpg;*.jpeg;*.png;*.bmp;*.gif;*.pdf;*.xps;*.ppt;*.pptx;*.doc;*.docx;*.xls;*.xlsx;*.hwp;*.iwb;*.bdf|All files (*.*)|*.*";
            dlg.Multiselect = true;
            if (dlg.ShowDialog(this) == true && pageExplorer != null)
                pageExplorer.ImportDocFile(dlg.FileNames, false);
        }

        public void ImageButton_Initialized(object sender, EventArgs e)
        {
            Button b = sender as Button;
            if (b != null && b.ToolTip == null)
                b.ToolTip = "Open images and documents as pages";
        }
        #endregion
        public MYBOARD_MODE ToBeWindowMode = MYBOARD_MODE.BOARD;
        public bool bSkipCapture;
        public ListView dragSource;
        /// <summary>Goes to the mode asked for in ToBeWindowMode.</summary>
        public void cmdbGotoMode_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            CurrentWindowMode = ToBeWindowMode;
            bSkipCapture = false;
        }

        /// <summary>The file name of a path, without its folder.</summary>
        public static string getOnlyFileName(string path)
        {
            return Path.GetFileName(path ?? "");
        }

        /// <summary>The scrollable view of the board; the board (inkPresenter) is its content.</summary>
        public ScrollViewer zoomView;
        /// <summary>The screen navigator over the board (hidden while documents are imported).</summary>
        public FrameworkElement ScreenNaviPopup = new Border();

        /// <summary>Sizes the board's host to the canvas (a document merged on one page makes it longer).</summary>
        public void canvasInkPresenterSizeSync()
        {
            if (canvas == null)
                return;
            gridCanvas.Width = canvas.Width;
            gridCanvas.Height = canvas.Height;
        }

        private static System.Windows.Media.Effects.Effect grayScaleEffect0;

        /// <summary>The grayscale effect the board uses for printing and for disabled buttons.</summary>
        public static System.Windows.Media.Effects.Effect dsGrayScaleEffect0
        {
            get { return grayScaleEffect0 ?? (grayScaleEffect0 = new Effect.GrayscaleEffect0()); }
        }
    }
}
