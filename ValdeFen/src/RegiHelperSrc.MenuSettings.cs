using System;
using System.Globalization;
using PenTouchCommon;

namespace ValdeFen
{
    /// <summary>The settings the 2013 and EDGE menus, palettes and board controls read (HKCU\strKey).</summary>
    public partial class RegiHelperSrc
    {
        /// <summary>Default widths of the six pen thickness buttons.</summary>
        private static readonly int[] PenWidthDefaults = { 2, 4, 6, 10, 15, 20 };

        private bool m_bMovieMakerFlag;
        private double m_D3boardCustomColorPickerWidth115 = 115d;
        private int m_Angle;

        private static double ReadDouble7(string name, double defaultValue)
        {
            double value;
            if (double.TryParse(Convert.ToString(ReadValue(name, defaultValue.ToString(CultureInfo.InvariantCulture))),
                NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                return value;
            return defaultValue;
        }

        private static bool ReadBool7(string name, bool defaultValue)
        {
            return Convert.ToInt32(ReadValue(name, defaultValue ? 1 : 0)) != 0;
        }

        /// <summary>Where the main menu stands: "Bottom" (default), "Top", "Left", "Right" or "Center".</summary>
        public string ProgramMainArray
        {
            get { return Convert.ToString(ReadValue("ProgramMainArray", "Bottom")); }
            set { WriteValue("ProgramMainArray", value ?? "Bottom"); NotifyPropertyChanged("ProgramMainArray"); }
        }

        /// <summary>The edge the bottom menu docks to in this session: 2 top, 3 bottom.</summary>
        public static int ProgramMainArray_instance { get; set; } = 3;

        /// <summary>Size factor of the 2013 menus and palette (1 = designed size; the shared setting of RegHelperCom).</summary>
        public double MenuSizeRatio
        {
            get { return RegHelperCom.Instance.MenuSizeRatio; }
            set { RegHelperCom.Instance.MenuSizeRatio = value; NotifyPropertyChanged("MenuSizeRatio"); }
        }

        /// <summary>Size factor of the EDGE (UD) menus and palette (1 = designed size).</summary>
        public double MenuSizeRatioUD
        {
            get { return ReadDouble7("MenuSizeRatioUD", 1d); }
            set { WriteValue("MenuSizeRatioUD", value.ToString(CultureInfo.InvariantCulture)); NotifyPropertyChanged("MenuSizeRatioUD"); }
        }

        /// <summary>Whether the main menu closes its open panel after an action (the shared setting of RegHelperCom).</summary>
        public bool IsMainMenuAutoHide
        {
            get { return RegHelperCom.Instance.IsMainMenuAutoHide; }
            set { RegHelperCom.Instance.IsMainMenuAutoHide = value; NotifyPropertyChanged("IsMainMenuAutoHide"); }
        }

        /// <summary>Whether the floating palette starts unpinned (it closes after a choice).</summary>
        public bool CheckedPaletteAutoHide
        {
            get { return ReadBool7("CheckedPaletteAutoHide", false); }
            set { WriteValue("CheckedPaletteAutoHide", value ? 1 : 0); NotifyPropertyChanged("CheckedPaletteAutoHide"); }
        }

        /// <summary>Whether the mouse cursor is hidden over the board while it is not moved.</summary>
        public bool IsCursorAutoHide
        {
            get { return ReadBool7("IsCursorAutoHide", false); }
            set { WriteValue("IsCursorAutoHide", value ? 1 : 0); NotifyPropertyChanged("IsCursorAutoHide"); }
        }

        /// <summary>Whether the menu buttons show their hot-key tool tips.</summary>
        public bool UseTooltipInfo
        {
            get { return ReadBool7("UseTooltipInfo", true); }
            set { WriteValue("UseTooltipInfo", value ? 1 : 0); NotifyPropertyChanged("UseTooltipInfo"); }
        }

        /// <summary>The pen width of thickness button idx (1..6); other values give the first width.</summary>
        public int GetPenWidth(int idx)
        {
            if (idx < 1 || idx > PenWidthDefaults.Length)
                idx = 1;
            return Convert.ToInt32(ReadValue("PenWidth" + idx, PenWidthDefaults[idx - 1]));
        }

        /// <summary>True while the screen recording panel is open.</summary>
        public bool bMovieMakerFlag
        {
            get { return m_bMovieMakerFlag; }
            set { m_bMovieMakerFlag = value; NotifyPropertyChanged("bMovieMakerFlag"); }
        }

        /// <summary>Width of the EDGE pen colour picker before its scaling, so it shows 115 wide.</summary>
        public double D3boardCustomColorPickerWidth115
        {
            get { return m_D3boardCustomColorPickerWidth115; }
            set { m_D3boardCustomColorPickerWidth115 = value; NotifyPropertyChanged("D3boardCustomColorPickerWidth115"); }
        }

        /// <summary>Rotation (degrees) of the selection the rotate thumb turns, for its display.</summary>
        public int Angle
        {
            get { return m_Angle; }
            set { m_Angle = value; NotifyPropertyChanged("Angle"); }
        }
    }
}
