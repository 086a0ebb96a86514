/*
 * Shows two file browsers, one for contents and one for clip art, each made of a folder tree and a
 * list of file tiles. Selecting a tree node clears the matching ListView and fills it with one
 * button per supported file, taking the image from PowerInkWindow helpers chosen by file
 * extension. The fill loops call DoEvents, so a newer selection can run inside them; a stored
 * path, and for clips also a counter, tells an outdated loop to stop. Dragging starts from a mouse
 * press or touch on a list: the pressed tile is found by climbing the visual tree, selected by the
 * index kept in its Tag, then moved with DoDragDrop. Most other handlers forward to the
 * PowerInkWindow singleton, and a set of small getters and setters exposes the inner controls to
 * other code.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using MyCtrlLib;
using ValdeFen;
using System.Windows.Media.Effects;

namespace ValdeFen
{
    /// <summary>
    /// ContentsLibControl.xaml에 대한 상호 작용 논리
    /// 
    /// </summary>
   
    public partial class ContentsLibControl : UserControl, IContentsLibControl
    {
        /// <summary>
        /// Set at every contents selection to the length of PowerInkWindow.strContentsLibDirectory
        /// and used as the Substring start for tile tooltips. For example, a 6-character directory
        /// and the file path directory + "x.png" give "x.png" minus nothing but any separators
        /// after the prefix, with each Utils.SEPA character then turned into '/'.
        /// </summary>
        public static int posContentLibDirStringLen;
        /// <summary>
        /// When true, selecting a contents node that already has children leaves its IsExpanded
        /// alone instead of toggling it; set from outside through setIsTreeViewOpening. The clip
        /// tree reads PowerInkWindow's own flag instead.
        /// </summary>
        internal bool isTreeViewOpening = false;
        /// <summary>
        /// Set by the mouse drag path only; the touch path in listView_TouchDown stores its list on
        /// PowerInkWindow.Instance.dragSource, because that is where DragSubProcess reads it.
        /// </summary>
        public ListView dragSource = null;//드래그 시작한 리스트박스 보관 
        /// <summary>
        /// Cleared at the start of every GetDataFromListBox search; setIsDoubleClicked sets it from
        /// outside.
        /// </summary>
        public bool isDoubleClicked = false;//리스트아이템 더블클릭여부 저장
       

        #region ContentsLibControl 생성자
        public ContentsLibControl()
        {
            // Creates the named XAML elements (grdCon, grdClip, both trees and both lists,
            // renderTransformTrans, ContentLib_Scale) that every other method here uses, so none
            // of them may run before this.
            this.InitializeComponent();        

        }

        #endregion


    }
    #region contentLib 이벤트 함수

    public partial class ContentsLibControl : UserControl
    {
         /// <summary>
         /// Folder the contents list is being filled from; the fill loop stops once this no longer
         /// matches its own folder.
         /// </summary>
         private string now_path;
         /// <summary>
         /// Folder the clip list is being filled from; checked together with clipLoadCount on each
         /// loop pass.
         /// </summary>
         private string now_path_Clip;
         /// <summary>
         /// Raised once per clip selection that has a path, so a loop whose captured id differs
         /// knows a newer load has begun, even when both loads are for the same folder.
         /// </summary>
         private int clipLoadCount;

        #region Clip List Events
        /// <summary>
        /// Reads the tree's SelectedItem rather than sender, which lets
        /// TreeViewItem_Clip_IsVisibleChanged call it with null arguments. Only bmp, gif, jpeg/jpg
        /// and png files get tiles, each an 81x80 button showing a 70x70 picture, and every tile's
        /// handlers live on PowerInkWindow.
        /// </summary>
        public void TreeViewItem_Clip_Selected(Object sender, RoutedEventArgs e)
        {
            
                // The prefix length is BoardDataDirectory + Utils.SEPA + "@ClipArt" and is stored
                // on PowerInkWindow for the tooltip Substring below. This line is outside the try,
                // so an exception here reaches the caller instead of the MessageBox.
                PowerInkWindow.posContentLibDirStringLen_Clip = (RegiHelperSrc.Instance.BoardDataDirectory + Utils.SEPA + "@ClipArt").Length;
            try
            {
                TreeViewItem target = ContentLibTreeView_Clip.SelectedItem as TreeViewItem;
               
                // With nothing selected the current list is kept as it is.
                if (target == null) return;
                // The list is cleared before the Tag check, so a node without a path string leaves
                // an empty list.
                listView_Clip.Items.Clear();
                String filePath = target.Tag as string;
                
                if (filePath != null) {
                    // now_path_Clip is set before the slow file loop starts, so the loop can tell
                    // whether a newer selection has taken over.
                    now_path_Clip = filePath;  
                    // Captured per call; the loop compares it with the field to detect a load that
                    // started after this one.
                    int loadId = ++clipLoadCount;
                    // A node with no children yet is filled by PowerInkWindow.subDirectoryInspect,
                    // which receives the node by ref. A node that already has children is toggled
                    // open or closed, except while PowerInkWindow's clip opening flag is set or
                    // for the node named "Root".
                    if (target.Items.Count == 0)
                    {
                        PowerInkWindow.Instance.subDirectoryInspect(ref target, 1);
                    }
                    else if (!PowerInkWindow.Instance.isTreeViewOpening_Clip && target.Name != "Root")
                    {
                        target.IsExpanded = !target.IsExpanded;
                    }
                    
                    // Lists only the files directly in this folder. A missing or unreadable folder
                    // throws here and ends in the MessageBox below.
                    String[] listFile = Directory.GetFiles(filePath);
                    if (listFile.Length > 0)
                    {
                        // Looked up once per listing and shared by every tile; FindResource throws
                        // if the key is not found.
                        Style buttonStyle = this.FindResource("OverRideButtonStyle") as Style;
                        // The busy cursor stays while tiles are built; a break from the loop still
                        // reaches the reset after it.
                        Mouse.OverrideCursor = System.Windows.Input.Cursors.AppStarting;
                        foreach (String tempFilePath in listFile)
                        {
                            // DoEvents below lets another tree selection run inside this loop and
                            // change now_path_Clip, so this listing stops as soon as it no longer
                            // belongs to the selected folder. Without this check two folders'
                            // files would mix in one list.
                            if (filePath != now_path_Clip || loadId != clipLoadCount)
                                break;
                            
                            // The extension is the text after the last '.', so "a.b.PNG" gives
                            // "PNG", matched as "png" after ToLower. A name with no dot yields the
                            // whole path, which matches no case and gets no tile.
                            String[] extSplit = tempFilePath.Split('.');

                            ImageSource imgSrc = null;
                            // The third argument is true for clip art and false in the contents
                            // list.
                            switch (extSplit[extSplit.Length - 1].ToLower())
                            {
                                case "bmp":
                                    imgSrc = PowerInkWindow.Bitmap2ImageSource_Clip(tempFilePath,"bmp", true);
                                    break;
                                case "gif":
                                    imgSrc = PowerInkWindow.Bitmap2ImageSource_Clip(tempFilePath,"gif", true);
                                    break;
                                case "jpeg":
                                case "jpg":
                                    imgSrc = PowerInkWindow.Bitmap2ImageSource_Clip(tempFilePath,"jpg", true);
                                    break;
                                case "png":
                                    imgSrc = PowerInkWindow.Bitmap2ImageSource_Clip(tempFilePath,"png", true);
                                    break;
                            }

                            // Files without an image source get no tile, but the DoEvents and
                            // collection below still run for them.
                            if (imgSrc != null)
                            {
                                Button watButton = new Button();
                                watButton.Style = buttonStyle;

                                watButton.IsHitTestVisible = true;
                                DockPanel myStackPanelWrap = new DockPanel();

                                myStackPanelWrap.Width = 81;
                                myStackPanelWrap.Height = 80;
                                
                                Grid myGrid = new Grid();
                                myGrid.Width = 80;
                                myGrid.Height = 80;
                               

                                myStackPanelWrap.Tag = tempFilePath;
                                watButton.Width = 81;
                                watButton.Height = 80;
                                watButton.IsHitTestVisible = true;
                                // Clicks, key releases and stylus button presses on a tile are all
                                // handled by PowerInkWindow.
                                watButton.Click += PowerInkWindow.Instance.myStackPanelWrap_Click;
                                watButton.KeyUp += PowerInkWindow.Instance.myStackPanelWrap_KeyUp;
                                watButton.StylusButtonDown += PowerInkWindow.Instance.myStackPanelWrap_StylusButtonDown;
                                // Items.Add returns the new item's index, and since the list was
                                // cleared first the indexes run 0, 1, 2 in file order.
                                // GetDataFromListBox casts this Tag back to int to set
                                // SelectedIndex.
                                watButton.Tag = this.listView_Clip.Items.Add(watButton);
                                watButton.Content = myStackPanelWrap;

                                myStackPanelWrap.Children.Add(myGrid);
                                myGrid.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                                Image myImage2 = new Image();
                                myGrid.Children.Add(myImage2);
                                myImage2.Tag = tempFilePath;
                                myImage2.Cursor = System.Windows.Input.Cursors.Hand;
                                // The picture's mouse press goes to PowerInkWindow's handler here,
                                // while the contents list uses this control's own
                                // myButton_PreviewMouseLeftButtonDown.
                                myImage2.MouseLeftButtonDown += PowerInkWindow.Instance.myButton_PreviewMouseLeftButtonDown;
                                myImage2.TouchDown += PowerInkWindow.Instance.myButton_PreviewTouchDown;
                                myImage2.StylusLeave += PowerInkWindow.Instance.myImage_StylusLeave;
                                myImage2.Height = 70;
                                myImage2.Width = 70;
                                myImage2.Source = imgSrc;
                                // Shows the path below the clip art root with separators turned
                                // into '/'. Convert.ToChar on a string throws unless it is exactly
                                // one character long.
                                myImage2.ToolTip = tempFilePath.Substring(PowerInkWindow.posContentLibDirStringLen_Clip).Replace(Convert.ToChar(Utils.SEPA), '/'); ;

                                Panel.SetZIndex(myImage2, 1);
                            }
                            // Pumps pending window messages so the list redraws while it grows; a
                            // tree selection can run here re-entrantly, which is why each pass
                            // starts with the path and id check.
                            System.Windows.Forms.Application.DoEvents();
                            // Collects the generations up to the one this control currently lives
                            // in, once per file.
                            GC.Collect(GC.GetGeneration(this));
                            
                        }
                        Mouse.OverrideCursor = null;
                    }
                    
                   
                }

            }
            catch (Exception exp)
            {
                // Any failure is reported with its stack trace and not rethrown; tiles added
                // before the failure stay in the list.
                MessageBox.Show(exp.Message + "\n" + exp.StackTrace);

            }
        }

        public bool getIsFocused() 
        {
            return this.IsFocused;
        }

        public void Focus2() 
        {
            Focus();
        }

        public bool getGrdCon_Visibility() 
        {
            return this.grdCon.IsVisible;
        }

        public void setIsDoubleClicked(bool v)
        {
            isDoubleClicked = v;
        }

        /// <summary>
        /// Lets other code run the touch drag logic with its own list and point; the point is
        /// passed by ref straight through.
        /// </summary>
        public bool DragSubProcess_call(RoutedEventArgs e, ListView parent, ref Point lclPoint)
        {
            return DragSubProcess(e, parent, ref lclPoint);
        }

        private void listView_Clip_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Space)
            {
                Button item = listView_Clip.SelectedItem as Button;
                if (item != null)
                {
                    var contentTag = item.Content;
                }
            }
        }

        /// <summary>
        /// Exactly one of grdCon and grdClip is visible after either click handler.
        /// GetDataFromListBox and myButton_PreviewMouseLeftButtonDown test grdCon's visibility to
        /// decide which list and which viewer they act on.
        /// </summary>
        public void showConClip_Con_Click(object sender, RoutedEventArgs e)
        {
            grdCon.Visibility = System.Windows.Visibility.Visible;
            grdClip.Visibility = System.Windows.Visibility.Hidden;

        }

        public void showConClip_Clip_Click(object sender, RoutedEventArgs e)
        {
            grdCon.Visibility = System.Windows.Visibility.Hidden;
            grdClip.Visibility = System.Windows.Visibility.Visible;

        }

        #region showConClip_Clip
        /// <summary>
        /// Passes null arguments, which the click handler never reads.
        /// </summary>
        private void showConClip_Clip_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            showConClip_Clip_Click(null, null);
        }
        #endregion
        #region showConClip_Con
        private void showConClip_Con_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            showConClip_Con_Click(null, null);
        }
        #endregion

        private void btnAll_Click(object sender, RoutedEventArgs e)
        {

        }



        #endregion
        #region Contents List Events

        /// <summary>
        /// Works like the clip version with a wider set of types: pictures get thumbnails, while
        /// office, media and document files get a type icon. Each tile is a 200x50 button with a
        /// 35x35 icon and the file name beside it. A folder already shown is not loaded again.
        /// </summary>
        public void TreeViewItem_Selected(Object sender, RoutedEventArgs e)
        {
           
                // Outside the try, like the clip prefix, so a failure here is not caught by this
                // method.
                posContentLibDirStringLen = PowerInkWindow.strContentsLibDirectory.Length;
           
            try
            {
                TreeViewItem target = ContentLibTreeView.SelectedItem as TreeViewItem;
                if (target == null) return;
                String filePath = target.Tag as string;
                // Reselecting the folder already shown returns without clearing. When both the
                // node's Tag and the list's Tag are null they compare equal, so the method also
                // returns here.
                if (filePath == listView.Tag as String) return;

                // Set before the loop so a re-entrant selection of another folder makes this loop
                // stop. There is no counter, and reselecting the same folder never starts a second
                // loop because of the check above.
                now_path = filePath;
                listView.Items.Clear();
                // Records which folder the list shows, for the early return above on the next
                // selection.
                listView.Tag = filePath;
                if (target.Items.Count == 0)
                {
                    PowerInkWindow.Instance.subDirectoryInspect(ref target, 1);
                }
                else if (!isTreeViewOpening && target.Name != "Root")
                {
                    target.IsExpanded = !target.IsExpanded;
                }

                String[] listFile = Directory.GetFiles(filePath);
                String onlyFileName = "";
                if (listFile.Length > 0)
                {
                    Style buttonStyle = this.FindResource("OverRideButtonStyle") as Style;
                    Mouse.OverrideCursor = System.Windows.Input.Cursors.AppStarting;
                    foreach (String tempFilePath in listFile)
                    {
                        if (filePath != now_path)
                            break;
                        String[] extSplit = tempFilePath.Split('.');
                        ImageSource imgSrc = null;
                        // Several extensions share one icon key, for example "pptx", "pps", "ppsx"
                        // and "pptm" all ask for "ppt", and "jpeg" uses "jpg". Extensions with no
                        // case leave imgSrc null and get no tile.
                        switch (extSplit[extSplit.Length - 1].ToLower())
                        {
                            case "bmp":
                                imgSrc = PowerInkWindow.Bitmap2ImageSource_Clip(tempFilePath,"bmp",false);
                                break;
                            case "gif":
                                imgSrc = PowerInkWindow.Bitmap2ImageSource_Clip(tempFilePath,"gif", false);
                                break;
                            case "jpeg":
                            case "jpg":
                                imgSrc = PowerInkWindow.Bitmap2ImageSource_Clip(tempFilePath,"jpg", false);
                                break;
                            case "png":
                                imgSrc = PowerInkWindow.Bitmap2ImageSource_Clip(tempFilePath,"png", false);
                                break;
                            case "ppt":
                            case "pptx":
                            case "pps":
                            case "ppsx":
                            case "pptm":
                                imgSrc = PowerInkWindow.Bitmap2ImageSource("ppt","");
                                break;
                            case "xps":
                                imgSrc = PowerInkWindow.Bitmap2ImageSource("xps","");
                                break;
                            case "avi":
                                imgSrc = PowerInkWindow.Bitmap2ImageSource("avi","");
                                break;
                            case "mov":
                                imgSrc = PowerInkWindow.Bitmap2ImageSource("mov","");
                                break;
                            case "mpeg":
                            case "mpg":
                                imgSrc = PowerInkWindow.Bitmap2ImageSource("mpg","");
                                break;
                            case "wmv":
                                imgSrc = PowerInkWindow.Bitmap2ImageSource("wmv","");
                                break;
                            case "mp4":
                                imgSrc = PowerInkWindow.Bitmap2ImageSource("mp4","");
                                break;
                            case "asf":
                                imgSrc = PowerInkWindow.Bitmap2ImageSource("asf","");
                                break;	
                            case "mp3":
                                imgSrc = PowerInkWindow.Bitmap2ImageSource("mp3","");
                                break;
                            case "wma":							
                                imgSrc = PowerInkWindow.Bitmap2ImageSource("wma","");
                                break;	
                            case "wav":
                                imgSrc = PowerInkWindow.Bitmap2ImageSource("wav","");
                                break;
                            case "doc":
                            case "docx":
                            case "docm":
                                imgSrc = PowerInkWindow.Bitmap2ImageSource("doc","");
                                break;
                            case "xls":
                            case "xlsx":
                            case "xlsm":
                                imgSrc = PowerInkWindow.Bitmap2ImageSource("xls","");
                                break;
                            case "pdf":
                                imgSrc = PowerInkWindow.Bitmap2ImageSource("pdf","");
                                break;
                            case "hwp":
                                imgSrc = PowerInkWindow.Bitmap2ImageSource("hwp","");
                                break;
                        }

                        if (imgSrc != null)
                        {
                           
                            // The DockPanel holds a 50x50 grid for the icon and a 150x50 grid for
                            // the name.
                            Button watButton = new Button();
                            DockPanel myStackPanelWrap = new DockPanel();
                            Grid imageWrapGrid = new Grid();
                            Grid infoWrapGrid = new Grid();

                            imageWrapGrid.Width = 50;
                            imageWrapGrid.Height = 50;
                            infoWrapGrid.Width = 150;
                            infoWrapGrid.Height = 50;
                      
                            watButton.Style =buttonStyle;
                            watButton.IsHitTestVisible = true;
                            myStackPanelWrap.Width = 200;
                            myStackPanelWrap.Height = 50;

                            myStackPanelWrap.Tag = tempFilePath;
                            watButton.Width = 200;
                            watButton.Height = 50;
                            watButton.IsHitTestVisible = true;
                            watButton.MouseDoubleClick += PowerInkWindow.Instance.myStackPanelWrap_MouseDoubleClick;
                            watButton.Click += PowerInkWindow.Instance.myStackPanelWrap_Click;
                            watButton.KeyUp += PowerInkWindow.Instance.myStackPanelWrap_KeyUp;
                            watButton.StylusButtonDown += PowerInkWindow.Instance.myStackPanelWrap_StylusButtonDown;
                            // The returned index is the one GetDataFromListBox later writes into
                            // listView.SelectedIndex.
                            watButton.Tag = listView.Items.Add(watButton);

                            watButton.Content = myStackPanelWrap;
                            myStackPanelWrap.Children.Add(imageWrapGrid);
                            myStackPanelWrap.Children.Add(infoWrapGrid);
                            imageWrapGrid.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                          
                           Label myLabel = new Label();
                             myLabel.Background = null;
                             myLabel.BorderBrush = null;
                             myLabel.OpacityMask = null;
                             // With hit testing off, presses on the name fall through to the
                             // button underneath.
                             myLabel.IsHitTestVisible = false;
                            
                          infoWrapGrid.Children.Add(myLabel);
                            myLabel.Width = 148;
                            myLabel.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                            myLabel.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                            
                            // AccessText treats an underscore in the text as an access-key marker
                            // rather than a character to show, so file names are shown with that
                            // rule applied.
                            AccessText myAccessText = new AccessText();
                            myAccessText.Width = 148;
                            myAccessText.VerticalAlignment = System.Windows.VerticalAlignment.Center;                          
                            myLabel.Content = myAccessText;
                            myAccessText.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;

                            // Lines of 20 units let two lines of a wrapped name fit in the
                            // 50-unit-high area.
                            myAccessText.LineHeight = 20;

                            onlyFileName = PowerInkWindow.getOnlyFileName(tempFilePath);
                            myAccessText.Text = onlyFileName;                           
                            myAccessText.TextAlignment = TextAlignment.Left;
                            myAccessText.TextWrapping = TextWrapping.WrapWithOverflow;
                            Image myImage2 = new Image();
                            imageWrapGrid.Children.Add(myImage2);
                            myImage2.Tag = tempFilePath;
                            myImage2.Cursor = System.Windows.Input.Cursors.Hand;
                            // This control's own handler, which opens the file through
                            // PowerInkWindow.fileViewer while the contents grid is visible.
                            myImage2.MouseLeftButtonDown += myButton_PreviewMouseLeftButtonDown;
                            myImage2.TouchDown += PowerInkWindow.Instance.myButton_PreviewTouchDown;
                            myImage2.StylusLeave += PowerInkWindow.Instance.myImage_StylusLeave;
                            myImage2.Height = 35;
                            myImage2.Width = 35;
                            myImage2.Source = imgSrc;
                            // Same relative-path tooltip as the clip list, using the contents
                            // library prefix length.
                            myImage2.ToolTip = tempFilePath.Substring(posContentLibDirStringLen).Replace(Convert.ToChar(Utils.SEPA), '/'); 

                            // Drawn above its sibling elements.
                            Panel.SetZIndex(myImage2, 10);
                        }
                        System.Windows.Forms.Application.DoEvents();
                        // A full collection after every file, unlike the generation-limited one in
                        // the clip loop.
                        GC.Collect();
                    }
                    Mouse.OverrideCursor = null;
                }

            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message + "\n" + exp.StackTrace);

            }
        }

        private void myStackPanelWrap_DragEnter(Object sender, DragEventArgs e)
        {
            
        }

        private void contentlibThumb_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
           
        }
        private void contentlibThumb_DragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
        {
            // Each drag delta is added to the translation, so two moves of 5 units to the right
            // shift the control 10 units in total.
            renderTransformTrans.X += e.HorizontalChange;
            renderTransformTrans.Y += e.VerticalChange;
        }

        private void contentlibThumb_DragStarted(object sender, System.Windows.Controls.Primitives.DragStartedEventArgs e)
        {
           
        }

        private void TreeView_Loaded(object sender, RoutedEventArgs e)
        {
            // Every forwarding handler here does nothing while PowerInkWindow.Instance is null.
            if (PowerInkWindow.Instance != null)
                PowerInkWindow.Instance.TreeView_Loaded(sender, e);
        }

        private void TreeViewItem_Expanded(Object sender, RoutedEventArgs e)
        {
            if (PowerInkWindow.Instance != null)
                PowerInkWindow.Instance.TreeViewItem_Expanded(sender, e);
        }


        #region listView_MouseRightButtonDown
        private void listView_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (PowerInkWindow.Instance != null)
                PowerInkWindow.Instance.listView_MouseRightButtonDown(sender, e);
        }
        #endregion

       #region listView_PreviewMouseLeftButtonDown
        public void ListBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Mouse events that WPF promoted from a stylus or touch carry a StylusDevice; they are
            // skipped here and left to the touch path.
            if (e.StylusDevice != null)
                return;

            ListView parent = (ListView)sender;
            dragSource = parent as ListView;
            object data = GetDataFromListBox(dragSource, e.GetPosition(parent));

            
             if (data != null)
            {
               
                 
                 // Starts a drag as soon as the press lands on a tile. DoDragDrop does not return
                 // until the drop ends. The event is marked handled only when the drop was
                 // accepted, so a refused or cancelled drag lets the press continue to the
                 // ListView.
                 DragDropEffects finalDropEffect = DragDrop.DoDragDrop(parent, data, DragDropEffects.Move);
               
                 if (finalDropEffect != DragDropEffects.None)
                {

                    e.Handled = true;

                }
            }
        }

        /// <summary>
        /// Finds the list item under a point and makes it the selected item of the list that is
        /// currently showing. Returns that item, or null when the point is over empty list space or
        /// nothing at all.
        /// </summary>
        public object GetDataFromListBox(ListBox source, Point point)
        {
           
            // InputHitTest takes the point in the list's own coordinates and returns the topmost
            // element there.
            UIElement element = source.InputHitTest(point) as UIElement;


            if (element != null)
            {
                object data = DependencyProperty.UnsetValue;

               
               this.isDoubleClicked = false;
                while (data == DependencyProperty.UnsetValue)
                {
                    // When we get the UIElement, we ask if there exists an Item in the ListView (with that ListView as the parent)
                    data = source.ItemContainerGenerator.ItemFromContainer(element);

                    // If we got the UnsetValue, the item doesn't exist in the parent, so we iterate up the tree until we find the
                    //  element that exists in the ListView.
                    if (data == DependencyProperty.UnsetValue)
                    {
                        // Tiles are added to the list directly, so the climb ends at the Button
                        // itself, which ItemFromContainer recognises as an item.
                        element = VisualTreeHelper.GetParent(element) as UIElement;
                    }

                    // Reaching the list itself means the press was not on any tile, so no item and
                    // no drag.
                    if (element == source || this.isDoubleClicked)
                    {
                        return null;
                    }
                }

                if (data != DependencyProperty.UnsetValue)
                {
                    FrameworkElement fe = (FrameworkElement)data;
                    
                    
                    if(fe!=null)
                      {
                        if(this.grdCon.Visibility==Visibility.Visible)
                        {
                            // The Tag holds the index from Items.Add, so the tile added third sets
                            // SelectedIndex to 2. The visible grid, not the source list, decides
                            // which ListView gets the index.
                            this.listView.SelectedIndex = (int)fe.Tag;
                        }
                        else
                        {
                            this.listView_Clip.SelectedIndex = (int)fe.Tag;
                        }
                      }
                    
                    return data;
                }
            }

            return null;
        }
        #endregion

        #region ImageButton_Click
        private void ImageButton_Click(object sender, RoutedEventArgs e)
        {
            if (PowerInkWindow.Instance != null)
                PowerInkWindow.Instance.ImageButton_Click(sender, e);
        }
        #endregion

        #region ImageButton_Initialized
        private void ImageButton_Initialized(object sender, EventArgs e)
        {
            if (PowerInkWindow.Instance != null)
                PowerInkWindow.Instance.ImageButton_Initialized(sender, e);
        }
        #endregion 
        #endregion

        #region ContentsLibControl TreeView Clip Events

        #region TreeView_Clip_Loaded
        private void TreeView_Clip_Loaded(object sender, RoutedEventArgs e)
        {
            if (PowerInkWindow.Instance != null)
                PowerInkWindow.Instance.TreeView_Clip_Loaded(sender, e);
        }
        #endregion

        #region TreeViewItem_Clip_Expanded
        private void TreeViewItem_Clip_Expanded(Object sender, RoutedEventArgs e)
        {
            if (PowerInkWindow.Instance != null)
                PowerInkWindow.Instance.TreeViewItem_Clip_Expanded(sender, e);
        }
        #endregion

        #region ImageButton_Clip_Click
        private void ImageButton_Clip_Click(object sender, RoutedEventArgs e)
        {
            if (PowerInkWindow.Instance != null)
                PowerInkWindow.Instance.ImageButton_Clip_Click(sender, e);
        }
        #endregion

        #region ImageButton_Clip_Initialized
        private void ImageButton_Clip_Initialized(object sender, EventArgs e)
        {
            if (PowerInkWindow.Instance != null)
                PowerInkWindow.Instance.ImageButton_Clip_Initialized(sender, e);
        }
        #endregion 
        #endregion

        #region ContenetLibd control - open window buttons
        #region btnView_Click
        private void btnView_Click(object sender, RoutedEventArgs e)
        {
            if (PowerInkWindow.Instance != null)
                PowerInkWindow.Instance.btnView_Click(sender, e);
        }
        #endregion

        #region btnEnd_Click
        private void btnEnd_Click(object sender, RoutedEventArgs e)
        {
            if (PowerInkWindow.Instance != null)
                PowerInkWindow.Instance.btnEnd_Click(sender, e);
        }
        #endregion

        #region btnLarge_Click
        private void btnLarge_Click(object sender, RoutedEventArgs e)
        {
            if (PowerInkWindow.Instance != null)
                PowerInkWindow.Instance.btnLarge_Click(sender, e);
        }
        #endregion
        #endregion

        #region 이벤트 처리
        
        /// <summary>
        /// The pressed picture's Tag holds the full file path set when its tile was built. A
        /// missing source or Tag throws, which ends in the MessageBox.
        /// </summary>
        public  void myButton_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
              
            try
            {
            
                var image = e.Source as FrameworkElement;
                string url = image.Tag.ToString();
                if ((this.grdCon.Visibility)==Visibility.Visible)
               {
                        PowerInkWindow.Instance.fileViewer(sender, url);
               }
                        else
               {
                        // With the contents grid hidden the clip viewer opens the file instead.
                        PowerInkWindow.Instance.fileViewer_Clip(sender, url);
               
              }
            }
            catch(Exception e1)
            {

                MessageBox.Show(e1.Message + "\n" + e1.StackTrace);

            
            }

        }

        #region listView_TouchDown
        private void listView_TouchDown(object sender, TouchEventArgs e)
        {
            if (e.TouchDevice == null)
                return;
            ListView parent = (ListView)sender;
            // Stored on PowerInkWindow because DragSubProcess reads the drag source from there,
            // not from this control.
            PowerInkWindow.Instance.dragSource = parent as ListView;

            TouchPoint pnt = e.GetTouchPoint(parent);

            // The touch position is relative to the list, the same frame that GetDataFromListBox
            // hit-tests in.
            Point lclPoint = new Point(pnt.Position.X, pnt.Position.Y);

            DragSubProcess(e, parent, ref lclPoint);
        }
        #endregion

        #region DragSubProcess
        /// <summary>
        /// Returns true only when a drag was started and its drop was accepted, and then also marks
        /// the event handled. Points in the list's left strip never start a drag.
        /// </summary>
        public Boolean DragSubProcess(RoutedEventArgs e, ListView parent, ref Point lclPoint)
        {
            Boolean ret = false;
            // The strip width grows with the layout scale: with ScaleX 1.5, any point less than 90
            // units from the left edge returns false.
            if (lclPoint.X < 60 * ContentLib_Scale.ScaleX)
            {
                return ret;
            }
            object data = GetDataFromListBox(PowerInkWindow.Instance.dragSource, lclPoint);
            if (data != null)
            {
                DragDropEffects finalDropEffect = DragDrop.DoDragDrop(parent, data, DragDropEffects.Move);
                if (finalDropEffect != DragDropEffects.None)
                {
                    e.Handled = true;
                    ret = true;
                }
            }
            return ret;
        }
        #endregion

        #region TreeViewItem_Clip_IsVisibleChanged
        private void TreeViewItem_Clip_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Reuses the selection handler with null arguments, because it reads the tree's
            // SelectedItem. The clip list is rebuilt every time it becomes visible, since its
            // handler has no same-folder check.
            if ((Boolean)e.NewValue)
            {
                TreeViewItem_Clip_Selected(null, null);
            }
        }
        #endregion

        #region TreeViewItem_IsVisibleChanged
        private void TreeViewItem_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The contents handler returns early when the selected folder is already listed, so
            // showing it again reloads nothing.
            if ((Boolean)e.NewValue)
            {
                TreeViewItem_Selected(null, null);
            }
        }
        #endregion

        #region Not Used
        private void TreeViewItem_Expanded_1(object sender, RoutedEventArgs e)
        {

        }
        #endregion
        #endregion

        #region ContentsLibControl Caller 옮김
        /// <summary>
        /// The members below only pass through to one named element's property or one base method,
        /// with no checks of their own.
        /// </summary>
        public System.Windows.Data.BindingExpressionBase SetBinding2(DependencyProperty dp, BindingBase binding)
        {
            return SetBinding(dp, binding);
        }

        public TreeView getContentLibTreeView()
        {
            return ContentLibTreeView;
        }

        public TreeView getContentLibTreeView_Clip()
        {
            return ContentLibTreeView_Clip;
        }

        public ListView getListView()
        {
            return listView;
        }

        public ListView getListView_Clip()
        {
            return listView_Clip;
        }

        public void setIsTreeViewOpening(bool b)
        {
            // Read only by TreeViewItem_Selected; the clip tree ignores it.
            isTreeViewOpening = b;
        }
        public void setVisibility2(Visibility v)
        {
            Visibility = v;
        }

        public Visibility getVisibility2()
        {
            return Visibility;
        }

        public void setGrdCon_Visibility(Visibility v)
        {
            grdCon.Visibility = v;
        }

        public void setGrdClip_Visibility(Visibility v)
        {
            grdClip.Visibility = v;
        }



        public void CaptureMouse_call()
        {
            // Pair each capture with the matching release call below, or input stays routed to
            // this control.
            this.CaptureMouse();
        }

        public void CaptureStylus_call()
        {
            this.CaptureStylus();
        }

        public void ReleaseMouseCapture_call()
        {
            this.ReleaseMouseCapture();
        }

        public void ReleaseStylusCapture_call()
        {
            this.ReleaseStylusCapture();
        }

        public Object getListView_SelectedItem()
        {
            return listView.SelectedItem;
        }

        public Object getListView_Clip_SelectedItem()
        {
            return listView_Clip.SelectedItem;
        }

        public void setListView_SelectedIndex(int v)
        {
            listView.SelectedIndex=v;
        }

        public void setListView_Clip_SelectedIndex(int v)
        {
            listView_Clip.SelectedIndex=v;
        }

        public bool getIsVisible2()
        {
            return this.IsVisible;
        }
        #endregion

        public int getX(bool v)
        {
            return 1;
        }


        public void doA03Action(int act_id, bool orHide = false)
        {
        }

        public void setOffsetY(double y)
        {
        }

    }
    #endregion  
}
