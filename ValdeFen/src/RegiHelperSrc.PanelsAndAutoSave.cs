/*
 * Persists per-user settings under the HKCU subkey named by strKey and exposes them as bindable
 * properties of RegiHelperSrc, along with panel visibility and toggle state. Most registry-backed
 * getters read the value once into a cached field and fall back to a default when it is absent;
 * several write that default back through their own setter. Setters open the key writable, create
 * it if missing, write the value, update the cache and raise NotifyPropertyChanged. The auto-save
 * setting is a small bit field held in one integer, and the PTModeAutoSave1/2/4/6/7 flags read and
 * change single bits of it through the PTModeAutoSave property, so every flag change reaches the
 * registry. Visibility properties store a WPF Visibility and mirror it into a boolean flag, either
 * on this class or on the shared RegHelperCom instance.
 */
using System;
using System.ComponentModel;
using System.Windows;

using Microsoft.Win32;

using System.Windows.Media;

using System.Windows.Threading;
using System.Windows.Controls;

namespace ValdeFen
{
    public partial class RegiHelperSrc : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing field for PTModeAutoSave. It starts at 0, which is outside the accepted 8–15
        /// range, so the first read of PTModeAutoSave always goes to the registry.
        /// </summary>
        internal int mPTModeAutoSave;

        /// <summary>
        /// Monitor selection is stored under a value name that depends on ProductMode. The getter
        /// and setter repeat the same three-way mapping, so a new product mode must be added to
        /// both or reads and writes will use different registry values.
        /// </summary>
        public int MonitorIndex
        {
            get
            {
                // The cache stays empty until the first read or write; after that the getter no
                // longer touches the registry.
                if (mMonitorIndex == null)
                {
                    // The key is opened read-only here. If the subkey does not exist it is
                    // created, so the GetValue calls below always have a key.
                    RegistryKey monitorReg = Registry.CurrentUser.OpenSubKey(strKey);
                    if (monitorReg == null)
                    {
                        monitorReg = Registry.CurrentUser.CreateSubKey(strKey);
                    }

                    string value = "";
                    object objTemp = "";
                    if (ProductMode == PenTouchCommon.RegHelperCom.enumProductMode.ePTL)
                    {
                        objTemp = monitorReg.GetValue("MonitorIndex_Lite", "");
                    }
                    else if (ProductMode == PenTouchCommon.RegHelperCom.enumProductMode.ePT2016 || ProductMode == PenTouchCommon.RegHelperCom.enumProductMode.eSB2016 || ProductMode == PenTouchCommon.RegHelperCom.enumProductMode.ePTS2016 || ProductMode == PenTouchCommon.RegHelperCom.enumProductMode.eScribo2016)
                    {
                        objTemp = monitorReg.GetValue("MonitorIndex_2016", "");
                    }
                    else
                    {
                        objTemp = monitorReg.GetValue("MonitorIndex", "");
                    }
                    // A missing value comes back as the default "", so ToString() yields "" and
                    // the fallback below applies.
                    value = objTemp.ToString();
                    if (value == "")
                    {
                        // With no stored value, monitor 1 is used and written back through the
                        // setter. The setter also fills the cache and raises a change notification
                        // before this getter returns.
                        value = "1";
                        MonitorIndex = System.Convert.ToInt32(value);
                    }

                    mMonitorIndex = System.Convert.ToInt32(value);
                }
                return (int)mMonitorIndex;
            }
            set
            {
                // Opened with write access because SetValue needs it.
                RegistryKey monitorReg = Registry.CurrentUser.OpenSubKey(strKey, true);
                if (monitorReg == null)
                {
                    monitorReg = Registry.CurrentUser.CreateSubKey(strKey);
                }
                if (ProductMode == PenTouchCommon.RegHelperCom.enumProductMode.ePTL)
                {
                    monitorReg.SetValue("MonitorIndex_Lite", value);
                }
                else if (ProductMode == PenTouchCommon.RegHelperCom.enumProductMode.ePT2016 || ProductMode == PenTouchCommon.RegHelperCom.enumProductMode.eSB2016 || ProductMode == PenTouchCommon.RegHelperCom.enumProductMode.ePTS2016 || ProductMode == PenTouchCommon.RegHelperCom.enumProductMode.eScribo2016)
                {
                    monitorReg.SetValue("MonitorIndex_2016", value);
                }
                else
                {
                    monitorReg.SetValue("MonitorIndex", value);
                }

                // Updating the cache means later reads do not go back to the registry.
                mMonitorIndex = value;
                NotifyPropertyChanged("MonitorIndex");
            }
        }
        /// <summary>
        /// Static setting shared by all instances. Unlike the instance properties, its setter
        /// raises no change notification, so bindings are not refreshed when it changes.
        /// </summary>
        public static int ScrollbarsUse
        {
            get
            {
                if (mScrollbarsUse == null)
                {
                    RegistryKey scrollbarsReg = Registry.CurrentUser.OpenSubKey(strKey);
                    if (scrollbarsReg == null)
                    {
                        scrollbarsReg = Registry.CurrentUser.CreateSubKey(strKey);
                    }
                    string value = "";
                    object objTemp = scrollbarsReg.GetValue("ScrollbarsUse", ""); 
                    value = objTemp.ToString();
                    // A missing value defaults to 0 and is persisted through the setter on the
                    // first read.
                    if (value == "")
                    {
                        value = "0";
                        ScrollbarsUse = System.Convert.ToInt32(value);
                    }

                    mScrollbarsUse = System.Convert.ToInt32(value);
                }
                return (int)mScrollbarsUse;
            }
            set
            {
                RegistryKey scrollbarsReg = Registry.CurrentUser.OpenSubKey(strKey, true);
                if (scrollbarsReg == null)
                {
                    scrollbarsReg = Registry.CurrentUser.CreateSubKey(strKey);
                }

                scrollbarsReg.SetValue("ScrollbarsUse", value);

                mScrollbarsUse = value;
            }
        }
        /// <summary>
        /// Test-mode flag. When no value is stored, the getter uses False but does not write that
        /// default back, unlike the palette flags below.
        /// </summary>
        public bool TestMode
        {
            get
            {
                if (mTestMode == null)
                {
                    RegistryKey monitorReg = Registry.CurrentUser.OpenSubKey(strKey);
                    if (monitorReg == null)
                    {
                        monitorReg = Registry.CurrentUser.CreateSubKey(strKey);
                    }
                    // The stored value is read as text and parsed by Convert.ToBoolean, so a
                    // stored "True" gives true.
                    string value = (string)monitorReg.GetValue("TestMode", "");
                    if (value == "")
                    {
                        value = "False";
                    }

                    mTestMode = Convert.ToBoolean(value);
                }
                return (bool)mTestMode;
            }
            set
            {
                RegistryKey monitorReg = Registry.CurrentUser.OpenSubKey(strKey, true);
                if (monitorReg == null)
                {
                    monitorReg = Registry.CurrentUser.CreateSubKey(strKey);
                }
                monitorReg.SetValue("TestMode", value);
                mTestMode = value;
                NotifyPropertyChanged("TestMode");
            }
        }
        /// <summary>
        /// Navigation arrow state. The setter also notifies ScrNaviRightImage, because that image
        /// is computed from this flag.
        /// </summary>
        public bool isRightAble
        {
            get { return mIsRightAble; }
            set { mIsRightAble = value; NotifyPropertyChanged("isRightAble"); NotifyPropertyChanged("ScrNaviRightImage"); }
        }
        /// <summary>
        /// Same pattern as isRightAble, driving ScrNaviBottomImage.
        /// </summary>
        public bool isDownAble
        {
            get { return mIsDownAble; }
            set { mIsDownAble = value; NotifyPropertyChanged("isDownAble"); NotifyPropertyChanged("ScrNaviBottomImage"); }
        }
        /// <summary>
        /// The scale-fix and selection-expansion toggles follow the same pattern, and each one
        /// notifies its own image property.
        /// </summary>
        public bool isScaleFixMode
        {
            get { return mScaleFixMode; }
            set { mScaleFixMode = value; NotifyPropertyChanged("isScaleFixMode"); NotifyPropertyChanged("ScaleFixModeImage"); }
        }
        public bool isSelectionAreaExpantion
        {
            get { return mSelectionAreaExpantion; }
            set { mSelectionAreaExpantion = value; NotifyPropertyChanged("isSelectionAreaExpantion"); NotifyPropertyChanged("SelectionAreaExpantionImage"); }
        }
        /// <summary>
        /// Images are recomputed on every read. The "2" bitmap name is used when the direction is
        /// available and the "1" name otherwise, so a binding updates only after the matching flag
        /// setter raises its notification.
        /// </summary>
        public ImageSource ScrNaviRightImage { get { if (isRightAble) { return PowerInkWindow.Bitmap2ImageSource("scrNaviArrowRight2", ""); } else { return PowerInkWindow.Bitmap2ImageSource("scrNaviArrowRight1", ""); } } }
        public ImageSource ScrNaviBottomImage { get { if (isDownAble) { return PowerInkWindow.Bitmap2ImageSource("scrNaviArrowBottom2", ""); } else { return PowerInkWindow.Bitmap2ImageSource("scrNaviArrowBottom1", ""); } } }
        /// <summary>
        /// The "on" bitmap is shown while the mode is active.
        /// </summary>
        public ImageSource ScaleFixModeImage { get { if (isScaleFixMode) { return PowerInkWindow.Bitmap2ImageSource("scalefixmodeon", ""); } else { return PowerInkWindow.Bitmap2ImageSource("scalefixmode", ""); } } }
        public ImageSource SelectionAreaExpantionImage { get { if (isSelectionAreaExpantion) { return PowerInkWindow.Bitmap2ImageSource("dragexpansionon", ""); } else { return PowerInkWindow.Bitmap2ImageSource("dragexpansion", ""); } } }
        /// <summary>
        /// Palette opened by a long tap. It defaults to True when unset, and that default is
        /// persisted on the first read.
        /// </summary>
        public bool AllowPaletteByLongTab
        {
            get
            {
                if (mAllowPaletteByLongTab == null)
                {
                    RegistryKey allowPaletteByLongTabReg = Registry.CurrentUser.OpenSubKey(strKey);
                    if (allowPaletteByLongTabReg == null)
                    {
                        allowPaletteByLongTabReg = Registry.CurrentUser.CreateSubKey(strKey);
                    }
                    string value = (string)allowPaletteByLongTabReg.GetValue("AllowPaletteByLongTab", "");
                    if (value == "")
                    {
                        value = "True";
                        AllowPaletteByLongTab = System.Convert.ToBoolean(value);
                    }

                    mAllowPaletteByLongTab = Convert.ToBoolean(value);
                }
                return (bool)mAllowPaletteByLongTab;
            }
            set
            {
                RegistryKey monitorReg = Registry.CurrentUser.OpenSubKey(strKey, true);
                if (monitorReg == null)
                {
                    monitorReg = Registry.CurrentUser.CreateSubKey(strKey);
                }
                monitorReg.SetValue("AllowPaletteByLongTab", value);
                mAllowPaletteByLongTab = value;
                NotifyPropertyChanged("AllowPaletteByLongTab");
            }
        }
        /// <summary>
        /// Same lazy read and write-back as AllowPaletteByLongTab, also defaulting to True.
        /// </summary>
        public bool AllowPaletteGesture
        {
            get
            {
                if (mAllowPaletteGesture == null)
                {
                    RegistryKey allowPaletteGesture = Registry.CurrentUser.OpenSubKey(strKey);
                    if (allowPaletteGesture == null)
                    {
                        allowPaletteGesture = Registry.CurrentUser.CreateSubKey(strKey);
                    }
                    string value = (string)allowPaletteGesture.GetValue("AllowPaletteGesture", "");
                    if (value == "")
                    {
                        value = "True";
                        AllowPaletteGesture = System.Convert.ToBoolean(value);
                    }

                    mAllowPaletteGesture = Convert.ToBoolean(value);
                }
                return (bool)mAllowPaletteGesture;
            }
            set
            {
                RegistryKey allowPaletteGesture = Registry.CurrentUser.OpenSubKey(strKey, true);
                if (allowPaletteGesture == null)
                {
                    allowPaletteGesture = Registry.CurrentUser.CreateSubKey(strKey);
                }
                allowPaletteGesture.SetValue("AllowPaletteGesture", value);
                mAllowPaletteGesture = value;
                NotifyPropertyChanged("AllowPaletteGesture");
            }
        }
        /// <summary>
        /// Cached in mAllowPaletteByTwoFingerTab but stored under the registry value
        /// AllowPaletteByTwoFingerTab2013. It defaults to False, which is persisted on the first
        /// read.
        /// </summary>
        public bool AllowPaletteByTwoFingerTab2013
        {
            get
            {
                if (mAllowPaletteByTwoFingerTab == null)
                {
                    RegistryKey AllowPaletteByTwoFingerTab2013Reg = Registry.CurrentUser.OpenSubKey(strKey);
                    if (AllowPaletteByTwoFingerTab2013Reg == null)
                    {
                        AllowPaletteByTwoFingerTab2013Reg = Registry.CurrentUser.CreateSubKey(strKey);
                    }
                    string value = (string)AllowPaletteByTwoFingerTab2013Reg.GetValue("AllowPaletteByTwoFingerTab2013", "");
                    if (value == "")
                    {
                        value = "False";
                        AllowPaletteByTwoFingerTab2013 = System.Convert.ToBoolean(value);
                    }
                    mAllowPaletteByTwoFingerTab = Convert.ToBoolean(value);
                }
                return (bool)mAllowPaletteByTwoFingerTab;
            }
            set
            {
                RegistryKey monitorReg = Registry.CurrentUser.OpenSubKey(strKey, true);
                if (monitorReg == null)
                {
                    monitorReg = Registry.CurrentUser.CreateSubKey(strKey);
                }
                monitorReg.SetValue("AllowPaletteByTwoFingerTab2013", value);
                mAllowPaletteByTwoFingerTab = value;
                NotifyPropertyChanged("AllowPaletteByTwoFingerTab2013");
            }
        }
        /// <summary>
        /// The getter branches on the cached value rather than on a null check. A cached value from
        /// 1 to 99 triggers a registry read. A value below 1 forces 0 into both the cache and the
        /// registry. A value of 100 or more is returned as is, with no registry access.
        /// </summary>
        public int StrokeBreakOutUnit
        {
            get
            {
                if (mStrokeBreakOutUnit < 100 && mStrokeBreakOutUnit > 0)
                {
                    RegistryKey h_reg = Registry.CurrentUser.OpenSubKey(strKey, true);
                    if (h_reg == null)
                    {
                        h_reg = Registry.CurrentUser.CreateSubKey(strKey);
                    }
                    // A missing value reads as the default 0, which is then written so the value
                    // exists afterwards.
                    int val = (int)h_reg.GetValue("StrokeBreakOutUnit", 0);
                    if (val == 0)
                    {
                        h_reg.SetValue("StrokeBreakOutUnit", val);
                    }
                    else
                    {
                        int nTemp = 0;
                        try { nTemp = Convert.ToInt32(val); }
                        catch (FormatException) { nTemp = 2; }
                        // A stored value from 1 to 99 is replaced by 0, here and in the registry;
                        // values of 100 or more are kept. For example, with 50 cached and 30
                        // stored, the getter returns 0 and stores 0; with 150 stored, it returns
                        // 150.
                        if (nTemp < 100 && nTemp > 0)
                        {
                            val = 0;
                            h_reg.SetValue("StrokeBreakOutUnit", val);
                        }
                    }
                    // Caches the result of the checks above, so the next read takes the branch
                    // that matches this value.
                    mStrokeBreakOutUnit = Convert.ToInt32(val);
                }
                else if (mStrokeBreakOutUnit < 1)
                {
                    // Values below 1, including negatives, are normalised to 0 and persisted.
                    RegistryKey h_reg = Registry.CurrentUser.OpenSubKey(strKey, true);
                    if (h_reg == null)
                    {
                        h_reg = Registry.CurrentUser.CreateSubKey(strKey);
                    }
                    mStrokeBreakOutUnit = 0;
                    h_reg.SetValue("StrokeBreakOutUnit", mStrokeBreakOutUnit);
                }
                return mStrokeBreakOutUnit;
            }
            set
            {
                RegistryKey h_reg = Registry.CurrentUser.OpenSubKey(strKey, true);
                if (h_reg == null)
                {
                    h_reg = Registry.CurrentUser.CreateSubKey(strKey);
                }

                // Any value is written unchanged; all range handling lives in the getter.
                h_reg.SetValue("StrokeBreakOutUnit", value);

                mStrokeBreakOutUnit = value;

                NotifyPropertyChanged("StrokeBreakOutUnit");
            }
        }
        /// <summary>
        /// Auto-save setting held as a bit field. Bit 8 is expected to be set, and bits 1, 2 and 4
        /// are the individual options, so valid values run from 8 (nothing selected) to 15
        /// (everything selected).
        /// </summary>
        public int PTModeAutoSave
        {
            get
            {
                // Any cached value outside 8–15, including the initial 0, triggers a registry read
                // and repair. A value in range is returned straight from the cache.
                if (mPTModeAutoSave < 8 || mPTModeAutoSave > 15)
                {
                    RegistryKey h_reg = Registry.CurrentUser.OpenSubKey(strKey, true);
                    if (h_reg == null)
                    {
                        h_reg = Registry.CurrentUser.CreateSubKey(strKey);
                    }
                    // A missing value reads as 9 (bit 8 plus option 1), which is then written so
                    // the value exists afterwards.
                    int val = (int)h_reg.GetValue("PTModeAutoSave", 9);
                    if (val == 9)
                    {
                        h_reg.SetValue("PTModeAutoSave", val);
                    }
                    else
                    {
                        int nTemp = 9;
                        try { nTemp = Convert.ToInt32(val); }
                        catch (FormatException) { nTemp = -1; }
                        // Stored values outside 8–15 are reset to 9 and persisted. For example, 20
                        // becomes 9, while 12 is kept and cached as 12.
                        if (nTemp < 8 || nTemp > 15)
                        {
                            val = 9;
                            h_reg.SetValue("PTModeAutoSave", val);
                        }
                    }
                    // Caches the repaired or stored value; once it is in range, later reads skip
                    // the registry.
                    mPTModeAutoSave = Convert.ToInt32(val);
                }
                return mPTModeAutoSave;
            }
            set
            {
                RegistryKey h_reg = Registry.CurrentUser.OpenSubKey(strKey, true);
                if (h_reg == null)
                {
                    h_reg = Registry.CurrentUser.CreateSubKey(strKey);
                }

                // The setter does no range check. The flag setters below keep bit 8 set so that
                // their results stay within 8–15.
                h_reg.SetValue("PTModeAutoSave", value);

                mPTModeAutoSave = value;

                NotifyPropertyChanged("PTModeAutoSave");
            }
        }
        /// <summary>
        /// Option bit 1. The getter goes through PTModeAutoSave, so it can trigger the registry
        /// repair on first use.
        /// </summary>
        public bool PTModeAutoSave1
        {
            get { return ((PTModeAutoSave & 1) == 1); }
            // Each assignment to PTModeAutoSave below writes the registry and raises a
            // notification, so one toggle can write twice. For example, from 9, setting false
            // clears bit 1 with XOR to give 8, and OR 8 then leaves 8.
            set
            {
                if (value == true)
                {
                    PTModeAutoSave = (PTModeAutoSave | 1);
                }
                else
                {
                    // XOR is applied only when the bit is set, because XOR on a clear bit would
                    // set it.
                    if ((PTModeAutoSave & 1) == 1)
                    {
                        PTModeAutoSave = PTModeAutoSave ^ 1;
                    }
                }
                // ORing in bit 8 after the change keeps the result within the 8–15 range the
                // getter accepts.
                PTModeAutoSave = PTModeAutoSave | 8;

                // PTModeAutoSave7 reads bit 1, so it is notified as well.
                NotifyPropertyChanged("PTModeAutoSave1");
                NotifyPropertyChanged("PTModeAutoSave7");
            }
        }
        /// <summary>
        /// Option bit 2. Changing it also affects the combined PTModeAutoSave6 and PTModeAutoSave7
        /// flags, which are notified after the update.
        /// </summary>
        public bool PTModeAutoSave2
        {
            get { return ((PTModeAutoSave & 2) == 2); }
            set
            {
                if (value == true)
                {
                    PTModeAutoSave = (PTModeAutoSave | 2);
                }
                else
                {
                    if ((PTModeAutoSave & 2) == 2)
                    {
                        PTModeAutoSave = PTModeAutoSave ^ 2;
                    }
                }
                PTModeAutoSave = PTModeAutoSave | 8;
                NotifyPropertyChanged("PTModeAutoSave2");
                NotifyPropertyChanged("PTModeAutoSave6");
                NotifyPropertyChanged("PTModeAutoSave7");
            }
        }
        /// <summary>
        /// Option bit 4, handled the same way as bit 2.
        /// </summary>
        public bool PTModeAutoSave4
        {
            get { return ((PTModeAutoSave & 4) == 4); }
            set
            {
                if (value == true)
                {
                    PTModeAutoSave = (PTModeAutoSave | 4);
                }
                else
                {
                    if ((PTModeAutoSave & 4) == 4)
                    {
                        PTModeAutoSave = PTModeAutoSave ^ 4;
                    }
                }
                PTModeAutoSave = PTModeAutoSave | 8;
                NotifyPropertyChanged("PTModeAutoSave4");
                NotifyPropertyChanged("PTModeAutoSave6");
                NotifyPropertyChanged("PTModeAutoSave7");
            }
        }
        /// <summary>
        /// Combined flag that is true only when bits 2 and 4 are both set. Setting it true sets
        /// both; setting it false clears whichever are set. For example, 15 set to false becomes
        /// 13, then 9, and OR 8 leaves 9; 9 set to true becomes 15.
        /// </summary>
        public bool PTModeAutoSave6
        {
            get { return (PTModeAutoSave & 6) == 6; }
            set
            {
                if (value == true)
                {
                    PTModeAutoSave = (PTModeAutoSave | 6);
                }
                else
                {
                    if ((PTModeAutoSave & 2) == 2)
                    {
                        PTModeAutoSave = PTModeAutoSave ^ 2;
                    }
                    if ((PTModeAutoSave & 4) == 4)
                    {
                        PTModeAutoSave = PTModeAutoSave ^ 4;
                    }
                }
                PTModeAutoSave = PTModeAutoSave | 8;
                // The individual flags 2 and 4 are notified along with 6 and 7, since all of them
                // read the bits changed here.
                NotifyPropertyChanged("PTModeAutoSave2");
                NotifyPropertyChanged("PTModeAutoSave4");
                NotifyPropertyChanged("PTModeAutoSave6");
                NotifyPropertyChanged("PTModeAutoSave7");
            }
        }
        /// <summary>
        /// Plain stored visibilities, with no notification and no mirrored flag.
        /// </summary>
        public System.Windows.Visibility floatingMainBottomMenuVisible
        {
            get { return m_floatingMainBottomMenuVisible; }
            set { m_floatingMainBottomMenuVisible = value; }
        }

        public System.Windows.Visibility floatingMainBottomMenuEdgeUDVisible
        {
            get { return m_floatingMainBottomMenuEdgeUDVisible; }
            set { m_floatingMainBottomMenuEdgeUDVisible = value; }
        }
        public System.Windows.Visibility floatingMainBottomMenu2013Visible
        {
            get { return m_floatingMainBottomMenu2013Visible; }
            set { m_floatingMainBottomMenu2013Visible = value; }
        }

        /// <summary>
        /// Mirrors the visibility into IsScreenRecVisible. Only Visible maps to true, so Hidden and
        /// Collapsed both give false. No notification is raised for screenRecVisible itself.
        /// </summary>
        public System.Windows.Visibility screenRecVisible
        {
            get { return m_screenRecVisible; }
            set
            {
                m_screenRecVisible = value;
                if (value == System.Windows.Visibility.Visible)
                {
                    IsScreenRecVisible = true;
                }
                else
                {
                    IsScreenRecVisible = false;
                }
            }
        }

        /// <summary>
        /// Same mirroring, but the flag lives on the shared PenTouchCommon.RegHelperCom instance
        /// rather than on this class, so other code reading that instance sees the change.
        /// </summary>
        public System.Windows.Visibility screenNaviPopupVisible
        {
            get { return m_screenNaviPopupVisible; }
            set
            {
                m_screenNaviPopupVisible = value;
                if (value == System.Windows.Visibility.Visible)
                {
                    PenTouchCommon.RegHelperCom.Instance.IsScreenNaviVisible = true;
                }
                else
                {
                    PenTouchCommon.RegHelperCom.Instance.IsScreenNaviVisible = false;
                }
            }
        }
        /// <summary>
        /// Like screenNaviPopupVisible, mirrored into the shared instance's IsScreenBoardVisible
        /// flag.
        /// </summary>
        public System.Windows.Visibility screenBoardVisible
        {
            get { return m_screenBoardVisible; }
            set
            {
                m_screenBoardVisible = value;
                if (value == System.Windows.Visibility.Visible)
                {
                    PenTouchCommon.RegHelperCom.Instance.IsScreenBoardVisible = true;
                }
                else
                {
                    PenTouchCommon.RegHelperCom.Instance.IsScreenBoardVisible = false;
                }
            }
        }
        /// <summary>
        /// Mirrored into the shared instance's IsVisualEraserVisible flag.
        /// </summary>
        public System.Windows.Visibility visualEraserVisible
        {
            get { return m_visualEraserVisible; }
            set
            {
                m_visualEraserVisible = value;
                if (value == System.Windows.Visibility.Visible)
                {
                    PenTouchCommon.RegHelperCom.Instance.IsVisualEraserVisible = true;
                }
                else
                {
                    PenTouchCommon.RegHelperCom.Instance.IsVisualEraserVisible = false;
                }
            }
        }
        /// <summary>
        /// Mirrored into IsMagnifyVisible on this class, with only Visible mapping to true.
        /// </summary>
        public System.Windows.Visibility magnifyVisible
        {
            get { return m_magnifyVisible; }
            set
            {
                m_magnifyVisible = value;
                if (value == System.Windows.Visibility.Visible)
                {
                    IsMagnifyVisible = true;
                }
                else
                {
                    IsMagnifyVisible = false;
                }
            }
        }
        /// <summary>
        /// Mirrored into IsSpotlightVisible on this class.
        /// </summary>
        public System.Windows.Visibility spotlightVisible
        {
            get { return m_spotlightVisible; }
            set
            {
                m_spotlightVisible = value;
                if (value == System.Windows.Visibility.Visible)
                {
                    IsSpotlightVisible = true;
                }
                else
                {
                    IsSpotlightVisible = false;
                }
            }
        }

        /// <summary>
        /// Only stored; unlike the other palette visibilities, it updates no flag.
        /// </summary>
        public System.Windows.Visibility paletteMenu0Visible
        {
            get { return m_paletteMenu0Visible; }
            set
            {
                m_paletteMenu0Visible = value;
            }
        }
        /// <summary>
        /// Mirrored into IsPalette2013Visible.
        /// </summary>
        public System.Windows.Visibility paletteMenu2013Visible
        {
            get { return m_paletteMenu2013Visible; }
            set
            {
                m_paletteMenu2013Visible = value;
                if (value == System.Windows.Visibility.Visible)
                {
                    IsPalette2013Visible = true;
                }
                else
                {
                    IsPalette2013Visible = false;
                }
            }
        }

        /// <summary>
        /// Mirrored into IsPaletteUDVisible.
        /// </summary>
        public System.Windows.Visibility paletteMenuUDVisible
        {
            get { return m_paletteMenuUDVisible; }
            set
            {
                m_paletteMenuUDVisible = value;
                if (value == System.Windows.Visibility.Visible)
                {
                    IsPaletteUDVisible = true;
                }
                else
                {
                    IsPaletteUDVisible = false;
                }
            }
        }

        /// <summary>
        /// Master flag, true only when all three option bits are set. Setting it writes 15 or 8
        /// directly, both of which already include bit 8, and then notifies every dependent flag,
        /// since any of them may have changed.
        /// </summary>
        public bool PTModeAutoSave7
        {
            get { return (PTModeAutoSave & 7) == 7; }
            set
            {
                if (value == true)
                {
                    PTModeAutoSave = 15;
                }
                else
                {
                    PTModeAutoSave = 8;
                }
                NotifyPropertyChanged("PTModeAutoSave1");
                NotifyPropertyChanged("PTModeAutoSave2");
                NotifyPropertyChanged("PTModeAutoSave4");
                NotifyPropertyChanged("PTModeAutoSave6");
                NotifyPropertyChanged("PTModeAutoSave7");
            }
        }
        /// <summary>
        /// Animation flag with change notification and no registry backing.
        /// </summary>
        public bool bHasAnimation
        {
            get { return m_bHasAnimation; }
            set { m_bHasAnimation = value; NotifyPropertyChanged("bHasAnimation"); }
        }
    }
}
