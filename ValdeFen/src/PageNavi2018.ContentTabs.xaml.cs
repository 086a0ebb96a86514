/*
 * Runs the page navigator's content-library panels. The radio buttons switch panels by starting
 * named storyboards, and the active panel id is kept in oldActId, which doA03Action compares
 * against. Selecting a tree node fills listView or listView_Clip with thumbnail buttons built from
 * the files of that folder. Most tree, button and thumbnail events are passed to the
 * PowerInkWindow singleton, which supplies thumbnail images, subfolder loading and click handlers.
 * Dragging resolves the list item under the pointer, selects it by the index stored in its Tag,
 * and starts a move drag; accessor methods expose controls and fields through IPageNaviPopup.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using System.IO;
using System.Xml.Serialization;
using System.Windows.Ink;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;

using System.Diagnostics;

namespace ValdeFen {
    public partial class PageNavi2018 : UserControl, System.ComponentModel.INotifyPropertyChanged, IPageNaviPopup, IContentsLibControl {

        #region A01, A02 Action Change

        /// <summary>
        /// 파일 탐색기에서 사진 및 동영상 보기 버튼
        /// </summary>
        private void rdoClipArt_Checked(object sender, RoutedEventArgs e) {
            // IsChecked is a nullable bool, so comparing with false accepts both checked and
            // indeterminate, and either of the paired buttons being on selects this panel; when
            // neither is on, button hit testing is restored.
            if (rdoClipArt.IsChecked != false || rdoClipArt2.IsChecked != false) {
                // A02 (ContentLib) 구성 시 로드 되는것이 아니라서 페이지네비의 파일탐색기 로딩은 이 부분에서 처리.
                eventAdd1();

                changeBtnHitTestVisible(false);

                // The resource must exist and be a Storyboard, because FindResource throws on a
                // missing key and the result is used without a null check.
                Storyboard sb = FindResource("sbMain3") as Storyboard;
                sb.Begin(this);
                // Recording 3 here means a later doA03Action(3) sees no change and takes its
                // hide-or-keep branch instead of starting a storyboard.
                oldActId = 3;
            } else {
                changeBtnHitTestVisible(true);
            }
        }

        /// <summary>
        /// 파일 탐색기에서 각종 문서보기 버튼
        /// </summary>
        private void rdoApp_Checked(object sender, RoutedEventArgs e) {
            if (rdoApp.IsChecked != false || rdoApp2.IsChecked != false) {
                // A02 (ContentLib) 구성 시 로드 되는것이 아니라서 페이지네비의 파일탐색기 로딩은 이 부분에서 처리.
                eventAdd1();

                changeBtnHitTestVisible(false);

                // The resource must exist and be a Storyboard, for the same reason as sbMain3.
                Storyboard sb = FindResource("sbMain4") as Storyboard;
                sb.Begin(this);
                // Recording 4 works like the 3 above and lets doA03Action treat a repeated request
                // for this panel as unchanged.
                oldActId = 4;
            } else {
                changeBtnHitTestVisible(true);
            }
        }
        #endregion //A01, A02 Action Change

        /// <summary>
        /// When isPTMode is true this disables both page-list buttons, dims stpMain1 to 40%
        /// opacity, stops it from taking hits and collapses grdPageInfo; false restores all of
        /// them. Collapsing grdPageInfo also makes doA03Action skip its re-enable step, so the
        /// page-list buttons stay disabled until this is called with false.
        /// </summary>
        public void doMode(bool isPTMode) {
            if (isPTMode) {
                this.rdoPageList.IsEnabled = false;
                this.rdoPageList2.IsEnabled = false;
                this.stpMain1.IsHitTestVisible = false;
                this.stpMain1.Opacity = 0.4;
                grdPageInfo.Visibility = Visibility.Collapsed;
            } else {
                this.rdoPageList.IsEnabled = true;
                this.rdoPageList2.IsEnabled = true;
                this.stpMain1.IsHitTestVisible = true;
                this.stpMain1.Opacity = 1;
                grdPageInfo.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Returns the PAGELSIT_HEIGHT constant, not the control's measured height.
        /// </summary>
        public double getHeight()
        {
            return PAGELSIT_HEIGHT;
        }

        /// <summary>
        /// Tree events are passed to PowerInkWindow only while its singleton exists; otherwise they
        /// are dropped.
        /// </summary>
        private void TreeView_Loaded(object sender, RoutedEventArgs e) {
            if (PowerInkWindow.Instance != null)
                PowerInkWindow.Instance.TreeView_Loaded(sender, e);
        }

        private void TreeViewItem_Expanded(object sender, RoutedEventArgs e) {
            if (PowerInkWindow.Instance != null)
                PowerInkWindow.Instance.TreeViewItem_Expanded(sender, e);
        }

        /// <summary>
        /// Rebuilds listView from the files directly inside the selected folder. It reads
        /// ContentLibTreeView.SelectedItem rather than the arguments, which is why
        /// TreeViewItem_IsVisibleChanged can call it with nulls.
        /// </summary>
        private void TreeViewItem_Selected(object sender, RoutedEventArgs e) {
            // Nothing is listed until PowerInkWindow has a content-library directory.
            if (PowerInkWindow.strContentsLibDirectory == null)
                return;
            // This prefix length is cut from each file path to build the tooltip. With a library
            // root of length 6, a file under it keeps only the part after those 6 characters, and
            // each Utils.SEPA character becomes '/'.
            posContentLibDirStringLen = RegiHelperSrc.Instance.ContentsLibDirectory.Length;

            try {
                TreeViewItem myTreeViewItem = ContentLibTreeView.SelectedItem as TreeViewItem;

                if (myTreeViewItem == null)
                    return;

                String path = myTreeViewItem.Tag as string;

                // Selecting the folder already shown does nothing, because listView.Tag holds the
                // path of the current listing. A node whose Tag is not a string gives null, which
                // also matches an untagged list.
                if (path == listView.Tag as string)
                    return;

                // now_path is shared with TreeViewItem_Clip_Selected. The file loop below stops
                // when now_path no longer equals this call's path, so a newer selection that
                // reassigns it ends the older listing.
                now_path = path;
                listView.Items.Clear();
                listView.Tag = path;

                // A node with no children is treated as not yet loaded, and one level of
                // subfolders is added. A node that is already loaded toggles open or closed on
                // reselection, except while the tree is being opened through setIsTreeViewOpening
                // or when the node is named "Root".
                if (myTreeViewItem.Items.Count == 0)
                {
                    PowerInkWindow.Instance.subDirectoryInspect(ref myTreeViewItem, 1);
                }
                else
                {
                    if (!isTreeViewOpening && myTreeViewItem.Name != "Root")
                        myTreeViewItem.IsExpanded = !myTreeViewItem.IsExpanded;
                }

                // Only top-level files are listed. A missing or unreadable folder throws here, and
                // the catch below reports it.
                string[] filearray = Directory.GetFiles(path);

                string str = "";
                // An empty folder leaves the list empty and does not change the cursor.
                if (filearray.Length != 0)
                {
                    Style myStyle = FindResource("OverRideButtonStyle") as Style;

                    // The AppStarting cursor stays on while the thumbnails are built and is
                    // cleared after the loop.
                    Mouse.OverrideCursor = Cursors.AppStarting;
                    foreach (string f in filearray)
                    {
                        if (path != now_path)
                            break;

                        // The type is the text after the last dot, lowercased, so
                        // "report.final.PDF" gives "pdf". A name without a dot yields the whole
                        // name, which usually matches no case.
                        var array = f.Split('.');
                        ImageSource tmpImageSource = null;
                        switch (array[array.Length - 1].ToLower())
                        {
                            case "bmp":
                                // Picture files get a thumbnail made from the file itself with the
                                // flag false. Every other known type gets a stock icon chosen by a
                                // type key, and several extensions share one key, such as pptx and
                                // ppsx both using "ppt".
                                tmpImageSource = PowerInkWindow.Bitmap2ImageSource_Clip(f, "bmp", false);
                                break;
                            case "gif":
                                tmpImageSource = PowerInkWindow.Bitmap2ImageSource_Clip(f, "gif", false);
                                break;
                            case "jpg":
                            case "jpeg":
                                tmpImageSource = PowerInkWindow.Bitmap2ImageSource_Clip(f, "jpg", false);
                                break;
                            case "png":
                                tmpImageSource = PowerInkWindow.Bitmap2ImageSource_Clip(f, "png", false);
                                break;
                            case "ppt":
                            case "pptx":
                            case "pps":
                            case "ppsx":
                            case "pptm":
                                tmpImageSource = PowerInkWindow.Bitmap2ImageSource("ppt", "");
                                break;
                            case "xps":
                                tmpImageSource = PowerInkWindow.Bitmap2ImageSource("xps", "");
                                break;
                            case "avi":
                                tmpImageSource = PowerInkWindow.Bitmap2ImageSource("avi", "");
                                break;
                            case "mov":
                                tmpImageSource = PowerInkWindow.Bitmap2ImageSource("mov", "");
                                break;
                            case "mpeg":
                            case "mpg":
                                tmpImageSource = PowerInkWindow.Bitmap2ImageSource("mpg", "");
                                break;
                            case "wmv":
                                tmpImageSource = PowerInkWindow.Bitmap2ImageSource("wmv", "");
                                break;
                            case "mp4":
                                tmpImageSource = PowerInkWindow.Bitmap2ImageSource("mp4", "");
                                break;
                            case "asf":
                                tmpImageSource = PowerInkWindow.Bitmap2ImageSource("asf", "");
                                break;
                            case "mp3":
                                tmpImageSource = PowerInkWindow.Bitmap2ImageSource("mp3", "");
                                break;
                            case "wma":
                                tmpImageSource = PowerInkWindow.Bitmap2ImageSource("wma", "");
                                break;
                            case "wav":
                                tmpImageSource = PowerInkWindow.Bitmap2ImageSource("wav", "");
                                break;
                            case "doc":
                            case "docx":
                            case "docm":
                                tmpImageSource = PowerInkWindow.Bitmap2ImageSource("doc", "");
                                break;
                            case "xls":
                            case "xlsx":
                            case "xlsm":
                                tmpImageSource = PowerInkWindow.Bitmap2ImageSource("xls", "");
                                break;
                            case "pdf":
                                tmpImageSource = PowerInkWindow.Bitmap2ImageSource("pdf", "");
                                break;
                            case "hwp":
                                tmpImageSource = PowerInkWindow.Bitmap2ImageSource("hwp", "");
                                break; ;
                        }

                        // Files whose type matches no case leave tmpImageSource null and get no
                        // list item.
                        if (tmpImageSource != null)
                        {
                            Button myButton = new Button();
                            myButton.Style = myStyle;
                            myButton.IsHitTestVisible = true;

                            DockPanel myDockPanel = new DockPanel();
                            // Each item is 200x50: a 50x50 icon cell holding a 35x35 image beside
                            // a 150x50 label cell holding a 148-wide label.
                            myDockPanel.Width = 200;
                            myDockPanel.Height = 50;
                            Grid myGrid = new Grid();
                            Grid myLabelGrid = new Grid();
                            myGrid.Width = 50;
                            myGrid.Height = 50;
                            myLabelGrid.Width = 150;
                            myLabelGrid.Height = 50;

                            // The full path is kept in the DockPanel's Tag and the image's Tag,
                            // where click handlers read it back.
                            myDockPanel.Tag = f;

                            myButton.Width = 200;
                            myButton.Height = 50;
                            myButton.IsHitTestVisible = true;
                            // PowerInkWindow.Instance must be set here because its handlers are
                            // attached without a null check.
                            myButton.MouseDoubleClick += PowerInkWindow.Instance.myStackPanelWrap_MouseDoubleClick;
                            myButton.Click += PowerInkWindow.Instance.myStackPanelWrap_Click;
                            myButton.KeyUp += PowerInkWindow.Instance.myStackPanelWrap_KeyUp;
                            myButton.StylusButtonDown += PowerInkWindow.Instance.myStackPanelWrap_StylusButtonDown;

                            // Items.Add returns the new item's index, and the button stores it as
                            // its Tag. Because the list was cleared first, the stored values run
                            // 0, 1, 2 and match the positions that GetDataFromListBox later
                            // assigns to SelectedIndex.
                            myButton.Tag = listView.Items.Add(myButton);
                            myButton.Content = myDockPanel;
                            myDockPanel.Children.Add(myGrid);
                            myDockPanel.Children.Add(myLabelGrid);
                            myGrid.VerticalAlignment = VerticalAlignment.Center;

                            Label myLabel = new Label();
                            myLabel.Background = null;
                            myLabel.BorderBrush = null;
                            myLabel.OpacityMask = null;
                            myLabel.IsHitTestVisible = false;

                            myLabelGrid.Children.Add(myLabel);
                            myLabel.Width = 148;
                            myLabel.HorizontalAlignment = HorizontalAlignment.Left;
                            myLabel.VerticalAlignment = VerticalAlignment.Center;

                            AccessText labelText = new AccessText();
                            labelText.Width = 148;
                            labelText.VerticalAlignment = VerticalAlignment.Center;

                            myLabel.Content = labelText;
                            labelText.HorizontalAlignment = HorizontalAlignment.Stretch;
                            labelText.LineHeight = 20;
                            str = PowerInkWindow.getOnlyFileName(f);
                            labelText.Text = str;
                            labelText.TextAlignment = TextAlignment.Left;
                            labelText.TextWrapping = TextWrapping.WrapWithOverflow;

                            Image myImageThumb = new Image();
                            myGrid.Children.Add(myImageThumb);
                            myImageThumb.Tag = f;
                            myImageThumb.Cursor = Cursors.Hand;
                            // A left click on the thumbnail goes to this class's handler, which
                            // picks the viewer by grdCon's visibility. The clip-art list attaches
                            // PowerInkWindow's handler instead.
                            myImageThumb.MouseLeftButtonDown += myButton_PreviewMouseLeftButtonDown;
                            myImageThumb.TouchDown += PowerInkWindow.Instance.myButton_PreviewTouchDown;
                            myImageThumb.StylusLeave += PowerInkWindow.Instance.myImage_StylusLeave;
                            myImageThumb.Height = 35;
                            myImageThumb.Width = 35;
                            myImageThumb.Source = tmpImageSource;
                            myImageThumb.ToolTip = f.Substring(posContentLibDirStringLen).Replace(Convert.ToChar(Utils.SEPA), '/');
                            Panel.SetZIndex(myImageThumb, 10);
                        }
                    }

                    Mouse.OverrideCursor = null;
                }
            }
            catch (Exception e1) {
                // Any failure, including one from Directory.GetFiles, is shown with its stack
                // trace; items added before the failure stay in the list.
                MessageBox.Show(e1.Message + "\n" + e1.StackTrace);
            }
        }


        /// <summary>
        /// e.Source is the thumbnail image, whose Tag holds the file's full path. The path opens in
        /// fileViewer while grdCon is visible and in fileViewer_Clip otherwise. A missing Tag
        /// throws, and the catch reports it.
        /// </summary>
        public void myButton_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                FrameworkElement fe = e.Source as FrameworkElement;

                string path = fe.Tag.ToString();

                if (grdCon.Visibility == Visibility.Visible)
                    PowerInkWindow.Instance.fileViewer(sender, path);
                else
                    PowerInkWindow.Instance.fileViewer_Clip(sender, path);
            }
            catch (Exception e1)
            {
                MessageBox.Show(e1.Message + "\n" + e1.StackTrace);
            }
        }

        /// <summary>
        /// When the node becomes visible, the selection handler reruns with null arguments, which
        /// it ignores. Its same-path check makes the rerun do nothing if that folder is already
        /// listed.
        /// </summary>
        private void TreeViewItem_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e) {
            if ((bool)e.NewValue)
                TreeViewItem_Selected(null, null);
        }

        private void ListBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            // Mouse events raised by a stylus are ignored here, so only a real mouse starts this
            // drag.
            if (e.StylusDevice != null) {
                return;
            }

            ListView parent = (ListView)sender;
            dragSource = parent;

            object data = GetDataFromListBox(dragSource, e.GetPosition(parent));

            if (data != null) {
                // DoDragDrop blocks until the drop ends. A result other than None marks the event
                // handled, so the list does not also treat the press as a click.
                DragDropEffects de = DragDrop.DoDragDrop(parent, data, DragDropEffects.Move);

                if (de != DragDropEffects.None) {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Hit-tests the point and climbs the visual tree until ItemContainerGenerator recognises
        /// an item container. It returns that item and selects it by its Tag index, or returns null
        /// when the climb reaches the list itself or isDoubleClicked is set.
        /// </summary>
        public object GetDataFromListBox(ListBox source, Point point) {
            UIElement element = source.InputHitTest(point) as UIElement;

            if (element != null) {
                object data = DependencyProperty.UnsetValue;
                // The flag is cleared before the climb, so only a setIsDoubleClicked(true) made
                // during it can stop the climb.
                isDoubleClicked = false;
                while (data == DependencyProperty.UnsetValue) {
                    data = source.ItemContainerGenerator.ItemFromContainer(element);

                    if (data == DependencyProperty.UnsetValue) {
                        element = VisualTreeHelper.GetParent(element) as UIElement;
                    }

                    if (element == source || isDoubleClicked == true) {
                        return null;
                    }
                }

                if (data != DependencyProperty.UnsetValue) {
                    // Items are the Buttons themselves, so data is the Button whose Tag holds its
                    // Items.Add index; the int cast throws if the Tag is anything else.
                    FrameworkElement fe = (FrameworkElement)data;

                    if (fe != null) {

                        // grdCon's visibility decides which of the two lists receives the
                        // selection.
                        if (grdCon.Visibility == Visibility.Visible) {
                            listView.SelectedIndex = (int)fe.Tag;
                        } else {
                            listView_Clip.SelectedIndex = (int)fe.Tag;
                        }
                    }
                    return data;
                }
            }
            return null;
        }

        private void ImageButton_Click(object sender, RoutedEventArgs e) {
            if (PowerInkWindow.Instance != null)
                PowerInkWindow.Instance.ImageButton_Click(sender, e);
        }

        private void ImageButton_Initialized(object sender, EventArgs e) {
            if (PowerInkWindow.Instance != null)
                PowerInkWindow.Instance.ImageButton_Initialized(sender, e);
        }

        private void TreeView_Clip_Loaded(object sender, RoutedEventArgs e) {
            if (PowerInkWindow.Instance != null)
                PowerInkWindow.Instance.TreeView_Clip_Loaded(sender, e);
        }

        private void TreeViewItem_Clip_Expanded(object sender, RoutedEventArgs e) {
            if (PowerInkWindow.Instance != null)
                PowerInkWindow.Instance.TreeViewItem_Clip_Expanded(sender, e);
        }

        public void TreeViewItem_Clip_Selected(object sender, RoutedEventArgs e) {
            // The clip-art tooltip prefix is the board-data directory plus the separator plus
            // "@ClipArt". It is stored statically on PowerInkWindow.
            PowerInkWindow.posContentLibDirStringLen_Clip = (RegiHelperSrc.Instance.BoardDataDirectory + Utils.SEPA + "@ClipArt").Length;
            try
            {
                TreeViewItem myTreeViewItem = ContentLibTreeView_Clip.SelectedItem as TreeViewItem;

                if (myTreeViewItem == null)
                    return;

                // Unlike the content list, this list is cleared before any same-path check and has
                // no such check, so reselecting a folder rebuilds its thumbnails.
                listView_Clip.Items.Clear();

                string path = myTreeViewItem.Tag as string;
                if (path != null)
                {

                    now_path = path;

                    if (myTreeViewItem.Items.Count == 0)
                    {
                        PowerInkWindow.Instance.subDirectoryInspect(ref myTreeViewItem, 1);
                    }
                    else
                    {
                        // The suppress-toggle flag here is PowerInkWindow's
                        // isTreeViewOpening_Clip, not this control's isTreeViewOpening.
                        if (!PowerInkWindow.Instance.isTreeViewOpening_Clip && myTreeViewItem.Name != "Root")
                            myTreeViewItem.IsExpanded = !myTreeViewItem.IsExpanded;
                    }

                    string[] filearray = Directory.GetFiles(path);
                    if (filearray.Length != 0)
                    {
                        Style myStyle = FindResource("OverRideButtonStyle") as Style;

                        Mouse.OverrideCursor = Cursors.AppStarting;
                        foreach (string f in filearray)
                        {
                            if (path != now_path)
                                break;

                            var array = f.Split('.');
                            ImageSource tmpImageSource = null;
                            // Only the four picture types are listed, and the thumbnail flag is
                            // true, unlike the false used by the content list.
                            switch (array[array.Length - 1].ToLower())
                            {
                                case "bmp":
                                    tmpImageSource = PowerInkWindow.Bitmap2ImageSource_Clip(f, "bmp", true);
                                    break;
                                case "gif":
                                    tmpImageSource = PowerInkWindow.Bitmap2ImageSource_Clip(f, "gif", true);
                                    break;
                                case "jpg":
                                case "jpeg":
                                    tmpImageSource = PowerInkWindow.Bitmap2ImageSource_Clip(f, "jpg", true);
                                    break;
                                case "png":
                                    tmpImageSource = PowerInkWindow.Bitmap2ImageSource_Clip(f, "png", true);
                                    break;
                            }

                            if (tmpImageSource != null)
                            {
                                Button myButton = new Button();
                                myButton.Style = myStyle;
                                myButton.IsHitTestVisible = true;

                                DockPanel myDockPanel = new DockPanel();
                                // Clip-art tiles are 81x80 with a 70x70 image. No double-click
                                // handler is attached, and the thumbnail click goes to
                                // PowerInkWindow's own handler.
                                myDockPanel.Width = 81;
                                myDockPanel.Height = 80;
                                Grid myGrid = new Grid();
                                myGrid.Width = 80;
                                myGrid.Height = 80;

                                myDockPanel.Tag = f;

                                myButton.Width = 81;
                                myButton.Height = 80;
                                myButton.IsHitTestVisible = true;

                                myButton.Click += PowerInkWindow.Instance.myStackPanelWrap_Click;
                                myButton.KeyUp += PowerInkWindow.Instance.myStackPanelWrap_KeyUp;
                                myButton.StylusButtonDown += PowerInkWindow.Instance.myStackPanelWrap_StylusButtonDown;
                                myButton.Tag = listView_Clip.Items.Add(myButton);
                                myButton.Content = myDockPanel;
                                myDockPanel.Children.Add(myGrid);
                                myGrid.VerticalAlignment = VerticalAlignment.Center;

                                Image myImageThumb = new Image();
                                myGrid.Children.Add(myImageThumb);
                                myImageThumb.Tag = f;
                                myImageThumb.Cursor = Cursors.Hand;
                                myImageThumb.MouseLeftButtonDown += PowerInkWindow.Instance.myButton_PreviewMouseLeftButtonDown;
                                myImageThumb.TouchDown += PowerInkWindow.Instance.myButton_PreviewTouchDown;
                                myImageThumb.StylusLeave += PowerInkWindow.Instance.myImage_StylusLeave;
                                myImageThumb.Height = 70;
                                myImageThumb.Width = 70;
                                myImageThumb.Source = tmpImageSource;
                                myImageThumb.ToolTip = f.Substring(PowerInkWindow.posContentLibDirStringLen_Clip).Replace(Convert.ToChar(Utils.SEPA), '/');
                                Panel.SetZIndex(myImageThumb, 1);
                            }
                        }

                        Mouse.OverrideCursor = null;
                    }
                }
            }
            catch (Exception e1) {
                MessageBox.Show(e1.Message + "\n" + e1.StackTrace);
            }
        }

        private void TreeViewItem_Clip_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e) {

        }


        private void listView_Clip_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Space)
            {
                Button selectedThumbnails = listView_Clip.SelectedItem as Button;
            }
        }

        #region IPageNaviPopup Members
        /// <summary>
        /// Passes the binding to the control's own SetBinding so callers holding only the interface
        /// can bind it.
        /// </summary>
        public System.Windows.Data.BindingExpressionBase SetBinding2(System.Windows.DependencyProperty dp, System.Windows.Data.BindingBase binding) {
            return SetBinding(dp, binding);
        }

        /// <summary>
        /// Returns 1 whatever the argument is.
        /// </summary>
        public int getX(bool v) {
            return 1;
        }

        public bool getIsVisible2() {
            return IsVisible;
        }

        public TreeView getContentLibTreeView() {
            return ContentLibTreeView;
        }

        public TreeView getContentLibTreeView_Clip() {
            return ContentLibTreeView_Clip;
        }

        public ListView getListView() {
            return listView;
        }

        public ListView getListView_Clip() {
            return listView_Clip;
        }

        public void setIsTreeViewOpening(bool b) {
            isTreeViewOpening = b;
        }

        public void setVisibility2(Visibility v) {
            Visibility = v;
        }

        public Visibility getVisibility2() {
            return Visibility;
        }

        public void setGrdCon_Visibility(Visibility v) {
        }

        public void setGrdClip_Visibility(Visibility v) {
        }

        public void showConClip_Con_Click(object sender, RoutedEventArgs e) {
        }

        public bool getIsFocused() {
            return IsFocused;
        }

        public void Focus2() {
            Focus();
        }

        /// <summary>
        /// IsVisible is false whenever an ancestor is hidden, so this can differ from the
        /// grdCon.Visibility checks used elsewhere in this class.
        /// </summary>
        public bool getGrdCon_Visibility() {
            return grdCon.IsVisible;
        }

        /// <summary>
        /// GetDataFromListBox clears this flag at its start and returns null as soon as it finds
        /// the flag set.
        /// </summary>
        public void setIsDoubleClicked(bool v) {
            isDoubleClicked = v;
        }

        public bool DragSubProcess_call(RoutedEventArgs e, ListView parent, ref Point lclPoint) {
            return DragSubProcess(e, parent, ref lclPoint);
        }

        /// <summary>
        /// Starts a thumbnail drag from a point relative to the list. Points left of 60 times
        /// PageNaviWindow_Scale.ScaleX never drag, so with ScaleX 1.5 the left 90 units are
        /// excluded. The hit test uses PowerInkWindow.Instance.dragSource, not this control's
        /// dragSource. Returns true only when a drop was accepted.
        /// </summary>
        public bool DragSubProcess(RoutedEventArgs e, ListView parent, ref Point lclPoint) {
            bool r = false;

            if (lclPoint.X < 60 * PageNaviWindow_Scale.ScaleX) {
                return r;
            }

            // start dragndrop thumbs if mouse point is inside the thumb.
            object data = GetDataFromListBox(PowerInkWindow.Instance.dragSource, lclPoint);
            if (data != null) {
                DragDropEffects de = DragDrop.DoDragDrop(parent, data, DragDropEffects.Move);

                if (de != DragDropEffects.None) {
                    e.Handled = true;
                    r = true;
                }
            }

            return r;
        }

        /// <summary>
        /// These wrappers expose mouse and stylus capture on this control to callers that hold the
        /// interface.
        /// </summary>
        public void CaptureMouse_call() {
            CaptureMouse();
        }

        public void CaptureStylus_call() {
            CaptureStylus();
        }

        public void ReleaseMouseCapture_call() {
            ReleaseMouseCapture();
        }

        public void ReleaseStylusCapture_call() {
            ReleaseStylusCapture();
        }

        /// <summary>
        /// Setting either SelectedIndex works with the Tag indices stored on each list's buttons.
        /// </summary>
        public void setListView_SelectedIndex(int v) {
            listView.SelectedIndex = v;
        }

        public void setListView_Clip_SelectedIndex(int v) {
            listView_Clip.SelectedIndex = v;
        }

        public object getListView_SelectedItem() {
            return listView.SelectedItem;
        }

        public object getListView_Clip_SelectedItem() {
            return listView_Clip.SelectedItem;
        }

        #endregion //IPageNaviPopup Members
        #region tools1
        /// <summary>
        /// Switches the active action panel. An id of -1 disables the page-list buttons. While
        /// grdPageInfo is shown, id 1 is refused if the page list is disabled, and any other id
        /// re-enables it.
        /// </summary>
        public void doA03Action(int act_id, bool orHide = false)
        {
            if (act_id == -1)
            {
                this.rdoPageList.IsEnabled = false;
                this.rdoPageList2.IsEnabled = false;
            }
            else
            {

                if (this.grdPageInfo.Visibility != Visibility.Collapsed)
                {
                    if (act_id == 1)
                    {
                        if (this.rdoPageList.IsEnabled == true)
                        {
                            this.rdoPageList.IsEnabled = true;
                            this.rdoPageList2.IsEnabled = true;
                        }
                        else
                        {
                            return;
                        }
                    }
                    else
                    {
                        this.rdoPageList.IsEnabled = true;
                        this.rdoPageList2.IsEnabled = true;
                    }

                }


            }

            // A new positive id starts storyboard "sbMain" followed by the id written twice, so 2
            // plays "sbMain22". These keys differ from the single-digit ones the radio handlers
            // use. An id of 0 or -1 only updates oldActId.
            if (oldActId != act_id)
            {
                if (0 < act_id)
                {
                    string abbr = "sbMain";
                    string actIdStr = "" + act_id + act_id;

                    Storyboard tmp = FindResource(abbr + actIdStr) as Storyboard;
                    tmp.Begin(this);

                    if (act_id == 1)
                    {
                        // PageNavi에서 전체 리스트 로딩시 수행할 초기화 작업
                        eventAdd1();
                    }
                }

                oldActId = act_id;
            }
            else
            {
                // Asking again for the active id with orHide hides the control and resets oldActId
                // to -1, so the next positive id plays its storyboard again.
                if (orHide)
                {
                    Visibility = Visibility.Hidden;
                    oldActId = -1;
                }
                else
                {
                    oldActId = act_id;
                }
            }
        }

        /// <summary>
        /// Plain setters and getters expose private fields and scrollview to interface callers
        /// without extra checks.
        /// </summary>
        public void setOffsetY(double y)
        {
            offsetPtY = y;
        }

        public void setPageDocuFileSubFolder(string s)
        {
            PageDocuFileSubFolder = s;
        }

        public ScrollViewer getScrollview()
        {
            return scrollview;
        }

        public string getDeletedNeededFileName()
        {
            return deletedNeededFileName;
        }

        public void setDeletedNeededFileName(string s)
        {
            deletedNeededFileName = s;
        }

        #endregion

        #region Utils
        /// <summary>
        /// The eventAdded flag makes the page-list subscription happen once. Without it, each panel
        /// switch would attach another copy, and rdoPageList_Checked would run several times per
        /// check.
        /// </summary>
        protected void eventAdd1()
        {
            if (!eventAdded)
            {
                eventAdded = true;
                rdoPageList.Checked += new RoutedEventHandler(rdoPageList_Checked);
                rdoPageList2.Checked += new RoutedEventHandler(rdoPageList_Checked);
            }
        }

        #endregion //Utils

        #region util0731

        /// <summary>
        /// Lazily computes the ratio of the primary screen's pixel width, from Windows Forms, to
        /// WPF's device-independent width, and caches it in the nullable m_ratioX. At 1920 pixels
        /// and 150% scaling, WPF reports 1280, so the ratio is 1.5. Later scaling changes are not
        /// picked up.
        /// </summary>
        private double ratioX
        {
            get
            {
                if (m_ratioX == null)
                {
                    m_ratioX = (double)System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width / (double)System.Windows.SystemParameters.PrimaryScreenWidth;
                }

                return (double)m_ratioX;
            }
        }
        #endregion

        /// <summary>
        /// For a selected page marked DotPenBG, the page counts as empty when it has no strokes and
        /// either no children or a single child tagged as background content. An empty page is
        /// deleted, and any other page just loses the mark. pageRefresh and tmp_PageCount are
        /// updated in every case.
        /// </summary>
        public void deleteDotPenBGPage()
        {

            if (this.m_selectedPageHolder != null)
                if (this.m_selectedPageHolder.DotPenBG)
                {

                    PowerInkCanvas mainCanvas = PowerInkWindow.Instance.canvas;
                    bool contentEmpty = false;
                    if (mainCanvas.Strokes.Count == 0)
                    {
                        if (mainCanvas.Children.Count == 0)
                        {
                            contentEmpty = true;
                        }
                        else if (mainCanvas.Children.Count == 1)
                        {
                            FrameworkElement fe = mainCanvas.Children[0] as FrameworkElement;
                            if (fe != null)
                            {
                                ItemDesc itemDesc = fe.Tag as ItemDesc;
                                if (itemDesc != null)
                                {
                                    if (itemDesc.ContentType == ItemDesc.CONTENT_TYPE._BACKGROUND)
                                    {
                                        contentEmpty = true;
                                    }
                                }
                            }
                        }
                    }
                    if (contentEmpty)
                    {

                        this.btnDeletePage_Click(null, null);
                    }
                    else
                    {
                        this.m_selectedPageHolder.DotPenBG = false;
                    }
                }

            this.pageRefresh = true;
            tmp_PageCount = this.PageCount;
        }

        /// <summary>
        /// 페이지 추가/수정/삭제 후 추가/수정된 페이지로 영역 이동하기 위해 호출.
        /// 슬라이드 추가/수정 시 페이지가 새로고침되지 않는 경우에만 동작
        /// </summary>
        public void gotoLateastTeacherPage()
        {
            // Picks the PageHolder with the largest TeacherUpdateTime; the strict comparison keeps
            // the first one on ties. scrollview.Content must be a WrapPanel whose children are all
            // PageHolders, because foreach casts each child. An empty panel leaves pageHolder null
            // and nothing happens, and a current slide with a tid of 0 or below also skips the
            // scan.
            PageHolder pageHolder = null;
            bool _isUpdated = false;

            WrapPanel controlPanel = scrollview.Content as WrapPanel;
            // 슬라이드 변경 시는 처리하지 않는다.
            if (PowerInkWindow.Instance.CurSli == null || 0 < PowerInkWindow.Instance.CurSli.tid)
            {
                foreach (PageHolder child in controlPanel.Children)
                {
                    if (pageHolder == null)
                    {
                        pageHolder = child;
                        _isUpdated = true;
                    }
                    else if (pageHolder.TeacherUpdateTime < child.TeacherUpdateTime)
                    {
                        pageHolder = child;
                        _isUpdated = true;
                    }
                }

                if (pageHolder != null)
                    if (_isUpdated)
                    {
                        GotoPage(pageHolder);
                    }
            }
        }
    }
}
