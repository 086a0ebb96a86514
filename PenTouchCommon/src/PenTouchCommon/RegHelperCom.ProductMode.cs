using System;
using System.Windows.Ink;
using ValdeFen;

namespace PenTouchCommon
{
    public partial class RegHelperCom
    {
        /// <summary>
        /// The product (edition) the installation runs as; it picks the menus, palettes and
        /// features. PM_ANONYMOUS is an installation that names no product.
        /// </summary>
        public enum enumProductMode
        {
            PM_ANONYMOUS = 0,
            Basic,
            Pen2013,
            PenLite,
            PenLited2012,
            PenLited2015,
            PenLited2016,
            PenPower,
            Penclass,
            PenEdgeUD,
            EDGE,
            EdgePen,
            A03,
            ElteRa2016,
            ElteRaA01,
            ePT2016,
            ePTL,
            ePTS2016,
            eSB2016,
            eScribo2016,
            PenTouch_A01,
            PenTouch_B01,
            PenTouch_W01,
            PowerIWB,
            PowerIWB_Basic,
            PowerScribo,
            PowerScribo360,
            PowerScriboHWP,
            PowerScribo_Basic,
            PowerOffice,
            PowerMeetingV2016Enterprise,
            PPSViewer,
            PRODUCT_MODE_POWERFOOTPEN,
            PRODUCTMODE_D007,
            PRODUCTMODE_D008,
            Quadavio,
            SBMODE,
            ValdeFen2017,
            ValdeFen2018,
            WritingSoftware2016,
            WritingSoftwareClass,
            WritingSoftwareV2016Lite,
            WritingSoftwareV2017Standard,
            dolPing,
            pdMode,
            whitePen,
            whitePenH
        }

        /// <summary>
        /// The product mode of this installation: the registry value ProductMode (its name, e.g.
        /// "ValdeFen2018"); a missing or unknown name gives PM_ANONYMOUS.
        /// </summary>
        public static enumProductMode getProductMode()
        {
            string name = Convert.ToString(PowerInkConfig.ReadOrInit("ProductMode", enumProductMode.PM_ANONYMOUS.ToString()));
            if (Array.IndexOf(Enum.GetNames(typeof(enumProductMode)), name) > -1)
                return (enumProductMode)Enum.Parse(typeof(enumProductMode), name);
            return enumProductMode.PM_ANONYMOUS;
        }

        // Kept as object so that the class loads without WPF (the COM port code runs under Mono).
        static object mainPaletteDrawingAttributes;

        /// <summary>Pen colour and width of the main palette, shared by every menu and palette.</summary>
        public static DrawingAttributes MainPaletteDrawingAttributes
        {
            get
            {
                if (mainPaletteDrawingAttributes == null)
                    mainPaletteDrawingAttributes = new DrawingAttributes();
                return (DrawingAttributes)mainPaletteDrawingAttributes;
            }
        }

        /// <summary>Whether the main palette keeps several pens on at once.</summary>
        public bool MainPaletteIsMultiOn { get; set; }

        /// <summary>Whether the board is in selection mode (mirrored from the canvas editing mode).</summary>
        public bool IsSelectingMode { get; set; }

        /// <summary>Whether the screen board is shown (mirrored from the program's settings).</summary>
        public bool IsScreenBoardVisible { get; set; }

        /// <summary>Whether the screen navigator popup is shown.</summary>
        public bool IsScreenNaviVisible { get; set; }

        /// <summary>Whether the visual eraser is shown.</summary>
        public bool IsVisualEraserVisible { get; set; }

        /// <summary>The browser the WebRTC meeting opens in: the kept setting WebRTCBrowserPath ("" or a date when none was found).</summary>
        public string WebRTCBrowserPath
        {
            get { return Convert.ToString(PowerInkConfig.ReadOrInit("WebRTCBrowserPath", "")); }
            set { PowerInkConfig.Write("WebRTCBrowserPath", value); }
        }

        /// <summary>The address of the WebRTC meeting: the kept setting UserWebRTC_URL.</summary>
        public string UserWebRTC_URL
        {
            get { return Convert.ToString(PowerInkConfig.ReadOrInit("UserWebRTC_URL", "https://meeting.example/")); }
            set { PowerInkConfig.Write("UserWebRTC_URL", value); }
        }
    }
}
