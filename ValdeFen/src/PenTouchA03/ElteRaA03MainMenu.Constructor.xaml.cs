/*
 * Builds the A03 main menu control, but only when RegHelperCom reports the A03 product mode. In
 * that mode the constructor loads the XAML, hides the side and tool-option panels, and fills four
 * color-name lists. It then starts layout storyboards, chosen first by Cmd.firstBoardMode and then
 * by RegHelperCom.ProgramMainArray_Static_LiteA03. After that it wires tooltips, visibility and
 * radio-button handlers, subscribes to a shared EventCommon notification, and shows or hides a few
 * controls depending on the main window title and the registry key string. Every step sits in one
 * try block, so at run time a failure escapes the constructor, while in the designer it is
 * swallowed. Order matters: InitializeComponent must run before any named element is touched, and
 * the option panels are hidden a second time after the storyboards begin.
 */
namespace PenTouchA03
{
    using PenTouchCommon;
    using System;
    using System.Collections;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Interop;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Effects;
    


    /// <summary>
    /// 04メインメニュー
    /// </summary>
    public partial class ElteRaA03MainMenu : UserControl
    {
        /// <summary>
        /// Initialized to 1, the identity for multiplication. The constructor never assigns it, so
        /// until other members do, scaling a value by it changes nothing.
        /// </summary>
        private double m_subScale = 1d;
        /// <summary>
        /// Defaults to true. The constructor does not assign it, so its starting value does not
        /// follow the AlignMode of 1 or 4 chosen from ProgramMainArray_Static_LiteA03 further down.
        /// </summary>
        private bool IsBottomAlign = true;
        /// <summary>
        /// Holds an empty lambda rather than null, so the delegate can be invoked at any time
        /// without a null check, and it does nothing until another handler is assigned.
        /// </summary>
        private EventFirstViewHandler eventFirstViewEvent = new EventFirstViewHandler(() => { });
        /// <summary>
        /// Starts at 1, so anything multiplied by it is unchanged until some member assigns a
        /// different factor; nothing in this constructor does.
        /// </summary>
        private double scaleFactorH = 1d;
        /// <summary>
        /// Paired with scaleFactorH and likewise starting at 1; after construction both are still
        /// neutral.
        /// </summary>
        private double scaleFactorW = 1d;
        /// <summary>
        /// Public and not readonly, so any holder of the control can overwrite this text. Field
        /// initializers run before the constructor body, so the default text is in place even when
        /// the product-mode check below skips all setup.
        /// </summary>
        public string MsgNotInstallPowerConfAgent = "PowerConfAgent Not Installed.";

        /// <summary>
        /// All real setup depends on the A03 product mode. For any other mode the body is skipped:
        /// InitializeComponent never runs, no named XAML element is created, Instance is not
        /// assigned and no handlers are attached, leaving an empty UserControl. Code that reads
        /// Instance or named elements can rely on them only when the mode is A03.
        /// </summary>
        public ElteRaA03MainMenu()
        {
            // One catch decides the outcome for every step. At run time any exception, including
            // the InvalidOperationException for an unknown board mode, leaves the constructor and
            // the object is never handed to its creator. In the designer the exception is
            // swallowed, and the control keeps whatever state the steps before the failure
            // produced.
            try
            {
                // The mode is read once, here. Nothing rechecks it later, so a mode change after
                // construction has no effect on this instance. For example, a mode of A03 runs
                // every step below, and any other enum value runs none of them.
                if (
                    RegHelperCom.getProductMode() 
                    == RegHelperCom.enumProductMode.A03)
                {
                    // Must come first in this block, because it creates the named fields used
                    // below, such as SidePanelOne, the rdoThickness radios and rdoRunCBoard.
                    // Touching any of them before this call would dereference a null field.
                    this.InitializeComponent();
                    // Assigned immediately after the XAML loads, so it stays set even if a later
                    // step throws. In that case construction fails at run time, yet Instance still
                    // refers to the partly built object.
                    Instance = this;

                    // Hidden rather than Collapsed, so the three side panels keep their layout
                    // space while invisible. They start hidden whatever board mode is chosen
                    // below.
                    SidePanelOne.Visibility = Visibility.Hidden;
                    SidePanelTwo.Visibility = Visibility.Hidden;
                    SidePanelThree.Visibility = Visibility.Hidden;

                    // The pen, eraser and line-type option panels start hidden here. They are set
                    // hidden again after the alignment storyboards begin further down.
                    PenOptionsPanel.Visibility = Visibility.Hidden;
                    EraserOptionsPanel.Visibility = Visibility.Hidden;
                    LineTypePanel.Visibility = Visibility.Hidden;

					// Creates the _ko list. Each entry passes StruColor three integers, all
					// between 0 and 255, followed by a display name. ArrayList keeps insertion
					// order, and that order is not sorted by name or by any single integer.
					arrColor_ko = new ArrayList();
					// ArrayList stores entries as object, so code reading any of these lists must
					// cast each element back to StruColor before using its values.
					arrColor_ko.Add(new StruColor(0,100,148,"청현색"));
					arrColor_ko.Add(new StruColor(0,151,112,"청록색"));
					arrColor_ko.Add(new StruColor(2,104,146,"감색"));
					arrColor_ko.Add(new StruColor(36,84,65,"하염색"));
					arrColor_ko.Add(new StruColor(57,118,100,"뇌록색"));
					arrColor_ko.Add(new StruColor(65,113,65,"녹색"));
					arrColor_ko.Add(new StruColor(97,98,100,"치색"));
					arrColor_ko.Add(new StruColor(104,50,53,"휴색"));
					arrColor_ko.Add(new StruColor(150,97,71,"갈색"));
					// The first integer falls back to 0 here after rising to 150, so the list
					// holds more than one ascending run. Code must not binary-search it on that
					// value.
					arrColor_ko.Add(new StruColor(0,166,169,"담청색"));
					arrColor_ko.Add(new StruColor(0,181,227,"벽색"));
					arrColor_ko.Add(new StruColor(10,141,94,"진초록색"));
					arrColor_ko.Add(new StruColor(11,109,183,"청색"));
					arrColor_ko.Add(new StruColor(21,131,175,"흑청색"));
					arrColor_ko.Add(new StruColor(22,170,82,"명록색"));
					arrColor_ko.Add(new StruColor(24,180,233,"청벽색"));
					arrColor_ko.Add(new StruColor(28,146,73,"초록색"));
					arrColor_ko.Add(new StruColor(44,44,44,"흑색"));
					arrColor_ko.Add(new StruColor(46,103,78,"흑록색"));
					arrColor_ko.Add(new StruColor(49,182,117,"양록색"));
					arrColor_ko.Add(new StruColor(64,63,149,"청자색"));
					arrColor_ko.Add(new StruColor(68,140,203,"벽청색"));
					arrColor_ko.Add(new StruColor(69,67,108,"숙람색"));
					arrColor_ko.Add(new StruColor(71,48,46,"다자색"));
					arrColor_ko.Add(new StruColor(79,89,159,"군청색"));
					arrColor_ko.Add(new StruColor(86,154,73,"유청색"));
					arrColor_ko.Add(new StruColor(90,198,208,"천청색"));
					arrColor_ko.Add(new StruColor(92,110,180,"삼청색"));
					arrColor_ko.Add(new StruColor(93,52,98,"포도색"));
					arrColor_ko.Add(new StruColor(93,193,155,"취람색"));
					arrColor_ko.Add(new StruColor(105,121,187,"벽람색"));
					arrColor_ko.Add(new StruColor(106,91,168,"남색"));
					arrColor_ko.Add(new StruColor(106,176,72,"유록색"));
					arrColor_ko.Add(new StruColor(108,113,181,"양람색"));
					arrColor_ko.Add(new StruColor(109,27,67,"자색"));
					arrColor_ko.Add(new StruColor(111,96,110,"연지회색"));
					arrColor_ko.Add(new StruColor(114,198,165,"비색"));
					arrColor_ko.Add(new StruColor(115,62,127,"홍람색"));
					arrColor_ko.Add(new StruColor(121,99,171,"연람색"));
					arrColor_ko.Add(new StruColor(132,167,211,"벽자색"));
					arrColor_ko.Add(new StruColor(137,35,106,"자주색"));
					arrColor_ko.Add(new StruColor(138,76,68,"석간주색"));
					arrColor_ko.Add(new StruColor(142,111,128,"흑홍색"));
					arrColor_ko.Add(new StruColor(149,158,162,"구색"));
					arrColor_ko.Add(new StruColor(154,107,49,"토색"));
					arrColor_ko.Add(new StruColor(156,73,152,"보라색"));
					arrColor_ko.Add(new StruColor(158,214,192,"옥색"));
					arrColor_ko.Add(new StruColor(159,73,76,"적토색"));
					arrColor_ko.Add(new StruColor(164,170,167,"회색"));
					arrColor_ko.Add(new StruColor(179,167,205,"회보라색"));
					arrColor_ko.Add(new StruColor(184,38,71,"적색"));
					arrColor_ko.Add(new StruColor(186,65,96,"적자색"));
					// This name appears again later in the same list with different integers. A
					// name lookup that stops at the first match returns this entry, never the
					// later one.
					arrColor_ko.Add(new StruColor(187,158,139,"자황색"));
					arrColor_ko.Add(new StruColor(189,127,65,"호박색"));
					arrColor_ko.Add(new StruColor(190,87,123,"연지색"));
					arrColor_ko.Add(new StruColor(190,163,201,"담자색"));
					arrColor_ko.Add(new StruColor(191,47,123,"진홍색"));
					arrColor_ko.Add(new StruColor(192,216,77,"연두색"));
					arrColor_ko.Add(new StruColor(194,51,82,"주홍색"));
					arrColor_ko.Add(new StruColor(195,136,102,"추향색"));
					arrColor_ko.Add(new StruColor(200,133,44,"토황색"));
					arrColor_ko.Add(new StruColor(202,94,89,"주색"));
					arrColor_ko.Add(new StruColor(203,221,97,"춘유록색"));
					arrColor_ko.Add(new StruColor(206,90,158,"선홍색"));
					arrColor_ko.Add(new StruColor(214,176,56,"지황색"));
					arrColor_ko.Add(new StruColor(215,121,100,"육색"));
					arrColor_ko.Add(new StruColor(216,200,178,"소색"));
					arrColor_ko.Add(new StruColor(217,119,147,"훈색"));
					arrColor_ko.Add(new StruColor(219,78,156,"진분홍색"));
					arrColor_ko.Add(new StruColor(221,162,143,"홍황색"));
					arrColor_ko.Add(new StruColor(221,231,231,"설백색"));
					arrColor_ko.Add(new StruColor(224,112,155,"연분홍색"));
					arrColor_ko.Add(new StruColor(225,99,80,"장단색"));
					arrColor_ko.Add(new StruColor(226,166,180,"분홍색"));
					arrColor_ko.Add(new StruColor(227,221,203,"지배색"));
					arrColor_ko.Add(new StruColor(229,185,143,"두록색"));
					arrColor_ko.Add(new StruColor(231,230,210,"유배색"));
					arrColor_ko.Add(new StruColor(234,132,116,"담주색"));
					arrColor_ko.Add(new StruColor(235,188,107,"유황색"));
					arrColor_ko.Add(new StruColor(237,145,73,"적황색"));
					arrColor_ko.Add(new StruColor(241,91,91,"홍색"));
					arrColor_ko.Add(new StruColor(241,165,90,"행황색"));
					arrColor_ko.Add(new StruColor(245,240,197,"담황색"));
					arrColor_ko.Add(new StruColor(246,207,122,"치자색"));
					// Second entry with this name. It is reached only by selecting it by index or
					// by a search that continues past the first match.
					arrColor_ko.Add(new StruColor(247,185,56,"자황색"));
					arrColor_ko.Add(new StruColor(248,231,127,"송화색"));
					arrColor_ko.Add(new StruColor(249,213,55,"황색"));
					arrColor_ko.Add(new StruColor(254,225,52,"명황색"));
					arrColor_ko.Add(new StruColor(255,255,255,"백색"));
					// After the 255 entry the first integer drops to 253 and then to 220 in the
					// last entry, another break in ordering.
					arrColor_ko.Add(new StruColor(253,185,0,"금색"));
					arrColor_ko.Add(new StruColor(220,220,220,"별색"));
					// Creates the _en list. Unlike the _ko list, its entries are in ascending
					// order by the first integer, then the second, then the third, from 0,0,0 up
					// to 255,255,255.
					arrColor_en = new ArrayList();
					// The first entry has all three integers at 0. Code that treats zero as "no
					// color" would not be able to tell it apart from a real choice here.
					arrColor_en.Add(new StruColor(0,0,0,"Black"));
					arrColor_en.Add(new StruColor(0,0,128,"Navy"));
					arrColor_en.Add(new StruColor(0,0,139,"DarkBlue"));
					arrColor_en.Add(new StruColor(0,0,205,"MediumBlue"));
					arrColor_en.Add(new StruColor(0,0,255,"Blue"));
					arrColor_en.Add(new StruColor(0,100,0,"DarkGreen"));
					arrColor_en.Add(new StruColor(0,128,0,"Green"));
					arrColor_en.Add(new StruColor(0,128,128,"Teal"));
					arrColor_en.Add(new StruColor(0,139,139,"DarkCyan"));
					arrColor_en.Add(new StruColor(0,191,255,"DeepSkyBlue"));
					arrColor_en.Add(new StruColor(0,206,209,"DarkTurquoise"));
					arrColor_en.Add(new StruColor(0,250,154,"MediumSpringGreen"));
					arrColor_en.Add(new StruColor(0,255,0,"Lime"));
					arrColor_en.Add(new StruColor(0,255,127,"SpringGreen"));
					// Aqua and the next entry, Cyan, carry identical integers. A lookup by value
					// that stops at the first match always returns Aqua and never Cyan.
					arrColor_en.Add(new StruColor(0,255,255,"Aqua"));
					arrColor_en.Add(new StruColor(0,255,255,"Cyan"));
					arrColor_en.Add(new StruColor(25,25,112,"MidnightBlue"));
					arrColor_en.Add(new StruColor(30,144,255,"DodgerBlue"));
					arrColor_en.Add(new StruColor(32,178,170,"LightSeaGreen"));
					arrColor_en.Add(new StruColor(34,139,34,"ForestGreen"));
					arrColor_en.Add(new StruColor(46,139,87,"SeaGreen"));
					arrColor_en.Add(new StruColor(47,79,79,"DarkSlateGray"));
					arrColor_en.Add(new StruColor(50,205,50,"LimeGreen"));
					arrColor_en.Add(new StruColor(60,179,113,"MediumSeaGreen"));
					arrColor_en.Add(new StruColor(64,224,208,"Turquoise"));
					arrColor_en.Add(new StruColor(65,105,225,"RoyalBlue"));
					arrColor_en.Add(new StruColor(70,130,180,"SteelBlue"));
					arrColor_en.Add(new StruColor(72,61,139,"DarkSlateBlue"));
					arrColor_en.Add(new StruColor(72,209,204,"MediumTurquoise"));
					arrColor_en.Add(new StruColor(75,0,130,"Indigo"));
					arrColor_en.Add(new StruColor(85,107,47,"DarkOliveGreen"));
					arrColor_en.Add(new StruColor(95,158,160,"CadetBlue"));
					arrColor_en.Add(new StruColor(100,149,237,"CornflowerBlue"));
					arrColor_en.Add(new StruColor(102,205,170,"MediumAquamarine"));
					arrColor_en.Add(new StruColor(105,105,105,"DimGray"));
					arrColor_en.Add(new StruColor(106,90,205,"SlateBlue"));
					arrColor_en.Add(new StruColor(107,142,35,"OliveDrab"));
					arrColor_en.Add(new StruColor(112,128,144,"SlateGray"));
					arrColor_en.Add(new StruColor(119,136,153,"LightSlateGray"));
					arrColor_en.Add(new StruColor(123,104,238,"MediumSlateBlue"));
					arrColor_en.Add(new StruColor(124,252,0,"LawnGreen"));
					arrColor_en.Add(new StruColor(127,255,0,"Chartreuse"));
					arrColor_en.Add(new StruColor(127,255,212,"Aquamarine"));
					arrColor_en.Add(new StruColor(128,0,0,"Maroon"));
					arrColor_en.Add(new StruColor(128,0,128,"Purple"));
					arrColor_en.Add(new StruColor(128,128,0,"Olive"));
					arrColor_en.Add(new StruColor(128,128,128,"Gray"));
					arrColor_en.Add(new StruColor(135,206,235,"SkyBlue"));
					arrColor_en.Add(new StruColor(135,206,250,"LightSkyBlue"));
					arrColor_en.Add(new StruColor(138,43,226,"BlueViolet"));
					arrColor_en.Add(new StruColor(139,0,0,"DarkRed"));
					arrColor_en.Add(new StruColor(139,0,139,"DarkMagenta"));
					arrColor_en.Add(new StruColor(139,69,19,"SaddleBrown"));
					arrColor_en.Add(new StruColor(143,188,143,"DarkSeaGreen"));
					arrColor_en.Add(new StruColor(144,238,144,"LightGreen"));
					arrColor_en.Add(new StruColor(147,112,219,"MediumPurple"));
					arrColor_en.Add(new StruColor(148,0,211,"DarkViolet"));
					arrColor_en.Add(new StruColor(152,251,152,"PaleGreen"));
					arrColor_en.Add(new StruColor(153,50,204,"DarkOrchid"));
					arrColor_en.Add(new StruColor(154,205,50,"YellowGreen"));
					arrColor_en.Add(new StruColor(160,82,45,"Sienna"));
					arrColor_en.Add(new StruColor(165,42,42,"Brown"));
					arrColor_en.Add(new StruColor(169,169,169,"DarkGray"));
					arrColor_en.Add(new StruColor(173,216,230,"LightBlue"));
					arrColor_en.Add(new StruColor(173,255,47,"GreenYellow"));
					arrColor_en.Add(new StruColor(175,238,238,"PaleTurquoise"));
					arrColor_en.Add(new StruColor(176,196,222,"LightSteelBlue"));
					arrColor_en.Add(new StruColor(176,224,230,"PowderBlue"));
					arrColor_en.Add(new StruColor(178,34,34,"Firebrick"));
					arrColor_en.Add(new StruColor(184,134,11,"DarkGoldenrod"));
					arrColor_en.Add(new StruColor(186,85,211,"MediumOrchid"));
					arrColor_en.Add(new StruColor(188,143,143,"RosyBrown"));
					arrColor_en.Add(new StruColor(189,183,107,"DarkKhaki"));
					arrColor_en.Add(new StruColor(192,192,192,"Silver"));
					arrColor_en.Add(new StruColor(199,21,133,"MediumVioletRed"));
					arrColor_en.Add(new StruColor(205,92,92,"IndianRed"));
					arrColor_en.Add(new StruColor(205,133,63,"Peru"));
					arrColor_en.Add(new StruColor(210,105,30,"Chocolate"));
					arrColor_en.Add(new StruColor(210,180,140,"Tan"));
					arrColor_en.Add(new StruColor(211,211,211,"LightGray"));
					arrColor_en.Add(new StruColor(216,191,216,"Thistle"));
					arrColor_en.Add(new StruColor(218,112,214,"Orchid"));
					arrColor_en.Add(new StruColor(218,165,32,"Goldenrod"));
					arrColor_en.Add(new StruColor(219,112,147,"PaleVioletRed"));
					arrColor_en.Add(new StruColor(220,20,60,"Crimson"));
					arrColor_en.Add(new StruColor(220,220,220,"Gainsboro"));
					arrColor_en.Add(new StruColor(221,160,221,"Plum"));
					arrColor_en.Add(new StruColor(222,184,135,"BurlyWood"));
					arrColor_en.Add(new StruColor(224,255,255,"LightCyan"));
					arrColor_en.Add(new StruColor(230,230,250,"Lavender"));
					arrColor_en.Add(new StruColor(233,150,122,"DarkSalmon"));
					arrColor_en.Add(new StruColor(238,130,238,"Violet"));
					arrColor_en.Add(new StruColor(238,232,170,"PaleGoldenrod"));
					arrColor_en.Add(new StruColor(240,128,128,"LightCoral"));
					arrColor_en.Add(new StruColor(240,230,140,"Khaki"));
					arrColor_en.Add(new StruColor(240,248,255,"AliceBlue"));
					arrColor_en.Add(new StruColor(240,255,240,"Honeydew"));
					arrColor_en.Add(new StruColor(240,255,255,"Azure"));
					arrColor_en.Add(new StruColor(244,164,96,"SandyBrown"));
					arrColor_en.Add(new StruColor(245,222,179,"Wheat"));
					arrColor_en.Add(new StruColor(245,245,220,"Beige"));
					arrColor_en.Add(new StruColor(245,245,245,"WhiteSmoke"));
					arrColor_en.Add(new StruColor(245,255,250,"MintCream"));
					arrColor_en.Add(new StruColor(248,248,255,"GhostWhite"));
					arrColor_en.Add(new StruColor(250,128,114,"Salmon"));
					arrColor_en.Add(new StruColor(250,235,215,"AntiqueWhite"));
					arrColor_en.Add(new StruColor(250,240,230,"Linen"));
					arrColor_en.Add(new StruColor(250,250,210,"LightGoldenrodYellow"));
					arrColor_en.Add(new StruColor(253,245,230,"OldLace"));
					arrColor_en.Add(new StruColor(255,0,0,"Red"));
					// Fuchsia and Magenta also share identical integers, so value lookups return
					// Fuchsia first. Name lookups still tell the two apart.
					arrColor_en.Add(new StruColor(255,0,255,"Fuchsia"));
					arrColor_en.Add(new StruColor(255,0,255,"Magenta"));
					arrColor_en.Add(new StruColor(255,20,147,"DeepPink"));
					arrColor_en.Add(new StruColor(255,69,0,"OrangeRed"));
					arrColor_en.Add(new StruColor(255,99,71,"Tomato"));
					arrColor_en.Add(new StruColor(255,105,180,"HotPink"));
					arrColor_en.Add(new StruColor(255,127,80,"Coral"));
					arrColor_en.Add(new StruColor(255,140,0,"DarkOrange"));
					arrColor_en.Add(new StruColor(255,160,122,"LightSalmon"));
					arrColor_en.Add(new StruColor(255,165,0,"Orange"));
					arrColor_en.Add(new StruColor(255,182,193,"LightPink"));
					arrColor_en.Add(new StruColor(255,192,203,"Pink"));
					arrColor_en.Add(new StruColor(255,215,0,"Gold"));
					arrColor_en.Add(new StruColor(255,218,185,"PeachPuff"));
					arrColor_en.Add(new StruColor(255,222,173,"NavajoWhite"));
					arrColor_en.Add(new StruColor(255,228,181,"Moccasin"));
					arrColor_en.Add(new StruColor(255,228,196,"Bisque"));
					arrColor_en.Add(new StruColor(255,228,225,"MistyRose"));
					arrColor_en.Add(new StruColor(255,235,205,"BlanchedAlmond"));
					arrColor_en.Add(new StruColor(255,239,213,"PapayaWhip"));
					arrColor_en.Add(new StruColor(255,240,245,"LavenderBlush"));
					arrColor_en.Add(new StruColor(255,245,238,"SeaShell"));
					arrColor_en.Add(new StruColor(255,248,220,"Cornsilk"));
					arrColor_en.Add(new StruColor(255,250,205,"LemonChiffon"));
					arrColor_en.Add(new StruColor(255,250,240,"FloralWhite"));
					arrColor_en.Add(new StruColor(255,250,250,"Snow"));
					arrColor_en.Add(new StruColor(255,255,0,"Yellow"));
					arrColor_en.Add(new StruColor(255,255,224,"LightYellow"));
					arrColor_en.Add(new StruColor(255,255,240,"Ivory"));
					// Last entry, with all three integers at 255, which is the maximum of the
					// sorted order.
					arrColor_en.Add(new StruColor(255,255,255,"White"));
					// Creates the _ja list. It is not ordered by the integers as the _en list is,
					// so no search on those values can assume sorted input.
					arrColor_ja = new ArrayList();
					// The list starts with this entry, whose name falls outside the name order of
					// the entries that follow.
					arrColor_ja.Add(new StruColor(95,111,78,"きくじん"));
					arrColor_ja.Add(new StruColor(90,104,70,"あおしろつるばみ"));
					arrColor_ja.Add(new StruColor(198,152,133,"あかしろのつるばみ"));
					arrColor_ja.Add(new StruColor(157,41,50,"あかねいろ"));
					arrColor_ja.Add(new StruColor(211,137,103,"あらいがき"));
					arrColor_ja.Add(new StruColor(240,172,120,"あんずいろ"));
					arrColor_ja.Add(new StruColor(97,83,70,"うつぶしいろ"));
					arrColor_ja.Add(new StruColor(242,179,61,"うんこいろ"));
					arrColor_ja.Add(new StruColor(79,18,37,"えびいろ"));
					arrColor_ja.Add(new StruColor(159,59,66,"えんじ"));
					arrColor_ja.Add(new StruColor(105,88,151,"おうちいろ"));
					arrColor_ja.Add(new StruColor(145,208,205,"かめのぞき"));
					arrColor_ja.Add(new StruColor(188,163,82,"からしいろ"));
					arrColor_ja.Add(new StruColor(235,145,82,"かんぞういろ"));
					arrColor_ja.Add(new StruColor(137,108,70,"きつるばみ"));
					arrColor_ja.Add(new StruColor(249,240,111,"きはだいろ"));
					arrColor_ja.Add(new StruColor(52,49,46,"くりいろ"));
					arrColor_ja.Add(new StruColor(47,52,55,"くろつるばみ"));
					arrColor_ja.Add(new StruColor(118,85,66,"こうろぜん"));
					arrColor_ja.Add(new StruColor(74,128,123,"さびあさぎ"));
					arrColor_ja.Add(new StruColor(139,111,80,"しかんちゃ"));
					arrColor_ja.Add(new StruColor(218,102,80,"そひ"));
					arrColor_ja.Add(new StruColor(161,75,44,"たいしゃ"));
					arrColor_ja.Add(new StruColor(208,164,109,"とのこいろ"));
					arrColor_ja.Add(new StruColor(109,76,55,"はじいろ"));
					arrColor_ja.Add(new StruColor(196,192,75,"ひわいろ"));
					arrColor_ja.Add(new StruColor(107,153,148,"みずあさぎ"));
					// These integers recur later in this list under a different name, so a
					// value-to-name lookup sees only this first name.
					arrColor_ja.Add(new StruColor(26,57,93,"アイアンブルー"));
					arrColor_ja.Add(new StruColor(174,218,204,"アイスグリーン"));
					arrColor_ja.Add(new StruColor(63,112,54,"アイヴィグリーン"));
					arrColor_ja.Add(new StruColor(243,238,213,"アイヴォリー"));
					arrColor_ja.Add(new StruColor(18,15,17,"アイヴォリーブラック"));
					arrColor_ja.Add(new StruColor(129,28,38,"アガット"));
					arrColor_ja.Add(new StruColor(55,116,127,"アクアマリン"));
					arrColor_ja.Add(new StruColor(148,154,179,"アザーブルー"));
					arrColor_ja.Add(new StruColor(177,191,151,"アスパラガスグリーン"));
					arrColor_ja.Add(new StruColor(59,61,54,"アスファルト"));
					arrColor_ja.Add(new StruColor(136,138,134,"アッシュグレイ"));
					arrColor_ja.Add(new StruColor(143,193,134,"アップルグリーン"));
					arrColor_ja.Add(new StruColor(247,185,126,"アプリコット"));
					arrColor_ja.Add(new StruColor(112,47,84,"アマランスパープル"));
					arrColor_ja.Add(new StruColor(117,70,152,"アメシスト"));
					arrColor_ja.Add(new StruColor(170,118,79,"アンバー"));
					// The same three integers appear again further down under another name. Value
					// matches resolve to this one.
					arrColor_ja.Add(new StruColor(252,212,27,"イエロー"));
					arrColor_ja.Add(new StruColor(172,130,58,"イエローオーカー"));
					arrColor_ja.Add(new StruColor(235,151,43,"インディアンイエロー"));
					arrColor_ja.Add(new StruColor(148,57,84,"インディアンレッド"));
					arrColor_ja.Add(new StruColor(0,12,43,"インディゴ"));
					arrColor_ja.Add(new StruColor(124,127,177,"ウィステァリア"));
					arrColor_ja.Add(new StruColor(85,117,146,"ウェッジウッドブルー"));
					arrColor_ja.Add(new StruColor(164,124,92,"ウォルナット"));
					arrColor_ja.Add(new StruColor(61,83,148,"ウルトラマンブルー"));
					arrColor_ja.Add(new StruColor(242,224,193,"エクリュベージュ"));
					arrColor_ja.Add(new StruColor(0,100,127,"エジプシアンブルー"));
					arrColor_ja.Add(new StruColor(14,51,96,"エナメルブルー"));
					arrColor_ja.Add(new StruColor(0,167,113,"エメラルドグリーン"));
					arrColor_ja.Add(new StruColor(38,157,102,"エンペラーグリーン"));
					arrColor_ja.Add(new StruColor(243,240,219,"オイスターホワイト"));
					arrColor_ja.Add(new StruColor(111,48,47,"オクサイドレッド"));
					arrColor_ja.Add(new StruColor(72,5,28,"オックスブラッド"));
					arrColor_ja.Add(new StruColor(214,145,181,"オペラモーヴ"));
					arrColor_ja.Add(new StruColor(39,75,143,"オリエンタルブルー"));
					arrColor_ja.Add(new StruColor(93,84,32,"オリーヴ"));
					arrColor_ja.Add(new StruColor(73,85,39,"オリーヴグリーン"));
					arrColor_ja.Add(new StruColor(94,88,53,"オリーヴドラブ"));
					arrColor_ja.Add(new StruColor(230,121,40,"オレンジ"));
					arrColor_ja.Add(new StruColor(199,155,188,"オーキッド"));
					arrColor_ja.Add(new StruColor(96,143,148,"オールドブルー"));
					arrColor_ja.Add(new StruColor(201,126,132,"オールドローズ"));
					arrColor_ja.Add(new StruColor(233,138,113,"オーロラ"));
					arrColor_ja.Add(new StruColor(168,50,43,"カッパーレッド"));
					arrColor_ja.Add(new StruColor(255,239,110,"カナリア"));
					arrColor_ja.Add(new StruColor(209,86,106,"カメリア"));
					arrColor_ja.Add(new StruColor(162,131,80,"カーキー"));
					arrColor_ja.Add(new StruColor(117,33,51,"カーディナル"));
					arrColor_ja.Add(new StruColor(196,26,65,"カーマイン"));
					arrColor_ja.Add(new StruColor(34,26,37,"ガンメタル"));
					arrColor_ja.Add(new StruColor(21,82,149,"ガーターブルー"));
					arrColor_ja.Add(new StruColor(152,113,84,"キャメル"));
					arrColor_ja.Add(new StruColor(102,74,45,"キャラメル"));
					arrColor_ja.Add(new StruColor(206,101,63,"キャロットオレンジ"));
					arrColor_ja.Add(new StruColor(136,41,79,"クリムスン"));
					// This name occurs on two consecutive entries with different integers. Only
					// index-based access reaches the second one when matching by name.
					arrColor_ja.Add(new StruColor(248,198,32,"クリームイエロー"));
					arrColor_ja.Add(new StruColor(254,237,176,"クリームイエロー"));
					arrColor_ja.Add(new StruColor(227,106,39,"クロームオレンジ"));
					arrColor_ja.Add(new StruColor(0,142,94,"クロームグリーン"));
					arrColor_ja.Add(new StruColor(98,120,66,"グラスグリーン"));
					arrColor_ja.Add(new StruColor(0,165,101,"グリーン"));
					arrColor_ja.Add(new StruColor(107,109,108,"グレイ"));
					arrColor_ja.Add(new StruColor(161,139,117,"グレージュ"));
					arrColor_ja.Add(new StruColor(83,179,181,"ケンブリッジブルー"));
					arrColor_ja.Add(new StruColor(83,101,33,"ゲイグリーン"));
					arrColor_ja.Add(new StruColor(118,78,64,"ココアブラウン"));
					arrColor_ja.Add(new StruColor(121,73,45,"ココナッツブラウン"));
					arrColor_ja.Add(new StruColor(177,47,79,"コチニールエエッド"));
					arrColor_ja.Add(new StruColor(54,176,131,"コバルトグリーン"));
					arrColor_ja.Add(new StruColor(0,102,165,"コバルトブルー"));
					arrColor_ja.Add(new StruColor(172,133,96,"コルク"));
					arrColor_ja.Add(new StruColor(88,61,35,"コーヒー"));
					arrColor_ja.Add(new StruColor(242,155,138,"コーラルピンク"));
					arrColor_ja.Add(new StruColor(237,160,152,"コーラルレッド"));
					arrColor_ja.Add(new StruColor(240,170,97,"ゴールデンイエロー"));
					arrColor_ja.Add(new StruColor(152,111,24,"ゴールド"));
					arrColor_ja.Add(new StruColor(49,124,144,"サックスブルー"));
					arrColor_ja.Add(new StruColor(87,114,68,"サップグリーン"));
					arrColor_ja.Add(new StruColor(0,72,103,"サファイアブルー"));
					arrColor_ja.Add(new StruColor(234,143,43,"サフランイエロー"));
					arrColor_ja.Add(new StruColor(230,219,65,"サルファーイエロー"));
					arrColor_ja.Add(new StruColor(76,103,155,"サルヴァイアブルー"));
					arrColor_ja.Add(new StruColor(238,167,42,"サンフラワー"));
					arrColor_ja.Add(new StruColor(249,214,155,"サンライト"));
					arrColor_ja.Add(new StruColor(238,164,137,"サーモンピンク"));
					arrColor_ja.Add(new StruColor(0,163,219,"シアン"));
					arrColor_ja.Add(new StruColor(248,217,197,"シェルピンク"));
					arrColor_ja.Add(new StruColor(219,60,75,"シグナルレッド"));
					arrColor_ja.Add(new StruColor(143,135,129,"シメント"));
					arrColor_ja.Add(new StruColor(207,159,108,"シャモワ"));
					arrColor_ja.Add(new StruColor(186,178,88,"シャルトルーズイエロー"));
					arrColor_ja.Add(new StruColor(217,227,103,"シャルトルーズグリーン"));
					arrColor_ja.Add(new StruColor(221,177,120,"シャンパン"));
					arrColor_ja.Add(new StruColor(40,82,148,"シュプリーム"));
					arrColor_ja.Add(new StruColor(207,112,100,"シュリンプピンク"));
					arrColor_ja.Add(new StruColor(151,153,153,"シルヴァーグレイ"));
					arrColor_ja.Add(new StruColor(196,205,207,"シルヴァーホワイト"));
					arrColor_ja.Add(new StruColor(128,191,90,"シーグリーン"));
					arrColor_ja.Add(new StruColor(58,103,138,"ジェイブルー"));
					arrColor_ja.Add(new StruColor(48,123,96,"ジャスパーグリーン"));
					// Another pair of consecutive entries sharing one name with different
					// integers; a first-match name search returns this entry.
					arrColor_ja.Add(new StruColor(227,199,90,"ジャスミン"));
					arrColor_ja.Add(new StruColor(235,201,118,"ジャスミン"));
					arrColor_ja.Add(new StruColor(252,212,27,"ジョンブリアン"));
					arrColor_ja.Add(new StruColor(184,190,191,"スカイグレイ"));
					arrColor_ja.Add(new StruColor(142,209,224,"スカイブルー"));
					arrColor_ja.Add(new StruColor(223,84,69,"スカーレット"));
					arrColor_ja.Add(new StruColor(94,92,96,"スティールグレイ"));
					arrColor_ja.Add(new StruColor(198,54,89,"ストロベリー"));
					arrColor_ja.Add(new StruColor(237,209,154,"ストロー"));
					arrColor_ja.Add(new StruColor(246,251,253,"スノウホワイト"));
					arrColor_ja.Add(new StruColor(6,44,84,"スマルト"));
					arrColor_ja.Add(new StruColor(79,82,85,"スレートグレイ"));
					arrColor_ja.Add(new StruColor(90,109,129,"スレートブルー"));
					arrColor_ja.Add(new StruColor(90,65,40,"セピア"));
					arrColor_ja.Add(new StruColor(165,192,157,"セラドン"));
					arrColor_ja.Add(new StruColor(0,130,158,"セルリアンブルー"));
					arrColor_ja.Add(new StruColor(123,136,182,"セレスト"));
					arrColor_ja.Add(new StruColor(83,103,65,"セージグリーン"));
					arrColor_ja.Add(new StruColor(105,119,172,"ゼニスブルー"));
					arrColor_ja.Add(new StruColor(168,110,66,"タン"));
					arrColor_ja.Add(new StruColor(213,89,53,"タンジャリン"));
					arrColor_ja.Add(new StruColor(159,43,59,"ターキーレッド"));
					arrColor_ja.Add(new StruColor(87,174,155,"ターコイズグリーン"));
					arrColor_ja.Add(new StruColor(0,174,189,"ターコイズブルー"));
					arrColor_ja.Add(new StruColor(0,94,126,"ダックブルー"));
					arrColor_ja.Add(new StruColor(92,62,45,"チェスナットブラウン"));
					arrColor_ja.Add(new StruColor(235,110,159,"チェリーピンク"));
					arrColor_ja.Add(new StruColor(228,114,76,"チャイニーズレッド"));
					arrColor_ja.Add(new StruColor(60,57,62,"チャコールグレイ"));
					arrColor_ja.Add(new StruColor(75,37,26,"チョコレート"));
					arrColor_ja.Add(new StruColor(139,44,100,"チリアンパープル"));
					arrColor_ja.Add(new StruColor(0,72,100,"ティールブルー"));
					arrColor_ja.Add(new StruColor(165,94,79,"テラコッタ"));
					arrColor_ja.Add(new StruColor(28,51,112,"デルフトブルー"));
					arrColor_ja.Add(new StruColor(168,119,84,"トパーズ"));
					arrColor_ja.Add(new StruColor(223,85,80,"トマトレッド"));
					arrColor_ja.Add(new StruColor(47,31,20,"トープ"));
					arrColor_ja.Add(new StruColor(123,95,86,"ドラブ"));
					arrColor_ja.Add(new StruColor(42,148,132,"ナイトブルー"));
					arrColor_ja.Add(new StruColor(23,37,64,"ネイビー(ネイヴィブルー)"));
					arrColor_ja.Add(new StruColor(249,204,104,"ネープルスイエロー"));
					arrColor_ja.Add(new StruColor(248,214,190,"ネールピンク"));
					arrColor_ja.Add(new StruColor(155,131,88,"ハニーイエロー"));
					arrColor_ja.Add(new StruColor(29,68,40,"ハンターグリーン"));
					arrColor_ja.Add(new StruColor(185,151,105,"バフ"));
					arrColor_ja.Add(new StruColor(234,204,99,"バンブー"));
					arrColor_ja.Add(new StruColor(63,23,29,"バーガンディ"));
					arrColor_ja.Add(new StruColor(101,79,56,"バーントアンバー"));
					arrColor_ja.Add(new StruColor(152,74,54,"バーントシェンナ"));
					arrColor_ja.Add(new StruColor(41,65,136,"パウダーブルー"));
					arrColor_ja.Add(new StruColor(203,179,178,"パステルピンク"));
					arrColor_ja.Add(new StruColor(207,190,166,"パティ"));
					arrColor_ja.Add(new StruColor(74,55,129,"パンジー"));
					arrColor_ja.Add(new StruColor(111,39,39,"パーシアンレッド"));
					arrColor_ja.Add(new StruColor(137,100,157,"パープル"));
					arrColor_ja.Add(new StruColor(201,201,196,"パールグレイ"));
					arrColor_ja.Add(new StruColor(210,209,192,"パールホワイト"));
					arrColor_ja.Add(new StruColor(95,144,191,"ヒアシンス"));
					arrColor_ja.Add(new StruColor(75,62,47,"ビスタ"));
					arrColor_ja.Add(new StruColor(0,81,66,"ビリヤードグリーン"));
					arrColor_ja.Add(new StruColor(0,164,143,"ビーコックグリーン"));
					arrColor_ja.Add(new StruColor(113,17,84,"ピアニー"));
					arrColor_ja.Add(new StruColor(151,185,141,"ピスタチオグリーン"));
					arrColor_ja.Add(new StruColor(237,164,158,"ピンク"));
					arrColor_ja.Add(new StruColor(139,167,118,"ピーグリーン"));
					arrColor_ja.Add(new StruColor(0,152,149,"ピーコックブルー"));
					arrColor_ja.Add(new StruColor(246,206,170,"ピーチ"));
					arrColor_ja.Add(new StruColor(219,61,42,"ファイアレッド"));
					arrColor_ja.Add(new StruColor(159,70,57,"フォイーユモルト"));
					arrColor_ja.Add(new StruColor(186,201,198,"フォッグ"));
					arrColor_ja.Add(new StruColor(119,148,91,"フォリッジグリーン"));
					arrColor_ja.Add(new StruColor(35,126,97,"フォレストグリーン"));
					arrColor_ja.Add(new StruColor(145,111,85,"フォーン"));
					arrColor_ja.Add(new StruColor(164,79,143,"フューシャ"));
					arrColor_ja.Add(new StruColor(222,130,167,"フューシャピンク"));
					arrColor_ja.Add(new StruColor(42,41,40,"フリント"));
					arrColor_ja.Add(new StruColor(234,193,162,"フレッシュ"));
					arrColor_ja.Add(new StruColor(228,198,200,"フレッシュピンク"));
					arrColor_ja.Add(new StruColor(119,83,63,"ブラウン"));
					arrColor_ja.Add(new StruColor(2,1,12,"ブラック"));
					arrColor_ja.Add(new StruColor(0,115,176,"ブルー"));
					arrColor_ja.Add(new StruColor(136,89,42,"ブロンズ"));
					arrColor_ja.Add(new StruColor(238,207,136,"ブロンド"));
					// Shares its integers with an earlier entry of a different name, so it is
					// never the first match for these values.
					arrColor_ja.Add(new StruColor(26,57,93,"プルシャンブルー"));
					arrColor_ja.Add(new StruColor(118,94,77,"ヘアーブラウン"));
					arrColor_ja.Add(new StruColor(141,82,46,"ヘイズル"));
					arrColor_ja.Add(new StruColor(126,110,164,"ヘリオトローブ"));
					arrColor_ja.Add(new StruColor(136,37,30,"ヘンナ"));
					arrColor_ja.Add(new StruColor(250,224,207,"ベビーピンク"));
					arrColor_ja.Add(new StruColor(171,219,227,"ベブーブルー"));
					arrColor_ja.Add(new StruColor(227,206,164,"ベージュ"));
					arrColor_ja.Add(new StruColor(143,209,218,"ホライズンブルー"));
					arrColor_ja.Add(new StruColor(255,255,253,"ホワイト"));
					arrColor_ja.Add(new StruColor(0,75,50,"ボトルグリーン"));
					arrColor_ja.Add(new StruColor(70,18,23,"ボルドー"));
					arrColor_ja.Add(new StruColor(221,73,82,"ポピーレッド"));
					arrColor_ja.Add(new StruColor(182,60,53,"ポンペイアンレッド"));
					arrColor_ja.Add(new StruColor(90,142,155,"ポースリンブルー"));
					arrColor_ja.Add(new StruColor(97,83,66,"マウスグレイ"));
					arrColor_ja.Add(new StruColor(227,197,152,"マシコット"));
					arrColor_ja.Add(new StruColor(215,21,126,"マジェンタ"));
					arrColor_ja.Add(new StruColor(178,150,73,"マスタード"));
					arrColor_ja.Add(new StruColor(0,147,87,"マラカイトグリーン"));
					arrColor_ja.Add(new StruColor(0,92,111,"マリンブルー"));
					arrColor_ja.Add(new StruColor(234,140,52,"マリーゴールド"));
					arrColor_ja.Add(new StruColor(80,24,24,"マルーン"));
					arrColor_ja.Add(new StruColor(186,90,149,"マロウ"));
					arrColor_ja.Add(new StruColor(226,152,59,"マンダリンオレンジ"));
					arrColor_ja.Add(new StruColor(62,40,58,"マーリー"));
					arrColor_ja.Add(new StruColor(0,21,45,"ミッドナイトブルー"));
					arrColor_ja.Add(new StruColor(135,198,147,"ミントグリーン"));
					arrColor_ja.Add(new StruColor(205,163,125,"メイズ"));
					// Again two consecutive entries share a name with different integers, and
					// first-match lookups by name return this one.
					arrColor_ja.Add(new StruColor(107,112,58,"モスグリーン"));
					arrColor_ja.Add(new StruColor(125,127,84,"モスグリーン"));
					arrColor_ja.Add(new StruColor(103,116,88,"モスグレイ"));
					arrColor_ja.Add(new StruColor(70,46,46,"モロッコ"));
					arrColor_ja.Add(new StruColor(127,91,151,"モーヴ"));
					arrColor_ja.Add(new StruColor(189,177,115,"ライムイエロー"));
					arrColor_ja.Add(new StruColor(147,204,164,"ライムグリーン"));
					arrColor_ja.Add(new StruColor(191,171,200,"ライラック"));
					arrColor_ja.Add(new StruColor(149,94,77,"ラセット"));
					arrColor_ja.Add(new StruColor(22,22,22,"ランプブラック"));
					arrColor_ja.Add(new StruColor(176,162,191,"ラヴェンダー"));
					arrColor_ja.Add(new StruColor(80,89,62,"リンカーングリーン"));
					arrColor_ja.Add(new StruColor(137,179,86,"リーフフリーン"));
					arrColor_ja.Add(new StruColor(188,51,84,"ルビーレッド"));
					arrColor_ja.Add(new StruColor(59,21,47,"レイズン"));
					arrColor_ja.Add(new StruColor(12,0,25,"レイヴン"));
					arrColor_ja.Add(new StruColor(252,230,171,"レグホーン"));
					arrColor_ja.Add(new StruColor(223,85,85,"レッド"));
					arrColor_ja.Add(new StruColor(236,223,43,"レモンいろ"));
					arrColor_ja.Add(new StruColor(255,241,86,"レモンイエロー"));
					arrColor_ja.Add(new StruColor(101,42,96,"ロイヤルパープル"));
					arrColor_ja.Add(new StruColor(28,80,147,"ロシアンブルー"));
					arrColor_ja.Add(new StruColor(120,92,43,"ローアンバー"));
					arrColor_ja.Add(new StruColor(198,114,63,"ローシェンナ"));
					arrColor_ja.Add(new StruColor(220,67,95,"ローズ"));
					arrColor_ja.Add(new StruColor(133,124,110,"ローズグレイ"));
					arrColor_ja.Add(new StruColor(233,143,147,"ローズピンク"));
					arrColor_ja.Add(new StruColor(126,13,59,"ローズマダー"));
					arrColor_ja.Add(new StruColor(224,88,129,"ローズレッド"));
					arrColor_ja.Add(new StruColor(120,43,58,"ワインレッド"));
					arrColor_ja.Add(new StruColor(101,81,146,"ヴァイオレット"));
					arrColor_ja.Add(new StruColor(111,76,55,"ヴァンダイクブラウン"));
					arrColor_ja.Add(new StruColor(225,95,72,"ヴァーミリオン"));
					arrColor_ja.Add(new StruColor(0,125,95,"ヴィリディリアン"));
					arrColor_ja.Add(new StruColor(78,157,121,"ヴェルディグリ"));
					arrColor_ja.Add(new StruColor(248,218,210,"一斤染"));
					arrColor_ja.Add(new StruColor(169,116,76,"丁字色"));
					arrColor_ja.Add(new StruColor(153,114,94,"丁字茶"));
					arrColor_ja.Add(new StruColor(255,230,21,"中黄"));
					arrColor_ja.Add(new StruColor(202,81,55,"丹色"));
					arrColor_ja.Add(new StruColor(255,255,251,"乳白色"));
					arrColor_ja.Add(new StruColor(66,59,78,"二藍"));
					arrColor_ja.Add(new StruColor(211,189,159,"亜麻色"));
					arrColor_ja.Add(new StruColor(100,61,97,"京紫"));
					arrColor_ja.Add(new StruColor(189,66,90,"今様色"));
					arrColor_ja.Add(new StruColor(56,59,53,"仙斎茶"));
					arrColor_ja.Add(new StruColor(77,44,82,"似紫"));
					arrColor_ja.Add(new StruColor(236,219,113,"刈安色"));
					arrColor_ja.Add(new StruColor(112,102,64,"利休茶"));
					arrColor_ja.Add(new StruColor(100,111,99,"利休鼠"));
					arrColor_ja.Add(new StruColor(68,75,91,"勝色"));
					arrColor_ja.Add(new StruColor(119,184,218,"勿忘草色"));
					arrColor_ja.Add(new StruColor(38,90,60,"千歳緑"));
					arrColor_ja.Add(new StruColor(119,177,161,"千草色"));
					arrColor_ja.Add(new StruColor(138,118,152,"半色"));
					arrColor_ja.Add(new StruColor(255,253,230,"卯花色"));
					arrColor_ja.Add(new StruColor(247,202,121,"卵色"));
					arrColor_ja.Add(new StruColor(255,187,0,"向日葵色"));
					arrColor_ja.Add(new StruColor(223,84,100,"唐紅"));
					arrColor_ja.Add(new StruColor(137,81,65,"団十郎茶"));
					arrColor_ja.Add(new StruColor(135,112,43,"国防色"));
					arrColor_ja.Add(new StruColor(173,103,78,"土器色"));
					arrColor_ja.Add(new StruColor(163,104,64,"土色"));
					arrColor_ja.Add(new StruColor(33,34,34,"墨"));
					arrColor_ja.Add(new StruColor(97,86,66,"媚茶"));
					arrColor_ja.Add(new StruColor(134,73,68,"小豆色"));
					arrColor_ja.Add(new StruColor(214,143,94,"小麦色"));
					arrColor_ja.Add(new StruColor(239,169,42,"山吹色"));
					arrColor_ja.Add(new StruColor(137,134,85,"山鳩色"));
					arrColor_ja.Add(new StruColor(0,112,66,"常磐賂"));
					arrColor_ja.Add(new StruColor(115,42,30,"弁柄色"));
					arrColor_ja.Add(new StruColor(48,47,43,"憲房色"));
					arrColor_ja.Add(new StruColor(173,179,103,"抹茶色"));
					arrColor_ja.Add(new StruColor(225,143,155,"撫子色"));
					arrColor_ja.Add(new StruColor(250,210,106,"支子色"));
					arrColor_ja.Add(new StruColor(91,179,181,"新橋色"));
					arrColor_ja.Add(new StruColor(0,1,19,"暗黒色"));
					arrColor_ja.Add(new StruColor(64,127,93,"木賊色"));
					arrColor_ja.Add(new StruColor(127,65,136,"本紫"));
					arrColor_ja.Add(new StruColor(221,72,39,"朱色"));
					arrColor_ja.Add(new StruColor(121,96,64,"朽葉色"));
					arrColor_ja.Add(new StruColor(67,84,149,"杜若色"));
					arrColor_ja.Add(new StruColor(231,127,104,"東雲色"));
					arrColor_ja.Add(new StruColor(106,134,85,"松葉色"));
					arrColor_ja.Add(new StruColor(227,190,136,"枯草色"));
					arrColor_ja.Add(new StruColor(238,160,87,"柑子色"));
					arrColor_ja.Add(new StruColor(147,179,122,"柳色"));
					arrColor_ja.Add(new StruColor(153,140,120,"柴色"));
					arrColor_ja.Add(new StruColor(128,78,61,"柿渋色"));
					arrColor_ja.Add(new StruColor(226,105,74,"柿色"));
					arrColor_ja.Add(new StruColor(88,39,30,"栗梅"));
					arrColor_ja.Add(new StruColor(93,41,23,"栗色"));
					arrColor_ja.Add(new StruColor(82,94,66,"根岸色"));
					arrColor_ja.Add(new StruColor(232,134,143,"桃色"));
					arrColor_ja.Add(new StruColor(143,122,71,"桑染"));
					arrColor_ja.Add(new StruColor(152,107,53,"桑茶"));
					arrColor_ja.Add(new StruColor(80,85,150,"桔梗色"));
					arrColor_ja.Add(new StruColor(252,238,235,"桜色"));
					arrColor_ja.Add(new StruColor(102,95,63,"梅幸茶"));
					arrColor_ja.Add(new StruColor(127,105,103,"梅鼠"));
					arrColor_ja.Add(new StruColor(156,72,54,"樺色"));
					arrColor_ja.Add(new StruColor(230,121,40,"橙色"));
					arrColor_ja.Add(new StruColor(123,67,52,"檜皮色"));
					arrColor_ja.Add(new StruColor(172,219,218,"水色"));
					arrColor_ja.Add(new StruColor(99,78,134,"江戸紫"));
					arrColor_ja.Add(new StruColor(171,127,92,"江戸茶"));
					arrColor_ja.Add(new StruColor(182,163,53,"油色"));
					arrColor_ja.Add(new StruColor(205,99,73,"洗朱"));
					arrColor_ja.Add(new StruColor(142,202,160,"浅緑"));
					arrColor_ja.Add(new StruColor(0,156,158,"浅葱色"));
					arrColor_ja.Add(new StruColor(95,95,59,"海松色"));
					arrColor_ja.Add(new StruColor(106,57,49,"海老茶"));
					arrColor_ja.Add(new StruColor(55,52,52,"消炭色"));
					arrColor_ja.Add(new StruColor(114,137,122,"深川鼠"));
					arrColor_ja.Add(new StruColor(0,78,45,"深緑"));
					arrColor_ja.Add(new StruColor(152,94,65,"渋紙色"));
					arrColor_ja.Add(new StruColor(70,48,66,"減紫"));
					arrColor_ja.Add(new StruColor(0,0,1,"漆黒"));
					arrColor_ja.Add(new StruColor(1,15,41,"濃紺"));
					arrColor_ja.Add(new StruColor(63,48,69,"濃色"));
					arrColor_ja.Add(new StruColor(17,35,61,"濃藍"));
					arrColor_ja.Add(new StruColor(8,0,22,"濡羽色"));
					arrColor_ja.Add(new StruColor(226,208,195,"灰桜"));
					arrColor_ja.Add(new StruColor(124,116,95,"灰汁色"));
					arrColor_ja.Add(new StruColor(239,232,215,"灰白色"));
					arrColor_ja.Add(new StruColor(100,103,102,"灰色"));
					arrColor_ja.Add(new StruColor(128,85,62,"灰茶"));
					arrColor_ja.Add(new StruColor(92,65,56,"焦茶"));
					arrColor_ja.Add(new StruColor(156,72,54,"煉瓦色"));
					arrColor_ja.Add(new StruColor(134,104,75,"煙草色"));
					arrColor_ja.Add(new StruColor(88,68,60,"煤竹色"));
					arrColor_ja.Add(new StruColor(217,93,151,"牡丹色"));
					arrColor_ja.Add(new StruColor(177,100,59,"狐色"));
					arrColor_ja.Add(new StruColor(211,58,43,"猩々緋"));
					arrColor_ja.Add(new StruColor(237,160,152,"珊瑚色"));
					arrColor_ja.Add(new StruColor(167,102,59,"琥珀色"));
					arrColor_ja.Add(new StruColor(29,65,122,"瑠璃紺"));
					arrColor_ja.Add(new StruColor(40,82,148,"瑠璃色"));
					arrColor_ja.Add(new StruColor(125,108,86,"璃寛茶"));
					arrColor_ja.Add(new StruColor(106,100,69,"生壁色"));
					arrColor_ja.Add(new StruColor(247,246,235,"生成り色"));
					arrColor_ja.Add(new StruColor(255,255,253,"白"));
					arrColor_ja.Add(new StruColor(202,227,191,"白緑"));
					arrColor_ja.Add(new StruColor(117,198,195,"白群"));
					arrColor_ja.Add(new StruColor(209,181,146,"白茶"));
					arrColor_ja.Add(new StruColor(199,230,226,"白藍色"));
					arrColor_ja.Add(new StruColor(200,112,102,"真朱"));
					arrColor_ja.Add(new StruColor(204,195,161,"砂色"));
					arrColor_ja.Add(new StruColor(213,235,231,"秘色"));
					arrColor_ja.Add(new StruColor(142,209,224,"空色"));
					arrColor_ja.Add(new StruColor(127,119,158,"竜胆色"));
					arrColor_ja.Add(new StruColor(189,66,90,"紅"));
					arrColor_ja.Add(new StruColor(234,147,149,"紅梅色"));
					arrColor_ja.Add(new StruColor(162,75,68,"紅樺色"));
					arrColor_ja.Add(new StruColor(129,50,47,"紅海老茶"));
					arrColor_ja.Add(new StruColor(219,61,54,"紅緋"));
					arrColor_ja.Add(new StruColor(196,26,65,"紅色"));
					arrColor_ja.Add(new StruColor(199,58,71,"紅赤"));
					arrColor_ja.Add(new StruColor(0,113,122,"納戸色"));
					arrColor_ja.Add(new StruColor(124,75,141,"紫"));
					arrColor_ja.Add(new StruColor(46,16,49,"紫紺"));
					arrColor_ja.Add(new StruColor(89,71,140,"紫苑色"));
					arrColor_ja.Add(new StruColor(29,49,86,"紺色"));
					arrColor_ja.Add(new StruColor(60,65,116,"紺藍"));
					arrColor_ja.Add(new StruColor(17,43,76,"紺青"));
					arrColor_ja.Add(new StruColor(199,60,46,"緋色"));
					arrColor_ja.Add(new StruColor(59,175,117,"緑"));
					arrColor_ja.Add(new StruColor(63,121,85,"緑青色"));
					arrColor_ja.Add(new StruColor(250,227,190,"練色"));
					arrColor_ja.Add(new StruColor(75,100,161,"群青色"));
					arrColor_ja.Add(new StruColor(92,125,87,"老竹色"));
					arrColor_ja.Add(new StruColor(120,122,89,"老緑"));
					arrColor_ja.Add(new StruColor(204,111,88,"肉桂色"));
					arrColor_ja.Add(new StruColor(248,216,183,"肌色"));
					arrColor_ja.Add(new StruColor(147,102,79,"胡桃色"));
					arrColor_ja.Add(new StruColor(255,255,250,"胡粉色"));
					arrColor_ja.Add(new StruColor(43,115,150,"花田色"));
					arrColor_ja.Add(new StruColor(62,90,153,"花色"));
					arrColor_ja.Add(new StruColor(87,119,47,"苔色"));
					arrColor_ja.Add(new StruColor(93,185,139,"若竹色"));
					arrColor_ja.Add(new StruColor(147,125,173,"若紫"));
					arrColor_ja.Add(new StruColor(144,177,134,"若苗色"));
					arrColor_ja.Add(new StruColor(187,211,71,"若草色"));
					arrColor_ja.Add(new StruColor(166,196,134,"若葉色"));
					arrColor_ja.Add(new StruColor(51,25,54,"茄子紺"));
					arrColor_ja.Add(new StruColor(144,135,124,"茶ねずみ"));
					arrColor_ja.Add(new StruColor(115,66,41,"茶色"));
					arrColor_ja.Add(new StruColor(98,120,66,"草色"));
					// This name appears twice in a row with different integers; later code cannot
					// treat the names in this list as keys.
					arrColor_ja.Add(new StruColor(185,116,164,"菖蒲色"));
					arrColor_ja.Add(new StruColor(93,68,138,"菖蒲色"));
					arrColor_ja.Add(new StruColor(255,235,88,"菜の花色"));
					arrColor_ja.Add(new StruColor(101,85,149,"菫色"));
					// Shares a name with the next entry, and shares its integers with an earlier
					// entry of a different name, so it is unique by neither value.
					arrColor_ja.Add(new StruColor(0,78,45,"萌葱色"));
					arrColor_ja.Add(new StruColor(0,109,77,"萌葱色"));
					arrColor_ja.Add(new StruColor(160,202,90,"萌黄"));
					arrColor_ja.Add(new StruColor(251,208,29,"蒲公英色"));
					arrColor_ja.Add(new StruColor(238,226,194,"蒸栗色"));
					arrColor_ja.Add(new StruColor(123,128,117,"薄墨色"));
					arrColor_ja.Add(new StruColor(177,92,101,"薄紅"));
					arrColor_ja.Add(new StruColor(133,117,133,"薄色"));
					arrColor_ja.Add(new StruColor(222,80,101,"薔薇色"));
					arrColor_ja.Add(new StruColor(19,74,99,"藍色"));
					arrColor_ja.Add(new StruColor(36,46,65,"藍鉄色"));
					arrColor_ja.Add(new StruColor(66,74,118,"藍錆色"));
					arrColor_ja.Add(new StruColor(85,113,119,"藍鼠"));
					arrColor_ja.Add(new StruColor(112,108,170,"藤納戸"));
					arrColor_ja.Add(new StruColor(146,141,185,"藤紫"));
					arrColor_ja.Add(new StruColor(168,173,204,"藤色"));
					arrColor_ja.Add(new StruColor(131,54,56,"蘇芳"));
					arrColor_ja.Add(new StruColor(232,130,142,"蜜柑色"));
					arrColor_ja.Add(new StruColor(168,201,155,"裏柳"));
					arrColor_ja.Add(new StruColor(111,51,16,"褐色"));
					arrColor_ja.Add(new StruColor(243,238,213,"象牙色"));
					arrColor_ja.Add(new StruColor(215,29,59,"赤"));
					arrColor_ja.Add(new StruColor(228,115,83,"赤朽葉"));
					arrColor_ja.Add(new StruColor(223,84,43,"赤橙"));
					arrColor_ja.Add(new StruColor(225,99,155,"赤紫"));
					arrColor_ja.Add(new StruColor(162,77,60,"赤茶"));
					arrColor_ja.Add(new StruColor(127,39,10,"赤銅色"));
					arrColor_ja.Add(new StruColor(111,45,33,"赤錆色"));
					arrColor_ja.Add(new StruColor(138,95,46,"路考茶"));
					arrColor_ja.Add(new StruColor(223,84,143,"躑躅色"));
					arrColor_ja.Add(new StruColor(203,133,132,"退紅"));
					arrColor_ja.Add(new StruColor(211,128,39,"金茶"));
					arrColor_ja.Add(new StruColor(219,63,43,"金赤"));
					arrColor_ja.Add(new StruColor(93,101,98,"鈍色"));
					arrColor_ja.Add(new StruColor(3,15,44,"鉄紺"));
					arrColor_ja.Add(new StruColor(6,71,57,"鉄色"));
					arrColor_ja.Add(new StruColor(25,24,23,"鉄黒"));
					arrColor_ja.Add(new StruColor(216,101,84,"鉛丹色"));
					arrColor_ja.Add(new StruColor(246,251,246,"鉛白"));
					arrColor_ja.Add(new StruColor(102,107,108,"鉛色"));
					arrColor_ja.Add(new StruColor(150,153,152,"銀鼠"));
					arrColor_ja.Add(new StruColor(7,77,89,"錆納戸"));
					arrColor_ja.Add(new StruColor(85,44,35,"錆色"));
					arrColor_ja.Add(new StruColor(134,67,55,"雀色"));
					arrColor_ja.Add(new StruColor(242,177,106,"雄黄"));
					arrColor_ja.Add(new StruColor(245,188,85,"雌黄"));
					arrColor_ja.Add(new StruColor(37,149,199,"露草色"));
					arrColor_ja.Add(new StruColor(0,145,197,"青"));
					arrColor_ja.Add(new StruColor(133,137,84,"青丹"));
					arrColor_ja.Add(new StruColor(93,173,148,"青磁色"));
					arrColor_ja.Add(new StruColor(111,178,156,"青竹色"));
					arrColor_ja.Add(new StruColor(100,74,141,"青紫"));
					arrColor_ja.Add(new StruColor(0,163,136,"青緑"));
					arrColor_ja.Add(new StruColor(36,37,80,"青褐"));
					arrColor_ja.Add(new StruColor(144,103,62,"飴色"));
					arrColor_ja.Add(new StruColor(211,182,140,"香色"));
					arrColor_ja.Add(new StruColor(167,104,75,"駱駝色"));
					arrColor_ja.Add(new StruColor(252,234,187,"鳥の子色"));
					arrColor_ja.Add(new StruColor(141,128,149,"鳩羽色"));
					arrColor_ja.Add(new StruColor(114,57,52,"鳶色"));
					arrColor_ja.Add(new StruColor(236,165,178,"鴇色"));
					arrColor_ja.Add(new StruColor(0,105,91,"鴨の羽色"));
					arrColor_ja.Add(new StruColor(131,130,61,"鶯色"));
					arrColor_ja.Add(new StruColor(91,76,37,"鶯茶"));
					arrColor_ja.Add(new StruColor(228,115,83,"黄丹"));
					arrColor_ja.Add(new StruColor(171,124,69,"黄土色"));
					arrColor_ja.Add(new StruColor(170,204,59,"黄緑"));
					arrColor_ja.Add(new StruColor(251,208,29,"黄色"));
					arrColor_ja.Add(new StruColor(208,113,68,"黄茶"));
					arrColor_ja.Add(new StruColor(225,100,43,"黄赤"));
					arrColor_ja.Add(new StruColor(214,142,49,"黄金色"));
					arrColor_ja.Add(new StruColor(2,1,12,"黒"));
					arrColor_ja.Add(new StruColor(54,37,25,"黒茶"));
					// Last entry of the _ja list, which is built fully before the _zh list is
					// started.
					arrColor_ja.Add(new StruColor(126,128,128,"鼠色"));
					// Creates the _zh list. Like the _en list, it runs in ascending order by the
					// first integer, then the second, then the third, ending at 255,255,255.
					arrColor_zh = new ArrayList();
					// This name recurs later in the list with different integers, so a name lookup
					// returns these all-zero values first.
					arrColor_zh.Add(new StruColor(0,0,0,"黑色"));
					arrColor_zh.Add(new StruColor(0,0,128,"海军色"));
					arrColor_zh.Add(new StruColor(0,0,139,"暗蓝色"));
					arrColor_zh.Add(new StruColor(0,0,205,"适中的蓝色"));
					arrColor_zh.Add(new StruColor(0,0,255,"纯蓝色"));
					arrColor_zh.Add(new StruColor(0,58,108,"绀色"));
					arrColor_zh.Add(new StruColor(0,83,68,"铁色"));
					// This entry and the next share a name but differ in value. Both are kept, and
					// their order follows the sorted integers.
					arrColor_zh.Add(new StruColor(0,88,49,"深绿色"));
					arrColor_zh.Add(new StruColor(0,100,0,"深绿色"));
					arrColor_zh.Add(new StruColor(0,108,84,"萌葱色"));
					arrColor_zh.Add(new StruColor(0,121,71,"常盘色"));
					// This name appears on several entries further down with different integers;
					// the first, lowest-valued one wins any first-match name search.
					arrColor_zh.Add(new StruColor(0,125,101,"青绿色"));
					arrColor_zh.Add(new StruColor(0,128,0,"绿色"));
					arrColor_zh.Add(new StruColor(0,128,128,"水鸭色"));
					arrColor_zh.Add(new StruColor(0,135,146,"御纳户色"));
					arrColor_zh.Add(new StruColor(0,139,139,"深青色"));
					// Shares its name with a later entry that has different integers.
					arrColor_zh.Add(new StruColor(0,154,214,"青色"));
					arrColor_zh.Add(new StruColor(0,166,172,"浅葱色"));
					arrColor_zh.Add(new StruColor(0,174,157,"青绿色"));
					arrColor_zh.Add(new StruColor(0,191,255,"深天蓝色"));
					arrColor_zh.Add(new StruColor(0,206,209,"深绿宝石色"));
					arrColor_zh.Add(new StruColor(0,250,154,"间春绿色"));
					arrColor_zh.Add(new StruColor(0,255,0,"酸橙色"));
					arrColor_zh.Add(new StruColor(0,255,127,"春绿色"));
					arrColor_zh.Add(new StruColor(0,255,255,"青色"));
					arrColor_zh.Add(new StruColor(12,33,43,"褐返色"));
					arrColor_zh.Add(new StruColor(16,43,106,"青蓝色"));
					arrColor_zh.Add(new StruColor(17,38,79,"浓蓝色"));
					arrColor_zh.Add(new StruColor(18,26,42,"青褐色"));
					arrColor_zh.Add(new StruColor(18,46,41,"锖鼠色"));
					arrColor_zh.Add(new StruColor(19,12,14,"黑色"));
					arrColor_zh.Add(new StruColor(20,91,125,"蓝色"));
					arrColor_zh.Add(new StruColor(24,29,75,"铁绀色"));
					arrColor_zh.Add(new StruColor(25,25,112,"中灰兰色"));
					arrColor_zh.Add(new StruColor(26,41,51,"蓝铁色"));
					arrColor_zh.Add(new StruColor(27,49,94,"绀青色"));
					arrColor_zh.Add(new StruColor(29,22,38,"紫黑色"));
					arrColor_zh.Add(new StruColor(29,149,63,"薄绿色"));
					arrColor_zh.Add(new StruColor(30,144,255,"闪兰色"));
					arrColor_zh.Add(new StruColor(32,178,170,"亮海蓝色"));
					arrColor_zh.Add(new StruColor(34,75,143,"琉璃绀色"));
					arrColor_zh.Add(new StruColor(34,90,31,"草色"));
					arrColor_zh.Add(new StruColor(34,139,34,"森林绿色"));
					arrColor_zh.Add(new StruColor(34,143,189,"缥色"));
					arrColor_zh.Add(new StruColor(36,104,162,"浅缥色"));
					arrColor_zh.Add(new StruColor(37,112,161,"薄缥色"));
					arrColor_zh.Add(new StruColor(37,133,166,"薄花色"));
					arrColor_zh.Add(new StruColor(39,52,43,"仙斋茶色"));
					arrColor_zh.Add(new StruColor(39,77,61,"革色"));
					arrColor_zh.Add(new StruColor(40,31,29,"黑铁色"));
					arrColor_zh.Add(new StruColor(41,48,71,"铁御纳户色"));
					arrColor_zh.Add(new StruColor(42,92,170,"琉璃色"));
					arrColor_zh.Add(new StruColor(43,68,144,"花色"));
					arrColor_zh.Add(new StruColor(43,100,71,"千岁绿色"));
					arrColor_zh.Add(new StruColor(46,58,31,"蓝海松茶色"));
					arrColor_zh.Add(new StruColor(46,139,87,"海绿色"));
					arrColor_zh.Add(new StruColor(47,39,29,"蜡色"));
					arrColor_zh.Add(new StruColor(47,79,79,"墨绿色"));
					arrColor_zh.Add(new StruColor(50,205,50,"酸橙绿色"));
					arrColor_zh.Add(new StruColor(51,163,220,"露草色"));
					arrColor_zh.Add(new StruColor(54,116,89,"木贼色"));
					arrColor_zh.Add(new StruColor(55,88,48,"麹尘色"));
					arrColor_zh.Add(new StruColor(60,54,69,"浓鼠色"));
					arrColor_zh.Add(new StruColor(60,179,113,"间海蓝色"));
					arrColor_zh.Add(new StruColor(62,65,69,"黑橡色"));
					arrColor_zh.Add(new StruColor(64,28,68,"暗红色"));
					arrColor_zh.Add(new StruColor(64,46,76,"二蓝色"));
					arrColor_zh.Add(new StruColor(64,131,94,"绿青色"));
					arrColor_zh.Add(new StruColor(64,224,208,"青绿色"));
					arrColor_zh.Add(new StruColor(65,20,69,"紫绀色"));
					arrColor_zh.Add(new StruColor(65,47,31,"涅色"));
					arrColor_zh.Add(new StruColor(65,105,225,"皇军蓝色"));
					arrColor_zh.Add(new StruColor(66,106,179,"杜若色"));
					arrColor_zh.Add(new StruColor(68,70,147,"桔梗色"));
					arrColor_zh.Add(new StruColor(69,34,74,"茄子绀色"));
					arrColor_zh.Add(new StruColor(69,73,38,"媚茶色"));
					arrColor_zh.Add(new StruColor(69,185,124,"绿色"));
					arrColor_zh.Add(new StruColor(70,69,71,"墨色"));
					arrColor_zh.Add(new StruColor(70,72,95,"胜色"));
					arrColor_zh.Add(new StruColor(70,130,180,"钢蓝色"));
					arrColor_zh.Add(new StruColor(71,45,86,"葡萄色"));
					arrColor_zh.Add(new StruColor(72,61,139,"暗灰蓝色"));
					arrColor_zh.Add(new StruColor(72,209,204,"间绿宝石色"));
					arrColor_zh.Add(new StruColor(73,78,143,"绀蓝色"));
					arrColor_zh.Add(new StruColor(74,49,19,"银煤竹色"));
					arrColor_zh.Add(new StruColor(75,0,130,"靛青色"));
					arrColor_zh.Add(new StruColor(75,47,61,"浓色"));
					arrColor_zh.Add(new StruColor(77,79,54,"青钝色"));
					arrColor_zh.Add(new StruColor(78,114,184,"群青色"));
					arrColor_zh.Add(new StruColor(79,85,85,"钝色"));
					arrColor_zh.Add(new StruColor(80,138,136,"锖浅葱色"));
					arrColor_zh.Add(new StruColor(80,183,193,"新桥色"));
					arrColor_zh.Add(new StruColor(82,95,66,"山鸠色"));
					arrColor_zh.Add(new StruColor(83,38,31,"赤褐色"));
					arrColor_zh.Add(new StruColor(84,33,29,"深绯色"));
					arrColor_zh.Add(new StruColor(84,48,68,"灭紫色"));
					arrColor_zh.Add(new StruColor(85,107,47,"橄榄土褐色"));
					arrColor_zh.Add(new StruColor(86,54,36,"黑茶色"));
					arrColor_zh.Add(new StruColor(86,69,45,"黄枯茶色"));
					arrColor_zh.Add(new StruColor(88,94,170,"桔梗色"));
					arrColor_zh.Add(new StruColor(89,76,109,"鸠羽鼠色"));
					arrColor_zh.Add(new StruColor(89,96,50,"雀茶色"));
					arrColor_zh.Add(new StruColor(92,122,41,"苔色"));
					arrColor_zh.Add(new StruColor(94,124,133,"蓝鼠色"));
					arrColor_zh.Add(new StruColor(95,60,35,"枯茶色"));
					arrColor_zh.Add(new StruColor(95,93,70,"生壁色"));
					arrColor_zh.Add(new StruColor(95,158,160,"军兰色"));
					arrColor_zh.Add(new StruColor(99,67,79,"葡萄鼠色"));
					arrColor_zh.Add(new StruColor(100,73,43,"黄栌色"));
					arrColor_zh.Add(new StruColor(100,149,237,"菊兰色"));
					arrColor_zh.Add(new StruColor(101,194,148,"若竹色"));
					arrColor_zh.Add(new StruColor(102,205,170,"间绿色"));
					arrColor_zh.Add(new StruColor(105,77,159,"菖蒲色"));
					arrColor_zh.Add(new StruColor(105,80,161,"青紫色"));
					arrColor_zh.Add(new StruColor(105,84,27,"国防色"));
					arrColor_zh.Add(new StruColor(105,105,105,"暗灰色"));
					arrColor_zh.Add(new StruColor(106,52,39,"锖色"));
					arrColor_zh.Add(new StruColor(106,90,205,"石蓝色"));
					arrColor_zh.Add(new StruColor(106,109,169,"藤纳户色"));
					arrColor_zh.Add(new StruColor(107,44,37,"栗梅色"));
					arrColor_zh.Add(new StruColor(107,71,60,"焦茶色"));
					arrColor_zh.Add(new StruColor(107,142,35,"米色"));
					arrColor_zh.Add(new StruColor(108,76,73,"煤竹色"));
					arrColor_zh.Add(new StruColor(109,88,38,"莺茶色"));
					arrColor_zh.Add(new StruColor(109,131,70,"草色"));
					arrColor_zh.Add(new StruColor(110,107,65,"海松色"));
					arrColor_zh.Add(new StruColor(111,89,156,"江户紫色"));
					arrColor_zh.Add(new StruColor(111,96,170,"紫罗兰色"));
					arrColor_zh.Add(new StruColor(111,109,133,"薄鼠色"));
					arrColor_zh.Add(new StruColor(112,86,40,"黄橡色"));
					arrColor_zh.Add(new StruColor(112,128,144,"灰石色"));
					arrColor_zh.Add(new StruColor(112,161,159,"水浅葱色"));
					arrColor_zh.Add(new StruColor(114,105,48,"利久色"));
					arrColor_zh.Add(new StruColor(114,119,123,"铅色"));
					arrColor_zh.Add(new StruColor(114,186,167,"青竹色"));
					arrColor_zh.Add(new StruColor(115,58,49,"海老茶色"));
					arrColor_zh.Add(new StruColor(115,185,162,"青磁色"));
					arrColor_zh.Add(new StruColor(116,120,124,"薄墨色"));
					arrColor_zh.Add(new StruColor(116,144,93,"松叶色"));
					arrColor_zh.Add(new StruColor(118,98,76,"空五倍子色"));
					arrColor_zh.Add(new StruColor(118,145,73,"苗色"));
					arrColor_zh.Add(new StruColor(118,190,204,"秘色"));
					arrColor_zh.Add(new StruColor(119,120,123,"灰色"));
					arrColor_zh.Add(new StruColor(119,136,153,"亮蓝灰色"));
					arrColor_zh.Add(new StruColor(119,172,152,"千草色"));
					arrColor_zh.Add(new StruColor(120,51,30,"赤铜色"));
					arrColor_zh.Add(new StruColor(120,163,85,"柳色"));
					arrColor_zh.Add(new StruColor(120,205,209,"白群色"));
					arrColor_zh.Add(new StruColor(122,23,35,"绯色"));
					arrColor_zh.Add(new StruColor(123,104,238,"间暗蓝色"));
					arrColor_zh.Add(new StruColor(123,191,234,"勿忘草色"));
					arrColor_zh.Add(new StruColor(124,133,119,"利休鼠色"));
					arrColor_zh.Add(new StruColor(124,252,0,"草绿色"));
					arrColor_zh.Add(new StruColor(125,88,134,"古代紫色"));
					arrColor_zh.Add(new StruColor(127,117,34,"伽罗色"));
					arrColor_zh.Add(new StruColor(127,184,14,"若绿色"));
					arrColor_zh.Add(new StruColor(127,255,0,"黄绿色"));
					// Two consecutive entries share a name and differ only in the third integer,
					// 170 against 212.
					arrColor_zh.Add(new StruColor(127,255,170,"碧绿色"));
					arrColor_zh.Add(new StruColor(127,255,212,"碧绿色"));
					// This name reappears later with different integers. Because the list is
					// sorted by value, the entry with the smaller first integer comes first.
					arrColor_zh.Add(new StruColor(128,0,0,"栗色"));
					arrColor_zh.Add(new StruColor(128,0,128,"紫色"));
					arrColor_zh.Add(new StruColor(128,117,44,"青丹色"));
					arrColor_zh.Add(new StruColor(128,128,0,"橄榄色"));
					arrColor_zh.Add(new StruColor(128,128,128,"灰色"));
					arrColor_zh.Add(new StruColor(129,121,54,"油色"));
					arrColor_zh.Add(new StruColor(130,104,88,"丁子茶色"));
					arrColor_zh.Add(new StruColor(132,2,40,"真红色"));
					arrColor_zh.Add(new StruColor(132,51,31,"赤锖色"));
					arrColor_zh.Add(new StruColor(132,57,0,"褐色"));
					arrColor_zh.Add(new StruColor(132,85,56,"胡桃色"));
					arrColor_zh.Add(new StruColor(132,191,150,"浅绿色"));
					arrColor_zh.Add(new StruColor(133,63,4,"焦香色"));
					arrColor_zh.Add(new StruColor(133,82,161,"紫色"));
					arrColor_zh.Add(new StruColor(134,120,146,"鸠羽色"));
					arrColor_zh.Add(new StruColor(135,72,31,"桦茶色"));
					arrColor_zh.Add(new StruColor(135,132,59,"莺色"));
					arrColor_zh.Add(new StruColor(135,206,235,"天蓝色"));
					arrColor_zh.Add(new StruColor(135,206,250,"淡蓝色"));
					arrColor_zh.Add(new StruColor(137,47,27,"弁柄色"));
					arrColor_zh.Add(new StruColor(137,106,69,"朽叶色"));
					arrColor_zh.Add(new StruColor(138,43,226,"紫罗兰色"));
					arrColor_zh.Add(new StruColor(138,46,59,"浅苏芳色"));
					arrColor_zh.Add(new StruColor(138,93,25,"饴色"));
					arrColor_zh.Add(new StruColor(138,140,142,"鼠色"));
					arrColor_zh.Add(new StruColor(139,0,0,"深红色"));
					arrColor_zh.Add(new StruColor(139,0,139,"深洋红色"));
					arrColor_zh.Add(new StruColor(139,69,19,"重褐色"));
					arrColor_zh.Add(new StruColor(140,83,27,"丁子色"));
					arrColor_zh.Add(new StruColor(142,62,31,"栗色"));
					arrColor_zh.Add(new StruColor(142,69,63,"鸢色"));
					arrColor_zh.Add(new StruColor(142,116,55,"香色"));
					arrColor_zh.Add(new StruColor(143,75,46,"茶色"));
					arrColor_zh.Add(new StruColor(143,75,56,"桧皮色"));
					arrColor_zh.Add(new StruColor(143,75,74,"小豆色"));
					arrColor_zh.Add(new StruColor(143,188,143,"暗海兰色"));
					arrColor_zh.Add(new StruColor(144,90,61,"灰茶色"));
					arrColor_zh.Add(new StruColor(144,93,29,"路考茶色"));
					arrColor_zh.Add(new StruColor(144,215,236,"空色"));
					arrColor_zh.Add(new StruColor(144,238,144,"淡绿色"));
					arrColor_zh.Add(new StruColor(145,133,151,"薄色"));
					arrColor_zh.Add(new StruColor(147,112,219,"间紫色"));
					arrColor_zh.Add(new StruColor(148,0,211,"深紫罗兰色"));
					arrColor_zh.Add(new StruColor(148,214,218,"瓮覗色"));
					arrColor_zh.Add(new StruColor(150,88,42,"狐色"));
					arrColor_zh.Add(new StruColor(151,60,63,"苏芳色"));
					arrColor_zh.Add(new StruColor(152,113,101,"梅染色"));
					arrColor_zh.Add(new StruColor(152,251,152,"苍绿色"));
					arrColor_zh.Add(new StruColor(153,50,204,"暗紫色"));
					arrColor_zh.Add(new StruColor(153,157,156,"薄钝色"));
					arrColor_zh.Add(new StruColor(154,205,50,"黄绿色"));
					arrColor_zh.Add(new StruColor(155,149,201,"藤紫色"));
					arrColor_zh.Add(new StruColor(157,144,135,"茶鼠色"));
					arrColor_zh.Add(new StruColor(160,57,57,"红海老茶色"));
					arrColor_zh.Add(new StruColor(160,82,45,"赭色"));
					arrColor_zh.Add(new StruColor(161,163,166,"银鼠色"));
					arrColor_zh.Add(new StruColor(163,207,98,"萌黄色"));
					arrColor_zh.Add(new StruColor(165,42,42,"棕色"));
					// One of several entries with this name; the one with the highest values sits
					// near the end of the list.
					arrColor_zh.Add(new StruColor(167,50,74,"红色"));
					arrColor_zh.Add(new StruColor(167,87,59,"赭色"));
					arrColor_zh.Add(new StruColor(169,169,169,"深灰色"));
					arrColor_zh.Add(new StruColor(170,33,22,"绯色"));
					arrColor_zh.Add(new StruColor(170,54,61,"银朱色"));
					arrColor_zh.Add(new StruColor(171,200,139,"若草色"));
					arrColor_zh.Add(new StruColor(172,103,103,"退红色"));
					arrColor_zh.Add(new StruColor(173,139,61,"木兰色"));
					arrColor_zh.Add(new StruColor(173,216,230,"淡蓝色"));
					arrColor_zh.Add(new StruColor(173,255,47,"黄绿色"));
					arrColor_zh.Add(new StruColor(174,80,57,"炼瓦色"));
					arrColor_zh.Add(new StruColor(174,102,66,"土器色"));
					arrColor_zh.Add(new StruColor(175,180,219,"藤色"));
					arrColor_zh.Add(new StruColor(175,223,228,"水色"));
					arrColor_zh.Add(new StruColor(175,238,238,"苍宝石绿色"));
					arrColor_zh.Add(new StruColor(176,196,222,"淡钢蓝色"));
					arrColor_zh.Add(new StruColor(176,224,230,"粉蓝色"));
					arrColor_zh.Add(new StruColor(178,34,34,"火砖色"));
					arrColor_zh.Add(new StruColor(178,44,70,"茜色"));
					arrColor_zh.Add(new StruColor(178,210,53,"黄绿色"));
					arrColor_zh.Add(new StruColor(179,66,74,"胭脂色"));
					arrColor_zh.Add(new StruColor(179,109,65,"土色"));
					arrColor_zh.Add(new StruColor(180,83,42,"代赭色"));
					arrColor_zh.Add(new StruColor(180,83,60,"赤茶色"));
					arrColor_zh.Add(new StruColor(180,83,75,"红桦色"));
					arrColor_zh.Add(new StruColor(181,67,52,"土色"));
					arrColor_zh.Add(new StruColor(182,69,51,"丹色"));
					arrColor_zh.Add(new StruColor(182,153,104,"亚麻色"));
					arrColor_zh.Add(new StruColor(183,111,64,"琥珀色"));
					arrColor_zh.Add(new StruColor(183,112,79,"骆驼色"));
					arrColor_zh.Add(new StruColor(183,186,107,"抹茶色"));
					arrColor_zh.Add(new StruColor(184,134,11,"暗金黄色"));
					arrColor_zh.Add(new StruColor(186,85,211,"间紫色"));
					arrColor_zh.Add(new StruColor(186,132,72,"黄土色"));
					arrColor_zh.Add(new StruColor(187,80,93,"现代色"));
					arrColor_zh.Add(new StruColor(188,143,143,"玫瑰棕色"));
					arrColor_zh.Add(new StruColor(189,103,88,"曙色"));
					arrColor_zh.Add(new StruColor(189,183,107,"暗黄褐色"));
					arrColor_zh.Add(new StruColor(190,215,66,"若草色"));
					arrColor_zh.Add(new StruColor(192,192,192,"银色"));
					arrColor_zh.Add(new StruColor(193,161,115,"枯色"));
					arrColor_zh.Add(new StruColor(195,126,0,"金色"));
					arrColor_zh.Add(new StruColor(198,60,38,"桦色"));
					arrColor_zh.Add(new StruColor(199,21,133,"间紫罗兰色"));
					arrColor_zh.Add(new StruColor(199,105,104,"真赭色"));
					arrColor_zh.Add(new StruColor(199,126,181,"菖蒲色"));
					arrColor_zh.Add(new StruColor(199,162,82,"芥子色"));
					arrColor_zh.Add(new StruColor(200,93,68,"桦色"));
					arrColor_zh.Add(new StruColor(200,132,0,"萱草色"));
					arrColor_zh.Add(new StruColor(201,153,121,"洗柿色"));
					arrColor_zh.Add(new StruColor(202,134,135,"薄柿色"));
					arrColor_zh.Add(new StruColor(203,197,71,"雀色"));
					arrColor_zh.Add(new StruColor(205,92,92,"印度红色"));
					arrColor_zh.Add(new StruColor(205,133,63,"秘鲁色"));
					arrColor_zh.Add(new StruColor(205,154,91,"肉色"));
					arrColor_zh.Add(new StruColor(205,230,199,"白绿色"));
					arrColor_zh.Add(new StruColor(209,146,63,"朽叶色"));
					arrColor_zh.Add(new StruColor(209,199,183,"石竹色"));
					arrColor_zh.Add(new StruColor(210,85,61,"洗朱色"));
					arrColor_zh.Add(new StruColor(210,105,30,"巧可力色"));
					arrColor_zh.Add(new StruColor(210,180,140,"茶色"));
					arrColor_zh.Add(new StruColor(211,198,166,"砂色"));
					arrColor_zh.Add(new StruColor(211,211,211,"浅灰色"));
					arrColor_zh.Add(new StruColor(211,215,212,"乳白色"));
					arrColor_zh.Add(new StruColor(213,197,159,"练色"));
					arrColor_zh.Add(new StruColor(214,79,68,"赤丹色"));
					arrColor_zh.Add(new StruColor(215,19,69,"红色"));
					arrColor_zh.Add(new StruColor(216,191,216,"蓟色"));
					arrColor_zh.Add(new StruColor(217,58,73,"红赤色"));
					arrColor_zh.Add(new StruColor(217,214,195,"灰白色"));
					arrColor_zh.Add(new StruColor(218,112,214,"淡紫色"));
					arrColor_zh.Add(new StruColor(218,118,91,"肉桂色"));
					arrColor_zh.Add(new StruColor(218,165,32,"金麒麟色"));
					arrColor_zh.Add(new StruColor(219,112,147,"苍紫罗兰色"));
					arrColor_zh.Add(new StruColor(219,206,143,"鸟子色"));
					arrColor_zh.Add(new StruColor(220,20,60,"猩红色"));
					arrColor_zh.Add(new StruColor(220,220,220,"淡灰色"));
					arrColor_zh.Add(new StruColor(221,160,221,"李子色"));
					arrColor_zh.Add(new StruColor(222,119,63,"黄茶色"));
					arrColor_zh.Add(new StruColor(222,163,44,"栀子色"));
					arrColor_zh.Add(new StruColor(222,171,138,"赤白橡色"));
					arrColor_zh.Add(new StruColor(222,184,135,"实木色"));
					arrColor_zh.Add(new StruColor(222,198,116,"淡黄色"));
					arrColor_zh.Add(new StruColor(222,203,0,"绿黄色"));
					arrColor_zh.Add(new StruColor(223,148,100,"小麦色"));
					arrColor_zh.Add(new StruColor(224,134,26,"金茶色"));
					arrColor_zh.Add(new StruColor(224,255,255,"亮青色"));
					arrColor_zh.Add(new StruColor(225,255,255,"淡青色"));
					arrColor_zh.Add(new StruColor(230,230,250,"淡紫色"));
					arrColor_zh.Add(new StruColor(234,102,166,"牡丹色"));
					arrColor_zh.Add(new StruColor(237,25,65,"赤色"));
					arrColor_zh.Add(new StruColor(238,130,238,"紫罗兰色"));
					arrColor_zh.Add(new StruColor(238,232,170,"苍麒麟色"));
					arrColor_zh.Add(new StruColor(239,65,54,"红绯色"));
					arrColor_zh.Add(new StruColor(239,91,156,"踯躅色"));
					arrColor_zh.Add(new StruColor(240,91,114,"蔷薇色"));
					arrColor_zh.Add(new StruColor(240,128,128,"淡珊瑚色"));
					arrColor_zh.Add(new StruColor(240,220,112,"刈安色"));
					arrColor_zh.Add(new StruColor(240,230,140,"黄褐色"));
					arrColor_zh.Add(new StruColor(240,248,255,"艾利斯兰色"));
					arrColor_zh.Add(new StruColor(240,255,240,"蜜色"));
					arrColor_zh.Add(new StruColor(240,255,255,"天蓝色"));
					arrColor_zh.Add(new StruColor(241,90,34,"金赤色"));
					arrColor_zh.Add(new StruColor(241,91,108,"韩红色"));
					arrColor_zh.Add(new StruColor(241,115,172,"赤紫色"));
					arrColor_zh.Add(new StruColor(242,101,34,"朱色"));
					arrColor_zh.Add(new StruColor(242,234,218,"象牙色"));
					arrColor_zh.Add(new StruColor(243,108,33,"黄赤色"));
					arrColor_zh.Add(new StruColor(243,112,75,"柿色"));
					arrColor_zh.Add(new StruColor(243,113,92,"铅丹色"));
					arrColor_zh.Add(new StruColor(243,145,169,"薄红梅色"));
					arrColor_zh.Add(new StruColor(244,121,32,"橙色"));
					arrColor_zh.Add(new StruColor(244,122,85,"黄丹色"));
					arrColor_zh.Add(new StruColor(244,164,96,"沙棕色"));
					arrColor_zh.Add(new StruColor(245,130,32,"蜜柑色"));
					arrColor_zh.Add(new StruColor(245,143,152,"桃色"));
					arrColor_zh.Add(new StruColor(245,222,179,"浅黄色"));
					arrColor_zh.Add(new StruColor(245,245,220,"米色"));
					arrColor_zh.Add(new StruColor(245,245,245,"烟白色"));
					arrColor_zh.Add(new StruColor(245,255,250,"薄荷色"));
					arrColor_zh.Add(new StruColor(246,156,159,"红梅色"));
					arrColor_zh.Add(new StruColor(246,245,236,"生成色"));
					arrColor_zh.Add(new StruColor(247,172,188,"鸨色"));
					arrColor_zh.Add(new StruColor(248,171,166,"珊瑚色"));
					arrColor_zh.Add(new StruColor(248,248,255,"幽灵白色"));
					arrColor_zh.Add(new StruColor(250,128,114,"鲜肉色"));
					arrColor_zh.Add(new StruColor(250,167,85,"柑子色"));
					arrColor_zh.Add(new StruColor(250,178,123,"杏色"));
					arrColor_zh.Add(new StruColor(250,235,215,"古董白色"));
					arrColor_zh.Add(new StruColor(250,240,230,"亚麻色"));
					arrColor_zh.Add(new StruColor(250,250,210,"亮金黄色"));
					arrColor_zh.Add(new StruColor(252,175,23,"山吹色"));
					arrColor_zh.Add(new StruColor(252,241,110,"黄檗色"));
					arrColor_zh.Add(new StruColor(253,185,51,"郁金色"));
					arrColor_zh.Add(new StruColor(253,245,230,"老花色"));
					arrColor_zh.Add(new StruColor(254,220,189,"肌色"));
					arrColor_zh.Add(new StruColor(254,238,237,"樱花色"));
					arrColor_zh.Add(new StruColor(255,0,0,"红色"));
					arrColor_zh.Add(new StruColor(255,0,255,"洋红色"));
					arrColor_zh.Add(new StruColor(255,20,147,"深粉色"));
					arrColor_zh.Add(new StruColor(255,69,0,"红橙色"));
					arrColor_zh.Add(new StruColor(255,99,71,"番茄色"));
					arrColor_zh.Add(new StruColor(255,105,180,"热粉红色"));
					arrColor_zh.Add(new StruColor(255,127,80,"珊瑚色"));
					arrColor_zh.Add(new StruColor(255,140,0,"深橙色"));
					arrColor_zh.Add(new StruColor(255,160,122,"亮肉色"));
					arrColor_zh.Add(new StruColor(255,165,0,"橙色"));
					arrColor_zh.Add(new StruColor(255,182,193,"浅粉红色"));
					arrColor_zh.Add(new StruColor(255,192,203,"粉红色"));
					arrColor_zh.Add(new StruColor(255,194,14,"向日葵色"));
					arrColor_zh.Add(new StruColor(255,206,123,"卵色"));
					// This name appears again later with higher integers, so first-match lookup by
					// name returns this entry.
					arrColor_zh.Add(new StruColor(255,212,0,"黄色"));
					arrColor_zh.Add(new StruColor(255,215,0,"金色"));
					arrColor_zh.Add(new StruColor(255,218,185,"桃色"));
					// The first of three entries with this name. The last two close the list, so a
					// name search returns this one.
					arrColor_zh.Add(new StruColor(255,222,173,"白色"));
					arrColor_zh.Add(new StruColor(255,228,181,"鹿皮色"));
					arrColor_zh.Add(new StruColor(255,228,196,"桔黄色"));
					arrColor_zh.Add(new StruColor(255,228,225,"浅玫瑰色"));
					arrColor_zh.Add(new StruColor(255,230,0,"中黄色"));
					arrColor_zh.Add(new StruColor(255,235,205,"白杏色"));
					arrColor_zh.Add(new StruColor(255,239,213,"番木色"));
					arrColor_zh.Add(new StruColor(255,240,245,"淡紫红色"));
					arrColor_zh.Add(new StruColor(255,245,238,"海贝色"));
					arrColor_zh.Add(new StruColor(255,248,220,"玉米色"));
					arrColor_zh.Add(new StruColor(255,250,205,"柠檬绸色"));
					arrColor_zh.Add(new StruColor(255,250,240,"花白色"));
					arrColor_zh.Add(new StruColor(255,250,250,"雪白色"));
					arrColor_zh.Add(new StruColor(255,254,249,"胡粉色"));
					arrColor_zh.Add(new StruColor(255,255,0,"黄色"));
					arrColor_zh.Add(new StruColor(255,255,224,"浅黄色"));
					arrColor_zh.Add(new StruColor(255,255,240,"象牙色"));
					arrColor_zh.Add(new StruColor(255,255,251,"白色"));
					// Last entry of the last list. After this line all four lists are complete,
					// before any storyboard starts.
					arrColor_zh.Add(new StruColor(255,255,255,"白色"));

					// InvalidateArrange only marks each of the six thickness radio buttons for a
					// new arrange pass. The layout system runs that pass later, so nothing here
					// waits for their final positions.
					rdoThickness1.InvalidateArrange();
					rdoThickness2.InvalidateArrange();
					rdoThickness3.InvalidateArrange();
					rdoThickness4.InvalidateArrange();
					rdoThickness5.InvalidateArrange();
					rdoThickness6.InvalidateArrange();

					// Set after the lists are filled and before the storyboards start. Like
					// Instance, it holds this control and stays set even if a later step throws.
					implementationRoot = this;

                    // 最初の設定。
                    Storyboard sb; 
                    // Chooses the opening storyboard from the start-up board mode: Windows plays
                    // sbModeWindows, Board plays sbModeBoard and Presentation plays
                    // sbModePresentation. For example, a firstBoardMode of Board looks up the key
                    // sbModeBoard in this control's Resources.
                    switch (PenTouchCommon.Cmd.firstBoardMode)
                    {
                        case MYBOARD_MODE.Windows:
                            // This is a direct cast, so a resource stored under this key that is
                            // not a Storyboard throws InvalidCastException, which reaches the
                            // catch. A key that is absent from the dictionary yields null instead.
                            sb = (Storyboard)Resources["sbModeWindows"];
                            break;
                        case MYBOARD_MODE.Board:
                            sb = (Storyboard)Resources["sbModeBoard"];
                            break;
                        case MYBOARD_MODE.Presentation:
                            sb = (Storyboard)Resources["sbModePresentation"];
                            break;
                        default:
                            // Any other MYBOARD_MODE value ends setup here, and the exception goes
                            // to the catch. At run time construction fails. In the designer the
                            // tooltips, handlers and second storyboard below are all skipped.
                            throw new InvalidOperationException();
                    }

                    // Skips Begin when the lookup returned null. Begin(this) runs the storyboard
                    // with this control as the containing object, so target names in it are
                    // resolved in this control's name scope.
                    if (sb != null)
                        sb.Begin(this);    // メインレイアウト
                    // UIElement 要素を再帰して、ツールチップ設定関数を呼び出す。
                    UseTooltipEvent(this.grdLayoutRoot);

                    // Both this handler and ElteRaA03MainMenu_IsVisibleChanged, attached further
                    // down, run on each visibility change, in the order they were attached.
                    this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(FloatingMainBottomMenu2013_IsVisibleChanged);

// Only Unchecked is attached here, so this handler runs when the line-type radio loses its check,
// not when it gains one.
rdoFuncLineType.Unchecked += new RoutedEventHandler(rdoFuncLineType_Unchecked);

// The value is read once into a local, so later changes to it do not move this menu to the other
// side.
int ProgramMainArray_Static_LiteA03 = PenTouchCommon.RegHelperCom.ProgramMainArray_Static_LiteA03;

// Only the value 1 selects the right-hand layout. Every other value, including 0 and negative
// numbers, falls through to the left-hand default.
switch(ProgramMainArray_Static_LiteA03)
{
    case 1:
        // Begin is called without the null guard used above, so this key must exist. A null lookup
        // makes Begin throw NullReferenceException, which reaches the catch like any other
        // failure.
        sb = (Storyboard)Resources["sbF6minedR"];
        sb.Begin(this);
        // AlignMode 1 pairs with sbF6minedR. In this branch the tool panel keeps the visibility it
        // has from the XAML.
        AlignMode = 1;
        // sbWingOff runs in both branches, each time after the alignment storyboard has started
        // and AlignMode has been set.
        sbWingOff();
        break;
    // The default branch covers every value except 1, so it is the layout used when the setting is
    // absent or zero.
    default:
        sb = (Storyboard)Resources["sbF6minedL"];
        sb.Begin(this);
        // AlignMode 4 pairs with sbF6minedL. For example, a value of 0 gives sbF6minedL, AlignMode
        // 4 and a hidden ToolPanel, while 1 gives sbF6minedR and AlignMode 1 with ToolPanel
        // untouched.
        AlignMode = 4;
        // Hidden only in the left-hand layout, and before sbWingOff is called.
        ToolPanel.Visibility = Visibility.Hidden;
        sbWingOff();
        break;
}

// Sets the three option panels hidden again after both storyboards have begun and sbWingOff has
// run, so any local visibility those calls assigned is replaced by Hidden.
PenOptionsPanel.Visibility = Visibility.Hidden;
EraserOptionsPanel.Visibility = Visibility.Hidden;
LineTypePanel.Visibility = Visibility.Hidden;

// IndexOf returns -1 only when the substring is absent, so any title containing ElteRaA03
// anywhere, with matching case, passes. Application.Current.MainWindow must already exist when
// this control is constructed, or this line throws into the catch.
if(Application.Current.MainWindow.Title.IndexOf("ElteRaA03")!=-1)
{
    // Only when the title contains ElteRaA03 and the key contains PenLite does the warning
    // appear. MessageBox.Show is modal, so construction waits until the user closes it.
    if((PenTouchCommon.RegHelperCom.getStrKey().IndexOf("PenLite")!=-1))
    {
        // A fixed literal with no run-time details. The key string read from RegHelperCom becomes
        // the caption of the box.
        string strMessage = "oemoem2016 error![source code search please 'oemoem2016']";
        // getStrKey is called a second time for the caption, so the caption shows the key value as
        // read at this moment.
        MessageBox.Show(strMessage, PenTouchCommon.RegHelperCom.getStrKey() , MessageBoxButton.OK, MessageBoxImage.Exclamation);
    }
}


// 通知受取
PenTouchCommon.EventCommon.Instance.Main_to_A01 += new EventHandler<RoutedEventArgs>(Instance_Main_to_A03);

// An exact, case-sensitive comparison. Only a title equal to PowerOffice2 shows rdoRunCBoard, and
// a title with any extra text hides it.
if (Application.Current.MainWindow.Title == "PowerOffice2")
{
    rdoRunCBoard.Visibility = Visibility.Visible;
}
else
{
    rdoRunCBoard.Visibility = Visibility.Hidden;
}
// These three stack panels always start hidden, whatever the title, board mode or alignment.
stpBC2T.Visibility = Visibility.Hidden;
stpBC2BPrintsOri.Visibility = Visibility.Hidden;
stpBC2BPrintsSave.Visibility = Visibility.Hidden;

// A second subscription to the same event. Delegates combine, so on each visibility change the
// handler attached earlier runs first, then this one.
this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(ElteRaA03MainMenu_IsVisibleChanged);

// As with rdoFuncLineType, only Unchecked is attached. It is attached whether rdoRunCBoard ended
// up visible or hidden above.
rdoRunCBoard.Unchecked += new RoutedEventHandler(rdoRunCBoard_Unchecked);

                }
            }
            catch (Exception contextException)
            {
                // LicenseManager.UsageMode reports Designtime when a visual designer creates the
                // control. There the error is swallowed so the designer can still show the
                // control, while at run time it propagates.
                if (System.ComponentModel.LicenseManager.UsageMode != System.ComponentModel.LicenseUsageMode.Designtime)
                {
                    // Rethrows to the creator of the control, so a failure in any step above, from
                    // the product-mode read to a missing storyboard, makes the new expression fail
                    // at run time.
                    throw contextException;
                }
            }

        }
    }
}
