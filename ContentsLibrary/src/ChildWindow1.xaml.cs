/*
 * Shows a child window that browses folders under the user's Documents\ContentsLibrary folder and
 * lists the media files of the selected folder. The tree is filled on demand: fileTree_Populate
 * adds the single root node, and PopulateNode adds the subfolders of each node that is expanded.
 * Clicking a node runs PopulateFileSelector, which keeps only image, video and audio extensions
 * and builds one FileItem per file through AddToSelector. Item gestures go to the MainPage root
 * visual: a press hands dragging to its handlers, and a double-click opens the file there. The
 * buttons create or delete folders, copy dropped files into the selected folder, open a web page
 * and close the application.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Liquid;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel;
using System.Windows.Threading;
using System.Threading;

namespace ContentsLibrary
{
    public partial class ChildWindow1 : ChildWindow
    { 
        /// <summary>
        /// One-shot timer made by TimerSetting; its first Tick rebuilds the tree root and stops it.
        /// </summary>
        public DispatcherTimer timer;
        public Point beforePosition;
        /// <summary>
        /// Folder name passed from AddDirectory to AddNodes; it must be set before AddNodes runs.
        /// </summary>
        private string strAddDirectory = null;
        /// <summary>
        /// Set by FirstOneRun so the window height is sized only once.
        /// </summary>
        private bool bFirstOneRun = false;

        public ChildWindow1()
        {
              InitializeComponent(); 

              // Without elevated permissions the tree stays hidden and BuildRoot is never called,
              // so no folders are read from disk.
              if (Application.Current.HasElevatedPermissions)
              {
                  this.oob.Visibility = Visibility.Visible;
                  this.fileTree.Visibility = Visibility.Visible;
                  this.fileTree.BuildRoot();
              }

              // Closing this child window also closes the application's main window.
              this.Closing += delegate(object sender, CancelEventArgs e) { Application.Current.MainWindow.Close();
                                                                     };
        }
        
        public void PopulateFileSelector()
        {
            // Precondition: a tree node must be selected. Its ID is a folder path that ends in a
            // backslash.
            PopulateFileSelector(this.fileTree.Selected.ID);
        }

        private void PopulateFileSelector(string path)
        {
            try
            {
                IEnumerable<string> dirs = Directory.EnumerateDirectories(path);
                IEnumerable<string> files = Directory.EnumerateFiles(path);
                // The list is cleared only after both enumerations are created, so an invalid path
                // goes to the catch below.
                this.items.Clear();

                foreach (String s in files)
                {
                    FileInfo fi;
                    string fileExtension = string.Empty;

                    fi = new FileInfo(s); fileExtension = fi.Extension.ToLower();

                    // The extension is lowercased first, so "photo.JPG" matches ".jpg". Other
                    // files are not listed.
                    if (fileExtension == ".gif" || fileExtension == ".png"
                     || fileExtension == ".jpg" || fileExtension == ".bmp"
                     || fileExtension == ".wmv" || fileExtension == ".mp4"
                     || fileExtension == ".wma" || fileExtension == ".mp3") 
                    { AddToSelector(s, fi.Length); }
                }
            }
            catch (System.Exception ) 
            {   
                // Any failure leaves the list empty rather than partly filled.
                this.items.Clear(); 
            }
        }

        private void AddToSelector(string fileName, long size)
        {
            FileItem item = new FileItem();
            String path = GetTitle(fileName);
            // The full path is kept in LiquidTag, and items_DoubleClick later reads it back from
            // the selected item.
            item.LiquidTag = fileName;

            // A trailing backslash marks a folder, which gets the folder icon and no size text.
            if (fileName.EndsWith("\\"))
                item.Icon = "images/large/folder.png";
            else
            {
                item.Icon = "images/large/" + GetIcon(fileName);
                // Size in kilobytes rounded to two places: 1536 bytes gives 1.5 and is shown as
                // "1.5KB", and 2048 bytes gives "2KB".
                item.OtherText = (Math.Round(((double)size / 1024), 2)).ToString() + "KB";
            }

            UpdateTitle(item, path);

            items.Add(item);
        }

        private void UpdateTitle(FileItem item, String title)
        {
                // A detached TextBlock with the item's font measures the title. The loop relies on
                // ActualWidth following each change to Text.
                TextBlock test = new TextBlock();
                test.FontFamily = item.FontFamily;
                test.FontSize = item.FontSize;
                test.Text = title;

                // Titles wider than 105 pixels are rebuilt one character at a time. The character
                // that crosses the limit is kept, then ".." is appended.
                if (test.ActualWidth > 105)
                {
                    test.Text = string.Empty;
                    foreach (char c in title)
                    {
                        test.Text += c;
                        if (test.ActualWidth > 105)
                        {
                            test.Text += "..";
                            break;
                        }
                    }
                } 
            
            // The tooltip always shows the untruncated title.
            ToolTipService.SetToolTip(item, title);
            item.Text = test.Text;

            // Each FileItem is new, so the press handler is attached once per item.
            item.MouseLeftButtonDown += new MouseButtonEventHandler(item_MouseLeftButtonDown); 
        }

        private void item_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        { 
            FileItem thisitem = sender as FileItem;
            MainPage MianWin = (MainPage)Application.Current.RootVisual;

            thisitem.ReleaseMouseCapture();
            thisitem.MouseMove -= new MouseEventHandler(MianWin.Item_MouseMove);
            thisitem.MouseLeftButtonUp -= new MouseButtonEventHandler(MianWin.Item_MouseLeftButtonUp);
        }

        public void item_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            FileItem thisitem = sender as FileItem;
            MainPage MianWin = (MainPage)Application.Current.RootVisual;

            // Capturing the mouse keeps move and release events coming to this item while it is
            // dragged outside its bounds.
            thisitem.CaptureMouse();

            MianWin.LayoutRoot.Cursor = Cursors.Arrow;
            MianWin.isMouseCaptured = true;
            MianWin.beforePosition = e.GetPosition(null);

            // Removing MainPage's handlers before adding them again stops repeated presses from
            // stacking duplicate subscriptions. Delegates with the same target and method compare
            // equal, so the removal matches.
            thisitem.MouseMove -= new MouseEventHandler(MianWin.Item_MouseMove);
            thisitem.MouseLeftButtonUp -= new MouseButtonEventHandler(MianWin.Item_MouseLeftButtonUp);

            thisitem.MouseMove += new MouseEventHandler(MianWin.Item_MouseMove);
            thisitem.MouseLeftButtonUp += new MouseButtonEventHandler(MianWin.Item_MouseLeftButtonUp);
         }

        private string GetTitle(string filename)
        {
            // Trailing backslashes are trimmed so folders yield their own name: "C:\a\b\" gives
            // "b", and "C:\a\x.png" gives "x.png".
            string strTemp = filename.TrimEnd(new char[] { '\\' });
            string[] comp = strTemp.Split(new char[] { '\\' });
            string filetitle = filename;

            // Split always returns at least one element, so the last segment is always taken.
            if (comp.Length > 0)
                filetitle = comp[comp.Length - 1];

            return filetitle;
        }
        private string GetIcon(string filename)
        {
            // The text after the last dot becomes the icon name: "clip.MP4" gives "mp4.png". A
            // name with no dot keeps the whole name and falls to "unknown.png".
            string[] comp = filename.Split(new char[] { '.' });
            string filetype = string.Empty;

            if (comp.Length > 0)
                filetype = comp[comp.Length - 1].ToLower();

            if (filetype != "bmp" && filetype != "gif" 
             && filetype != "jpg" && filetype != "png"
             && filetype != "wmv" && filetype != "mp4"
             && filetype != "wma" && filetype != "mp3")
                filetype = "unknown";

            return filetype + ".png";
        }
        /// <summary>
        /// Counts subfolders plus files. It is used as the expander flag for tree nodes and to
        /// decide whether deleting a folder needs confirmation.
        /// </summary>
        private int GetChildCount(DirectoryInfo directory)
        {
            int n = 0;
            try
            {
                IEnumerable<DirectoryInfo> dirs = directory.EnumerateDirectories();
                IEnumerable<FileInfo> files = directory.EnumerateFiles();

                foreach (DirectoryInfo d in dirs) { n++; }
                foreach (FileInfo f in files) { n++; }
            }
            catch (System.Exception) { n = 0; }

            return n;
        }
        
        private void OpenDocument(string documentPath)
        {
            FileInfo fi = new FileInfo(documentPath);
            string fileExtension = fi.Extension.Trim(new char[] { '.' }).ToLower();
            switch (fileExtension)
            {
                case "gif":
                case "jpg":
                case "png":
                case "wmv": break;
            }
        }

        private bool Delete(string filename)
        {
            bool result = true;
            try
            {
                System.IO.File.Delete(filename);
            }
            catch (System.Exception)
            {
                messageBox.ShowAsModal("There was an error deleting the file.", "Error");
                result = false;
            }
            PopulateFileSelector();
            return result;
        }

        private void fileTree_Populate(object sender, TreeEventArgs e)
        {
            Node n = (Node)sender;

            if (sender is Tree)
            {
                // When the tree itself asks for nodes, one root for Documents\ContentsLibrary\
                // titled "Contents" is added, expanded and selected. The delete button protects
                // this title.
                this.fileTree.Nodes.Add(new Node(System.Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments)+"\\ContentsLibrary\\",
                                                 "Contents", true, @"images/mydocs.png", @"images/mydocs.png",true));
                this.fileTree.Nodes[0].Expand();
                this.fileTree.SetSelected(this.fileTree.Nodes[0]);
                return;
            }

            PopulateNode(n, e);
        }

        private void PopulateNode(Node node, TreeEventArgs e)
        {
            try
            {
                IEnumerable<string> dirs = Directory.EnumerateDirectories(node.ID);
                IEnumerable<string> files = Directory.EnumerateFiles(node.ID);

                foreach (String s in dirs)
                {
                    DirectoryInfo d;
                    d = new DirectoryInfo(s);
                    // Only subfolders become nodes, and their IDs end in a backslash so names can
                    // be appended directly. The third argument is true only when the folder holds
                    // at least one entry.
                    node.Nodes.Add(new Node(s + "\\", d.Name, GetChildCount(d) > 0, @"images/folder.png",@"images/folder.png",true));
                }

                node.ExpandAll();
            }
            catch (System.Exception) { e.Cancel = true; }
        }

        private void fileTree_NodeClick(object sender, TreeEventArgs e)
        {
            // Both branches list the clicked node's folder.
            if (e.ID.EndsWith("\\")) PopulateFileSelector(e.ID);
            else { PopulateFileSelector(e.ID); }
        }

        private void items_DoubleClick(object sender, ItemViewerEventArgs e)
        {
            // LiquidTag holds the full file path stored by AddToSelector.
            string strFullPath = this.items.Selected.LiquidTag.ToString();
            FileInfo di = new FileInfo(strFullPath);
            MainPage MainWindow = (MainPage)Application.Current.RootVisual;
            MainWindow.NewFileEx(di);
        }

        private void items_Drop(object sender, DragEventArgs e)
        {
            FileInfo[] draggedFiles = Array.ConvertAll((string[])e.Data.GetData(DataFormats.FileDrop), s => new FileInfo(s));
            try
            {
                foreach (FileInfo f in draggedFiles)
                {
                    // The selected node's ID already ends in a backslash, so the file name is
                    // appended directly.
                    string theFile = this.fileTree.Selected.ID + f.Name;

                    Stream fromFileStream = f.OpenRead();
                    using (BinaryReader br = new BinaryReader(fromFileStream))
                    {
                        // Each file is read completely into memory, then written with File.Create,
                        // which replaces any file of the same name in the target folder.
                        byte[] data = new byte[br.BaseStream.Length];
                        br.Read(data, 0, (int)(br.BaseStream.Length));
                        FileStream fs = System.IO.File.Create(theFile);
                        using (BinaryWriter bw = new BinaryWriter(fs))
                        {
                            bw.Write(data);
                        }
                    }
                }
            }
            catch (System.Exception) { messageBox.ShowAsModal("One or more files could not be copied due to security restrictions.", "Error"); }
            PopulateFileSelector();
        }

        private void imgButton01_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            InputDialogBox window = new InputDialogBox();
            // The dialog is shown without blocking and asks for a directory name.
            window.Title = "디렉토리명을 입력하시오.";
            window.Show(); 
            window.Focus();
        }

        private void imgButton02_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (this.fileTree.Selected != null)
                {
                    // The root folder and the two fixed Korean-titled theme folders cannot be
                    // deleted.
                    if (this.fileTree.Selected.Title != "Contents" 
                      && this.fileTree.Selected.Title != "기본테마"
                      && this.fileTree.Selected.Title != "사용자테마")
                    {
                       MessageBoxResult result;

                       // Confirmation is asked only when the folder view lists at least one item
                       // or the folder holds any entry on disk.
                       if (this.items.Items.Count >= 1 || GetChildCount(new DirectoryInfo(this.fileTree.Selected.ID)) > 0)
                           result = MessageBox.Show("삭제하시겠습니까?", "경고", MessageBoxButton.OKCancel);
                       else
                           result = MessageBoxResult.OK;

                       if (result == MessageBoxResult.OK)
                       {
                           // The next sibling, or else the previous one, is remembered so that a
                           // neighbour can be selected after removal.
                           Node xn = this.fileTree.Selected.Next();

                           if (xn == null)
                               xn = this.fileTree.Selected.Previous();

                           this.fileTree.Selected.Delete();

                           Thread.Sleep(500);

                           try
                           {
                               // The folder is deleted from disk only if a subfolder with that
                               // exact name exists under the parent's path.
                               if (DirectoryCheck(this.fileTree.Selected.ParentNode.ID, this.fileTree.Selected.Title))
                               {
                                   DirectoryInfo di = new DirectoryInfo(this.fileTree.Selected.ID);

                                   // A recursive delete is used when the folder has content,
                                   // because a plain Directory.Delete throws on a folder that is
                                   // not empty.
                                   if (this.items.Items.Count >= 1 || GetChildCount(di) > 0)
                                       di.Delete(true);
                                   else
                                       di.Delete();
                               }
                           }
                           catch (IOException) {}

                           // With no sibling left, the file list is refreshed from the current
                           // selection instead.
                           if (xn != null)
                               this.fileTree.SetSelected(xn);
                           else
                               PopulateFileSelector();
                       }
                   }
               }
           }
           catch (Exception ex)
           {
               MessageBox.Show(ex.Message);
           }
        }

        private void imgButton03_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MainPage mainPage = (MainPage)Application.Current.RootVisual;
            WebPageURL URLMessageBox = new WebPageURL();

            // strContentsLibURL must be an absolute URI string, or the Uri constructor throws.
            URLMessageBox.SetURL(new Uri(mainPage.strContentsLibURL, UriKind.Absolute));
            URLMessageBox.Show();            
        }

        private void imgButton04_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
           Application.Current.MainWindow.Close();
        }

        public void imgButton05_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }
        private void imgButton06_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }
        private void imgButton07_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }
        private void imgButton08_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// 해당 디렉토리의 하위 디렉토리를 검색한다
        /// </summary>
        private bool DirectoryCheck(string strDirectoryPath, string strDirectoryName)
        {
            // Names are compared exactly and are case-sensitive.
            DirectoryInfo di = new DirectoryInfo(strDirectoryPath);
            IEnumerable<DirectoryInfo> dirs = di.EnumerateDirectories();

            try
            {
                foreach (System.IO.DirectoryInfo d in dirs)
                {
                    if (d.Name == strDirectoryName)
                        return true;
                }
            }
           catch (System.Exception e)
           {
               MessageBox.Show(e.Message);
           }
 
          return false; 
        }

        /// <summary>
        /// Tree를 재갱신한다
        /// </summary>
        public void ReflashDir(string strDeleteDirName)
        {
            // Creates the folder under the user-theme folder; CreateDirectory does nothing if it
            // already exists. The whole tree is then rebuilt from the root.
            DirectoryInfo di = Directory.CreateDirectory(System.Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "\\ContentsLibrary\\사용자테마\\" + strDeleteDirName + "\\");
            Thread.Sleep(500);
            this.fileTree.BuildRoot();
        }

        private void TimerSetting(int nTimerTime)
        {
            this.timer = new DispatcherTimer();
            // nTimerTime is in seconds. Each call replaces the timer field with a new timer.
            this.timer.Interval = new TimeSpan(0, 0, nTimerTime);
            this.timer.Tick += new EventHandler(timer_Tick);
            this.timer.Start();
        }

        public void timer_Tick(object sender, EventArgs e)
        {
            this.fileTree.BuildRoot();
            this.timer.Stop();
        }

        public void AddDirectory(string strDir)
        {
            strAddDirectory = strDir;
            // AddNodes adds the tree node and creates the folder on disk, and it reads the name
            // stored just above.
            AddNodes(fileTree.Selected,1);

            fileTree.Selected.ExpandOut();

            List<Node> FindNodes = fileTree.Selected.Find(strAddDirectory);
            int nCount;

            // When Find returns more than one node for the name, only the second match is deleted.
            if ((nCount = FindNodes.Count) > 1)
            {
                FindNodes[1].Delete();
            }
                       
        }

        private void AddNodes(Node parentNode, int count)
        {
            parentNode.BulkUpdateBegin();

            // The node ID follows PopulateNode's rule of parent path, name and a trailing
            // backslash. It starts with no expander.
            Node node = new Node(this.fileTree.Selected.ID + strAddDirectory + "\\", strAddDirectory, false, @"images/folder.png", @"images/folder.png");
            parentNode.Nodes.Add(node);

            parentNode.BulkUpdateEnd();

            // The folder is created on disk after the node is added to the tree.
            DirectoryInfo di = Directory.CreateDirectory(this.fileTree.Selected.ID + strAddDirectory + "\\");

        }


        public void FirstOneRun()
        {
            // The size is applied only once per instance, even if Loaded fires again. flotwin is
            // still reassigned on every load. The popup's window takes the library's own size.
            if (bFirstOneRun == false)
            {
                MainPage mainPage = (MainPage)Application.Current.RootVisual;
                mainPage.flotwin = this;
                // For example, a MonitorHeight of 1080 gives 980 / 1.13, about 867.
                mainPage.flotwin.Height = (mainPage.MonitorHeight - 100) / 1.13;

                bFirstOneRun = true;
            }
         }

        private void ChildWindow_Loaded(object sender, RoutedEventArgs e)
        {
            MainPage mainPage = (MainPage)Application.Current.RootVisual;
            // MainPage is pointed at this window on every load. FirstOneRun sets it again only on
            // the first load.
            mainPage.flotwin = this;

            FirstOneRun();
        }
    } 
}
