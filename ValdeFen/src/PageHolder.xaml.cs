/*
 * A page thumbnail control that carries one page's data: page numbers, ids, sort order, icon and
 * saved canvas XAML. It shows a live preview through a VisualBrush in its template and draws a
 * selection border. Visual updates go through template parts looked up by name (tbPageNum,
 * rcVisual, vbCanvas, image, rectangle), and setters skip the visual step when a part is missing.
 * Holders are linked through prevPageHolder/nextPageHolder so that renumbering one page spreads
 * along the chain. A static field keeps selection single across all instances, and SetUserName
 * followed by SetSignDisplay stamps the user name and page number onto the canvas once.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.IO;

using System.Xml.Linq;
using System.Xml;
using System.Windows.Shapes;
using System.Windows.Markup;
using ValdeFen;

namespace ValdeFen
{
    /// <summary>
    /// PageHolder.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PageHolder : UserControl
    {
        protected long m_TeacherUpdateTime = 0;       // 선생님의 페이지를 수정한 시간.
        protected Boolean m_DotPenBG;
        public long TeacherUpdateTime
        {
            get
            {
                return m_TeacherUpdateTime;
            }
            set
            {
                m_TeacherUpdateTime = value;
            }
        }
        public bool DotPenBG
        {
            get
            {
                return m_DotPenBG;
            }
            set
            {
                m_DotPenBG = value;
            }
        }

        public PageHolder()
        {
            InitializeComponent();
        }

        public string strTag { get; set; }
        public string XamlCanvas { get; set; }

        int m_page_no = -1;
        public int page_no
        {
            get
            {
                return m_page_no;
            }
            set
            {
                m_page_no = value;
            }
        }

        /// <summary>
        /// Defaults to -1. SetSignDisplay marks a page with a negative sort order as signed but
        /// draws nothing for it.
        /// </summary>
        int m_sort_order = -1;
        public int sort_order
        {
            get
            {
                return m_sort_order;
            }
            set
            {
                m_sort_order = value;
            }
        }

        /// <summary>
        /// Defaults to -1. SetUserName and SetSignDisplay act only when tid is above 0.
        /// </summary>
        int m_tid = -1;
        public int tid
        {
            get
            {
                return m_tid;
            }
            set
            {
                m_tid = value;
            }
        }
        public String strImgPath = "";
        /// <summary>
        /// The default size of 400×225 has a 16:9 ratio.
        /// </summary>
        public double ImgWidth = 400.00;
        public double ImgHeight = 225.00;
        public bool IsBottom = true;
        public bool IsUnit = true;
        public String tail_ptscreen = "";
        public String UserNickName = "";

        public PowerInkCanvas canvas { get; set; }
        public ulong PageSequence;

        /// <summary>
        /// Neighbour links that make a doubly linked chain of pages. PageNumber follows them to
        /// renumber the pages on both sides.
        /// </summary>
        public PageHolder prevPageHolder;
        public PageHolder nextPageHolder;

        protected int m_PageNumber;
        protected DateTime mCreatedTime;

        protected string mIconPath;

        public bool isWrite = false;

        public int PageNumber
        {
            get
            {
                return m_PageNumber;
            }
            set
            {
                // The inequality check ends the recursion. Setting page 5 sets the next page to 6,
                // which tries to set its previous page back to 5, sees no change and stops.
                if (m_PageNumber != value)
                {
                    m_PageNumber = value;
                    TextBlock tbPageNum = (TextBlock)Template.FindName("tbPageNum", this);
                    // A holder whose template has no tbPageNum keeps the new number but neither
                    // displays it nor passes it to its neighbours.
                    if (tbPageNum != null)
                    {

                        tbPageNum.Text = m_PageNumber + "";
                        if (nextPageHolder != null)
                            nextPageHolder.PageNumber = m_PageNumber + 1;
                        if (prevPageHolder != null)
                            prevPageHolder.PageNumber = m_PageNumber - 1;
                    }
                }
            }
        }



        /// <summary>
        /// A non-null visual is shown, scaled uniformly, through the template's VisualBrush. Null
        /// hides the preview rectangle, and Hidden still keeps its layout space.
        /// </summary>
        public void SetBrush(Visual v)
        {
            if (v != null)
            {

                Rectangle rc = (Rectangle)Template.FindName("rcVisual", this);
                if (rc != null)
                    rc.Visibility = System.Windows.Visibility.Visible;
                VisualBrush vb = (VisualBrush)Template.FindName("vbCanvas", this);

                if (vb != null)
                {
                    vb.Stretch = Stretch.Uniform;
                    vb.Visual = v;
                }
            }
            else
            {
                Rectangle rc = (Rectangle)Template.FindName("rcVisual", this);
                if (rc != null)
                    rc.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        private void chkUsage_Checked(object sender, RoutedEventArgs e)
        {


        }

        private void chkUsage_Unchecked(object sender, RoutedEventArgs e)
        {


        }

        private void UsageDays_UnCheckAll(object sender, RoutedEventArgs e)
        {

        }


        private void schedDesc_OnLostFocus(object sender, RoutedEventArgs e)
        {

        }

        public DateTime CreateTime
        {
            get
            {
                return mCreatedTime;
            }
            set
            {
                mCreatedTime = value;
            }
        }

        public override void OnApplyTemplate()
        {
            try
            {
                base.OnApplyTemplate();
                // IconPath may have been set before the template existed, when imgIcon was still
                // null, so the icon is loaded again here once the parts are there.
                if (!String.IsNullOrEmpty(IconPath) && File.Exists(IconPath) && imgIcon != null)
                    imgIcon.Source = new BitmapImage(new Uri(IconPath));
            }
            catch (Exception ex)
            {
                // Any error while applying the template is shown in a WinForms message box instead
                // of being thrown.
                System.Windows.Forms.MessageBox.Show(ex.Message + "\n" + ex.StackTrace);
            }
        }

        private void tbox_LostFocus(object sender, RoutedEventArgs e)
        {
            // The handler expects its sender to be a TextBox, and the text is copied into PageName
            // when focus leaves.
            TextBox tbox = sender as TextBox;
            PageName = tbox.Text;
        }

        public string PageName { get; set; }

        /// <summary>
        /// 아이콘 경로
        /// </summary>
        public string IconPath
        {
            get
            {
                return mIconPath;
            }
            set
            {
                mIconPath = value;
                Image image = imgIcon;
                if (image != null)
                {
                    // The value is parsed as an absolute URI before loading. A missing file is
                    // ignored and leaves the previous image, but other load errors are thrown.
                    Uri uri = new Uri(value);
                    try
                    {
                        image.Source = new BitmapImage(uri);
                    }
                    catch (FileNotFoundException)
                    { }
                }
            }
        }

        /// <summary>
        /// Returns null when no template is set or the template has no part named "image".
        /// </summary>
        public Image imgIcon
        {
            get
            {
                if (Template == null)
                    return null;
                Image img = (Image)Template.FindName("image", this);
                return img;
            }
        }

        protected bool mIsSelected;

        /// <summary>
        /// 선택 여부
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return mIsSelected;
            }
            set
            {
                // The flag is stored before the template lookup, so the state stays correct even
                // when no border rectangle exists.
                mIsSelected = value;
                if (value)
                {
                    // Selecting one holder deselects the last one selected, across every
                    // PageHolder instance. Deselecting does not clear savedItem.
                    if (savedItem != null && savedItem != this)
                        savedItem.IsSelected = false;
                    savedItem = this;
                }

                Rectangle rect = (Rectangle)Template.FindName("rectangle", this);
                if (rect == null)
                    return;

                if (mIsSelected)
                {
                    rect.Stroke = Brushes.RoyalBlue;
                }
                else
                {
                    rect.Stroke = Brushes.Transparent;
                }
            }
        }

        /// <summary>
        /// The holder selected most recently, shared by all instances so that only one stays
        /// selected.
        /// </summary>
        static PageHolder savedItem;

        /// <summary>
        /// 좌우 스위칭 관련
        /// </summary>
        public FlowDirection FlowDirection
        {
            get
            {
                return m_FlowDirection;
            }
            set
            {
                // The value is applied only to the icon image. This member hides the inherited
                // FlowDirection rather than setting it on the control.
                m_FlowDirection = value;
                if (imgIcon != null)
                {
                    imgIcon.FlowDirection = value;
                }
            }
        }
        private FlowDirection m_FlowDirection;

        
        /// <summary>
        /// Once set, SetUserName and SetSignDisplay do nothing more for this page, so the signature
        /// is drawn at most once.
        /// </summary>
        private bool isSigned = false;

        public bool isSignDisplay = false;

        /// <summary>
        /// With tid above 0 the nickname is kept for a later SetSignDisplay. Otherwise the nickname
        /// is cleared and the page is marked signed, which turns signing off for it.
        /// </summary>
        public void SetUserName(String strUserNickName)
        {            
            if (isSigned == false)
            {
                if (0 < this.tid)
                {
                    this.UserNickName = strUserNickName;
                }
                else
                {
                    this.UserNickName = "";
                    isSigned = true;
                }
            }
        }
        /// <summary>
        /// Runs under the caller's lock so that concurrent callers can't both pass the flag checks.
        /// The page and the canvas must both be unsigned, and tid must be above 0.
        /// </summary>
        public void SetSignDisplay(PowerInkCanvas p_canvas, object Locker)
        {
            lock (Locker)
            {
                if (0 < this.tid && this.isSignDisplay == false && p_canvas.isSignDisplay == false && this.isSigned == false)
                {
                    // Set before the sort-order test, so a page with a negative sort order is
                    // consumed here without drawing.
                    this.isSigned = true;
                    if (0 <= this.sort_order)
                    {

                        this.isSignDisplay = true;
                        // An empty nickname throws after isSigned and isSignDisplay are already
                        // set but before the canvas flag is set.
                        if (this.UserNickName.Length == 0)
                            throw new NotImplementedException("UserName not null Error!");
                        p_canvas.isSignDisplay = true;
                        // A sort order of 0 marks both flags but draws no text and saves no XAML.
                        if (0 < this.sort_order)
                        {                            
                            XDocument xdoc = null;
                            try
                            {
                                // The text is nickname, underscore and page number, wrapped in
                                // CDATA so that markup characters in the nickname stay as text.
                                xdoc = XDocument.Parse("<iwb>" +
                                                        "<svg:text id=\"text2\" x=\"5\" y=\"0\" fill=\"#1e90ff\" font-family=\"Gulim\" font-size=\"18px\" font-stretch=\"normal\" font-style=\"Normal\" font-weight=\"normal\" transform=\"translate(0,0) rotate(0,0,0)\" xmlns:svg=\"http://www.w3.org/2000/svg\">" +
                                                        "<![CDATA[" + this.UserNickName + "_" + this.page_no + "]]>" +
                                                        "</svg:text>" +
                                                        "</iwb>");
                            }
                            catch (System.Xml.XmlException)
                            {
                            }
                            // Only each child's text is used. Its fill, font and position
                            // attributes are never read.
                            var query = from el in xdoc.Root.Elements()
                                        select el;
                            int FontSize = 18;
                            foreach (XElement el in query)
                            {
                                int Left = 10;
                                // With FontSize 18 this gives Top = -26, so the text sits above
                                // the canvas origin.
                                int Top = (FontSize * -1) - 8;
                                int FS = FontSize;
                                Color c = Colors.Yellow;

                                if (el.Elements().Count() == 0 && !String.IsNullOrEmpty(el.Value))
                                {
                                    Rect r = new Rect(Left, Top, 0, 0);
                                    Color c2 = c;
                                    Double angle = 0.0;
                                    p_canvas.PenToText2(this.ratioX, el.Value, FS, "Verdana", r, c2, "", "Normal", "bold", "", angle, Left, Top, 0, 0, true);
                                    // The text is drawn twice: yellow at (10, -26), then black at
                                    // (8, -28), so the yellow copy shows as an offset outline
                                    // behind the black one.
                                    c = Colors.Black;
                                    Top -= 2;
                                    Left -= 2;
                                    p_canvas.PenToText2(this.ratioX, el.Value, FS, "Verdana", r, c, "", "Normal", "bold", "", angle, Left, Top, 0, 0, true);
                                }
                            }
                            // Page 저장.
                            this.XamlCanvas = System.Windows.Markup.XamlWriter.Save(p_canvas);
                        }
                    }
                }
            }
        }

        
        Nullable<double> m_ratioX = null;

        /// <summary>
        /// Ratio of physical primary-screen pixels to WPF device-independent width, computed once
        /// and cached. For example, 1920 physical pixels at 150% scaling gives a WPF width of 1280
        /// and a ratio of 1.5.
        /// </summary>
        private double ratioX
        {
            get
            {
                if (!m_ratioX.HasValue)
                {
                    m_ratioX = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width / SystemParameters.PrimaryScreenWidth;
                }
                return m_ratioX.Value;
            }
        }
    }
}
