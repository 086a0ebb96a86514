using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ValdeFen
{
    /// <summary>
    /// The content library (folders of documents and media) and the clip art (images) shown by
    /// ContentsLibControl and by the page explorer's library tab: their folder trees, thumbnails,
    /// and opening or placing an item on the board. Also the special menu that opens the library,
    /// the education backgrounds, the navigator and the recorder.
    /// </summary>
    public partial class PowerInkWindow
    {
        /// <summary>The floating content library, created when first opened.</summary>
        public ContentsLibControl contentsLib;

        /// <summary>The list an item is being dragged from.</summary>
        public ListView dragSource;

        /// <summary>Set while a clip art folder is expanded by code, so selecting it does not toggle it back.</summary>
        public bool isTreeViewOpening_Clip;

        /// <summary>Length of the clip art folder's path, cut off the items' tool tips.</summary>
        public static int posContentLibDirStringLen_Clip;

        /// <summary>The content library folder (the setting, else "ContentsLib" in the data folder).</summary>
        public static string strContentsLibDirectory
        {
            get
            {
                string dir = RegiHelperSrc.Instance.ContentsLibDirectory;
                if (string.IsNullOrEmpty(dir))
                    dir = PowerInkConfig.DataRootPath + Utils.SEPA + "ContentsLib";
                if (!Directory.Exists(dir))
                    Directory.CreateDirectory(dir);
                return dir;
            }
        }

        /// <summary>The clip art folder: "@ClipArt" in the board data folder.</summary>
        public static string strClipArtDirectory
        {
            get
            {
                string dir = RegiHelperSrc.Instance.BoardDataDirectory + Utils.SEPA + "@ClipArt";
                if (!Directory.Exists(dir))
                    Directory.CreateDirectory(dir);
                return dir;
            }
        }

        /// <summary>A thumbnail of the image file: 70 pixels wide for clip art, 35 for the list; the file kind's icon when it cannot be read.</summary>
        public static ImageSource Bitmap2ImageSource_Clip(string path, string ext, bool isClip)
        {
            try
            {
                BitmapImage image = new BitmapImage();
                image.BeginInit();
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.DecodePixelWidth = isClip ? 70 : 35;
                image.UriSource = new Uri(path);
                image.EndInit();
                image.Freeze();
                return image;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("[Bitmap2ImageSource_Clip] " + path + ": " + ex.Message);
                return Bitmap2ImageSource(ext, "");
            }
        }

        public static string getOnlyFileName(string path)
        {
            return Path.GetFileName(path);
        }

        /// <summary>The file name without extension and without a trailing language code ("_ko", "_en-US").</summary>
        public static string getOnlyFileNameNoExtNoLangCode(string path)
        {
            return Regex.Replace(Path.GetFileNameWithoutExtension(path), "_[a-zA-Z]{2}(-[a-zA-Z]{2})?$", "");
        }

        /// <summary>Adds the sub folders of item's folder (item.Tag) as child items, depth levels further down.</summary>
        public void subDirectoryInspect(ref TreeViewItem item, int depth)
        {
            string path = item.Tag as string;
            if (path == null || !Directory.Exists(path) || item.Items.Count > 0)
                return;
            foreach (string dir in Directory.GetDirectories(path))
            {
                TreeViewItem child = new TreeViewItem { Header = Path.GetFileName(dir), Tag = dir };
                item.Items.Add(child);
                if (depth > 0)
                    subDirectoryInspect(ref child, depth - 1);
            }
        }

        /// <summary>Fills a library tree: its root item (made when the view has none) holds the folder and its sub folders.</summary>
        private void FillRoot(object sender, string dir, string header)
        {
            TreeView tree = sender as TreeView;
            if (tree == null)
                return;
            TreeViewItem root = tree.Items.Count > 0 ? tree.Items[0] as TreeViewItem : null;
            if (root == null)
            {
                root = new TreeViewItem { Header = header };
                tree.Items.Add(root);
            }
            if (dir.Equals(root.Tag as string))
                return;
            root.Name = "Root";
            root.Tag = dir;
            root.Items.Clear();
            subDirectoryInspect(ref root, 1);
            root.IsExpanded = true;
            root.IsSelected = true;
        }

        public void TreeView_Loaded(object sender, RoutedEventArgs e)
        {
            FillRoot(sender, strContentsLibDirectory, "Contents");
        }

        public void TreeView_Clip_Loaded(object sender, RoutedEventArgs e)
        {
            posContentLibDirStringLen_Clip = strClipArtDirectory.Length;
            FillRoot(sender, strClipArtDirectory, "ClipArt");
        }

        /// <summary>An expanded folder shows the folders below its children, so they can be expanded in turn.</summary>
        public void TreeViewItem_Expanded(object sender, RoutedEventArgs e)
        {
            TreeViewItem item = e.OriginalSource as TreeViewItem;
            if (item == null)
                return;
            foreach (object o in item.Items)
            {
                TreeViewItem child = o as TreeViewItem;
                if (child != null)
                    subDirectoryInspect(ref child, 0);
            }
        }

        public void TreeViewItem_Clip_Expanded(object sender, RoutedEventArgs e)
        {
            isTreeViewOpening_Clip = true;
            try
            {
                TreeViewItem_Expanded(sender, e);
            }
            finally
            {
                isTreeViewOpening_Clip = false;
            }
        }

        private static string ItemPath(object sender)
        {
            ContentControl button = sender as ContentControl;
            FrameworkElement content = button != null ? button.Content as FrameworkElement : sender as FrameworkElement;
            return content != null ? content.Tag as string : null;
        }

        public void myStackPanelWrap_Click(object sender, RoutedEventArgs e)
        {
            if (dragSource != null && sender is Button && ((Button)sender).Tag is int)
                dragSource.SelectedIndex = (int)((Button)sender).Tag;
        }

        /// <summary>A double click (or Enter, or the pen's button) opens the item on the board.</summary>
        public void myStackPanelWrap_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            string path = ItemPath(sender);
            if (path != null)
                fileViewer(sender, path);
        }

        public void myStackPanelWrap_KeyUp(object sender, KeyEventArgs e)
        {
            string path = ItemPath(sender);
            if (path != null && e.Key == Key.Enter)
                OpenLibraryItem(sender, path);
        }

        public void myStackPanelWrap_StylusButtonDown(object sender, StylusButtonEventArgs e)
        {
            string path = ItemPath(sender);
            if (path != null)
                OpenLibraryItem(sender, path);
        }

        /// <summary>Clip art goes on the page as a picture, other items open as documents.</summary>
        private void OpenLibraryItem(object sender, string path)
        {
            if (path.StartsWith(strClipArtDirectory, StringComparison.OrdinalIgnoreCase))
                fileViewer_Clip(sender, path);
            else
                fileViewer(sender, path);
        }

        public void myButton_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            FrameworkElement image = sender as FrameworkElement;
            if (image != null && image.Tag is string)
                OpenLibraryItem(sender, (string)image.Tag);
        }

        public void myButton_PreviewTouchDown(object sender, TouchEventArgs e)
        {
            FrameworkElement image = sender as FrameworkElement;
            if (image != null && image.Tag is string)
                OpenLibraryItem(sender, (string)image.Tag);
        }

        /// <summary>A pen leaving a thumbnail while touching drags the file, so it can be dropped on the board.</summary>
        public void myImage_StylusLeave(object sender, StylusEventArgs e)
        {
            FrameworkElement image = sender as FrameworkElement;
            if (image == null || !(image.Tag is string) || e.StylusDevice == null || e.StylusDevice.InAir)
                return;
            DragDrop.DoDragDrop(image, new DataObject(DataFormats.FileDrop, new[] { (string)image.Tag }), DragDropEffects.Copy);
        }

        /// <summary>Right click on a list: its folder opens in the file explorer.</summary>
        public void listView_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            ListView list = sender as ListView;
            string dir = list != null ? list.Tag as string : null;
            if (dir != null && Directory.Exists(dir))
                Process.Start("explorer.exe", "\"" + dir + "\"");
        }

        public void ImageButton_Initialized(object sender, EventArgs e)
        {
            ImageButton button = sender as ImageButton;
            if (button != null && button.Tag is string)
                button.Source = Bitmap2ImageSource_Clip((string)button.Tag, Path.GetExtension((string)button.Tag), false);
        }

        public void ImageButton_Clip_Initialized(object sender, EventArgs e)
        {
            ImageButton button = sender as ImageButton;
            if (button != null && button.Tag is string)
                button.Source = Bitmap2ImageSource_Clip((string)button.Tag, Path.GetExtension((string)button.Tag), true);
        }

        public void ImageButton_Click(object sender, RoutedEventArgs e)
        {
            ImageButton button = sender as ImageButton;
            if (button != null && button.Tag is string)
                fileViewer(sender, (string)button.Tag);
        }

        public void ImageButton_Clip_Click(object sender, RoutedEventArgs e)
        {
            ImageButton button = sender as ImageButton;
            if (button != null && button.Tag is string)
                fileViewer_Clip(sender, (string)button.Tag);
        }

        /// <summary>Puts the clip art picture on the current page, a quarter into the visible part of the board.</summary>
        public void fileViewer_Clip(object sender, string path)
        {
            AttachImageInView(path, true);
        }

        /// <summary>An image of the library or the clip art as an item of the current page (viewer_ImageAttachedEvent2).</summary>
        private void AttachImageInView(string path, bool isClipArt)
        {
            double scale = getZoomScale(false);
            Point pos = new Point((zoomView.HorizontalOffset + CWidth() / 4) / scale, (zoomView.VerticalOffset + CHeight() / 4) / scale);
            viewer_ImageAttachedEvent2(canvas, path, 0, new Point(0, 0), pos, new Point(0, 0), new Point(1, 1),
                isClipArt, false, false, false, false);
        }

        /// <summary>Opens the content library folder in the file explorer.</summary>
        public void btnView_Click(object sender, RoutedEventArgs e)
        {
            Process.Start("explorer.exe", "\"" + strContentsLibDirectory + "\"");
        }

        /// <summary>Closes the floating content library.</summary>
        public void btnEnd_Click(object sender, RoutedEventArgs e)
        {
            if (contentsLib != null)
                contentsLib.Visibility = Visibility.Collapsed;
        }

        /// <summary>Switches the floating content library between its normal and a 1.5 times larger size.</summary>
        public void btnLarge_Click(object sender, RoutedEventArgs e)
        {
            if (contentsLib == null)
                return;
            double scale = contentsLib.ContentLib_Scale.ScaleX > 1 ? 1 : 1.5;
            contentsLib.ContentLib_Scale.ScaleX = scale;
            contentsLib.ContentLib_Scale.ScaleY = scale;
        }

        public void ShowContentsLib()
        {
            if (contentsLib == null)
            {
                contentsLib = new ContentsLibControl();
                Canvas.SetLeft(contentsLib, 100);
                Canvas.SetTop(contentsLib, 100);
                gridFloating.Children.Add(contentsLib);
            }
            contentsLib.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// The special menu of the menus' special button (and of a right click on the document
        /// button): the content library, the education backgrounds, the navigator, the recorder
        /// and 100 % zoom; bAll false leaves out the board tools (navigator, zoom).
        /// </summary>
        public void ShowSpecialMenu(bool bAll = true)
        {
            ContextMenu menu = new ContextMenu();
            AddSpecialItem(menu, "SpecialMenu.ContentsLib", ShowContentsLib);
            AddSpecialItem(menu, "SpecialMenu.EducationBG", ShowEducationBG);
            AddSpecialItem(menu, "SpecialMenu.ScreenRec", OpenMovieMaker);
            if (bAll)
            {
                AddSpecialItem(menu, "SpecialMenu.ScreenNavi", ShowScreenNavi);
                AddSpecialItem(menu, "SpecialMenu.Zoom100", () => Zoom1(true, true));
            }
            menu.Placement = System.Windows.Controls.Primitives.PlacementMode.MousePoint;
            menu.IsOpen = true;
        }

        /// <summary>An item of the special menu, its header the language dictionary's text of key.</summary>
        private static void AddSpecialItem(ContextMenu menu, string key, Action action)
        {
            MenuItem item = new MenuItem { Header = Localization.LocalizationManager.LocalizationProvider.GetValue(key) };
            item.Click += (s, e) => action();
            menu.Items.Add(item);
        }

        /// <summary>The education backgrounds: the chosen one goes on the board as a new page.</summary>
        public void ShowEducationBG()
        {
            EducationBG education = EducationBG.Instance;
            if (education == null)
            {
                education = new EducationBG();
                education.dataFolder = RegiHelperSrc.Instance.BoardDataDirectory;
                education.OkClicked += s =>
                {
                    s.ok();
                    s.Visibility = Visibility.Collapsed;
                };
                gridFloating.Children.Add(education);
            }
            education.Visibility = Visibility.Visible;
        }
    }
}
