using System;

namespace ValdeFen
{
    public static partial class PowerInkConfig
    {
        /// <summary>The page navigator stays open after a page is chosen (registry PageExplorerStayOpen, off by default).</summary>
        public static bool PageExplorerStayOpen
        {
            get { return Convert.ToInt32(ReadOrInit("PageExplorerStayOpen", 0)) != 0; }
            set { Write("PageExplorerStayOpen", value ? 1 : 0); }
        }

        /// <summary>The page thumbnails show the live canvas (registry UseVisualBrushInPageExplorer, off by default).</summary>
        public static bool UseVisualBrushInPageExplorer
        {
            get { return Convert.ToInt32(ReadOrInit("UseVisualBrushInPageExplorer", 0)) != 0; }
            set { Write("UseVisualBrushInPageExplorer", value ? 1 : 0); }
        }
    }
}
