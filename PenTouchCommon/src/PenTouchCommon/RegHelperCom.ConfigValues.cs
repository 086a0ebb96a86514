using System;
using System.IO;
using System.Windows.Media;
using ValdeFen;

namespace PenTouchCommon
{
    /// <summary>
    /// The settings window's shared values beside RegHelperCom.BoardState: the two extra dynamic colours,
    /// the A03 menu font size and the UClass agent's name.
    /// </summary>
    public partial class RegHelperCom
    {
        public Color DynamicColor11 { get { return ReadColor("DynamicColor11", Colors.White); } set { PowerInkConfig.Write("DynamicColor11", value.ToString()); Notify("DynamicColor11"); } }
        public Color DynamicColor12 { get { return ReadColor("DynamicColor12", Colors.Orange); } set { PowerInkConfig.Write("DynamicColor12", value.ToString()); Notify("DynamicColor12"); } }

        /// <summary>Font size of the A03 menu texts (8 to 30).</summary>
        public int FontSizeA03
        {
            get { return Convert.ToInt32(PowerInkConfig.ReadOrInit("FontSizeA03", 12)); }
            set { PowerInkConfig.Write("FontSizeA03", value); }
        }

        /// <summary>The UClass agent program: its full path, or its file name (e.g. "UClassAgent.exe").</summary>
        public string getUClassAgentExeName(bool full)
        {
            string path = getUClassAgentName(true);
            return full ? path : Path.GetFileName(path);
        }
    }
}
