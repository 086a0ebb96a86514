/*
 * Exposes per-user settings kept under the current-user registry subkey named by strKey as
 * bindable properties, plus a few in-memory and derived display values. Most getters open the
 * subkey read-only, create it if it is missing, and read a value with a default. Most setters open
 * it writable, write the value and raise a change notification. Booleans are written as DWORD 1 or
 * 0 and read back through ToBoolean, and several integer settings treat -1 as "missing", seed a
 * default and persist it through their own setter. Some properties are cached in nullable fields
 * after the first registry read, and the colour, opacity and visibility properties are recomputed
 * from PageScale, the path settings or the long-click settings whenever those notify.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Microsoft.Win32;
using MyCtrlLib;

namespace ValdeFen {
    public partial class RegiHelperSrc:INotifyPropertyChanged {

        /// <summary>
        /// Not cached: every get goes to the registry, so a value changed outside the program shows
        /// on the next read. A missing value reads as true because the default passed is 1.
        /// </summary>
        public bool FlickModeAutoDisable {
            get {
                // The subkey is opened read-only first, and CreateSubKey runs only when it does
                // not exist yet, so the first read of any setting here also creates the subkey.
                RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey);
                if (key == null) {
                    key = Registry.CurrentUser.CreateSubKey(strKey);
                }

                // The default 1 is used twice: by GetValue when the value name is absent, and by
                // ToBoolean when the stored data cannot be parsed.
                return ToBoolean(key.GetValue("FlickModeAutoDisable", 1), 1);
            }
            set {
                // Written as an int, so the registry gets a DWORD of 1 or 0, which ToBoolean's
                // integer branch reads back.
                int paraInt = value ? 1 : 0;

                // The second argument opens the subkey writable; a read-only handle would make
                // SetValue throw UnauthorizedAccessException.
                RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey, true);
                if (key == null) {
                    key = Registry.CurrentUser.CreateSubKey(strKey);
                }

                key.SetValue("FlickModeAutoDisable", paraInt);
                // Raised after the write, so a binding that re-reads the property gets the new
                // registry value.
                NotifyPropertyChanged("FlickModeAutoDisable");
            }
        }

        /// <summary>
        /// Same uncached pattern as FlickModeAutoDisable, but a missing or unparsable value reads
        /// as false.
        /// </summary>
        public bool ClosedError {
            get {
                RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey);
                if (key == null) {
                    key = Registry.CurrentUser.CreateSubKey(strKey);
                }

                return ToBoolean(key.GetValue("ClosedError", 0), 0);
            }
            set {
                int paraInt = value ? 1 : 0;

                RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey, true);
                if (key == null) {
                    key = Registry.CurrentUser.CreateSubKey(strKey);
                }

                key.SetValue("ClosedError", paraInt);
                NotifyPropertyChanged("ClosedError");
            }
        }

        /// <summary>
        /// The getter calls ToString on whatever is stored, so DWORD data 5 reads back as "5", and
        /// a missing value gives an empty string.
        /// </summary>
        public string ClosedErrorContent {
            get {
                RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey);
                if (key == null) {
                    key = Registry.CurrentUser.CreateSubKey(strKey);
                }

                return key.GetValue("ClosedErrorContent", "").ToString();
            }
            set {
                RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey, true);
                if (key == null) {
                    key = Registry.CurrentUser.CreateSubKey(strKey);
                }

                // No change notification is raised by this setter, so bindings on it refresh only
                // when they re-read. A null value makes SetValue throw ArgumentNullException.
                key.SetValue("ClosedErrorContent", value);
            }
        }

        /// <summary>
        /// Cached in m_UseMultiWebCam: the registry is read only on the first get, and later
        /// outside changes are not seen while the cache is set.
        /// </summary>
        public bool UseMultiWebCam {
            get {
                if (this.m_UseMultiWebCam == null) {
                    RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey);
                    if (key == null) {
                        key = Registry.CurrentUser.CreateSubKey(strKey);
                    }

                    // A missing or unparsable value becomes true and is cached.
                    this.m_UseMultiWebCam = ToBoolean(key.GetValue("UseMultiWebCam", 1), 1);
                }

                return (bool)this.m_UseMultiWebCam;
            }
            set {
                int paraInt = value ? 1 : 0;

                RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey, true);
                if (key == null) {
                    key = Registry.CurrentUser.CreateSubKey(strKey);
                }

                key.SetValue("UseMultiWebCam", paraInt);
                // The cache is updated after the registry write, so later gets return this value
                // without reading the registry again.
                this.m_UseMultiWebCam = value;

                NotifyPropertyChanged("UseMultiWebCam");
            }
        }

        /// <summary>
        /// 以下はレジストリからBool値獲得のロジック。ユーザー誤操作でレジストリに"1"以外の文字列になっていると
        /// ゼロ除算エラーでPenTouch落ちるため。
        /// </summary>
        private bool ToBoolean(object obj, int defaultValue) {
            // Maps the int default to a bool, with 0 becoming false and any other number true,
            // then delegates to the bool overload.
            return this.ToBoolean(obj, defaultValue != 0);
        }

        /// <summary>
        /// Tries the integer form first, then Convert.ToBoolean, and falls back to the default if
        /// both fail.
        /// </summary>
        private bool ToBoolean(object obj, bool defaultValue) {
            bool ret = defaultValue;
            try {
                int paraInt;
                // ToString covers both DWORD and string data. DWORD 0 gives "0", which is false,
                // and the string "2" is true because any nonzero number counts.
                if (int.TryParse(obj.ToString(), out paraInt)) {
                    ret = paraInt != 0;
                } else {
                    // For non-numeric text, "True" or "false" in any letter case converts. Text
                    // such as "yes" throws FormatException, which the catch absorbs.
                    ret = Convert.ToBoolean(obj);
                }
            } catch (Exception) {
                //NO action
            }
            // A null obj or a failed conversion leaves ret at the default, so this method never
            // throws.
            return ret;
        }
        /// <summary>
        /// The getter casts the stored data to string, so it expects string data. A missing value
        /// yields an empty string.
        /// </summary>
        internal string LatestPPTFile {
            get {
                RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey);
                if (key == null) {
                    key = Registry.CurrentUser.CreateSubKey(strKey);
                }

                return (string)key.GetValue("LatestPPTFile", "");
            }
            set {
                RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey, true);
                if (key == null) {
                    key = Registry.CurrentUser.CreateSubKey(strKey);
                }

                // ToString on a null value throws NullReferenceException before anything is
                // written.
                key.SetValue("LatestPPTFile", value.ToString());
                NotifyPropertyChanged("LatestPPTFile");
            }
        }

        /// <summary>
        /// -1 marks a missing value. The first read seeds 8 and persists it through the setter,
        /// which also raises a notification from inside the getter.
        /// </summary>
        public int DocConvertQuility789Pro {
            get {
                RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey);
                if (key == null) {
                    key = Registry.CurrentUser.CreateSubKey(strKey);
                }
                // The int cast needs DWORD data. When the name is absent, GetValue returns the
                // boxed -1 default.
                int ret = (int)key.GetValue("DocConvertQuility789Pro", -1);
                if (ret == -1) {
                    ret = 8;
                    // Assigning through the property writes the seed to the registry, so later
                    // reads find 8 directly.
                    DocConvertQuility789Pro = ret;
                }
                return ret;
            }

            set {
                RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey, true);
                if (key == null) {
                    key = Registry.CurrentUser.CreateSubKey(strKey);
                }

                key.SetValue("DocConvertQuility789Pro", value);
                NotifyPropertyChanged("DocConvertQuility789Pro");
            }
        }

        /// <summary>
        /// A missing or empty value is replaced by today's local date and persisted through the
        /// setter, so the getter never returns an empty string.
        /// </summary>
        public string RecentRecycleDate {
            get {
                RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey);
                if (key == null) {
                    key = Registry.CurrentUser.CreateSubKey(strKey);
                }

                string ret = (string)key.GetValue("RecentRecycleDate", "");
                if (ret == "") {
                    // The yyyy-MM-dd form sorts the same way as string text and as dates.
                    ret = DateTime.Now.ToString("yyyy-MM-dd");
                    RecentRecycleDate = ret;
                }
                return ret;
            }

            set {
                RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey, true);
                if (key == null) {
                    key = Registry.CurrentUser.CreateSubKey(strKey);
                }

                key.SetValue("RecentRecycleDate", value);
                NotifyPropertyChanged("RecentRecycleDate");
            }
        }
        /// <summary>
        /// Held only in m_PageScale, not in the registry. The setter rounds to two decimals, so
        /// 1.234 is stored as 1.23.
        /// </summary>
        public double PageScale {
            get {
                return m_PageScale;
            }
            set {
                bool isOverOld = false;
                double roundValue = Math.Round(value, 2);
                // The three threshold-based properties are notified only when the old or new
                // rounded value is exactly 5. For example, 4.99 to 5 notifies them because the new
                // value is 5, while 3 to 4 does not.
                if (Math.Round(m_PageScale, 2) == 5 || roundValue == 5) {
                    isOverOld = true;
                }

                m_PageScale = roundValue;
                if (isOverOld) {
                    NotifyPropertyChanged("PageScaleColor");
                    NotifyPropertyChanged("PageScaleEnable");
                    NotifyPropertyChanged("PageScalePlusOpacity");
                }
                // These two are raised on every assignment, even when the value is unchanged.
                NotifyPropertyChanged("PageScale");
                NotifyPropertyChanged("PageScalePro");
            }
        }
        /// <summary>
        /// Red at 5.0 or above and black below. Bindings refresh when the PageScale setter or
        /// CanvasGridScaleXPro raises PageScaleColor.
        /// </summary>
        public Brush PageScaleColor {
            get {
                if (5.0 <= this.PageScale) {
                    return Brushes.Red;
                }
                return Brushes.Black;
            }
        }

        /// <summary>
        /// Snow when no path is set or the directory exists; red only when a path is given but not
        /// found, so an unset path is not flagged.
        /// </summary>
        public SolidColorBrush BoardDataDirectoryColor {
            get {
                string path = this.BoardDataDirectory;
                if (string.IsNullOrEmpty(path) || Directory.Exists(path)) {
                    return Brushes.Snow;
                }
                return Brushes.Red;
            }
        }
        /// <summary>
        /// Same rule as BoardDataDirectoryColor, applied to ContentsLibDirectory.
        /// </summary>
        public SolidColorBrush ContentsLibDirectoryColor {
            get {
                string path = this.ContentsLibDirectory;
                if (string.IsNullOrEmpty(path) || Directory.Exists(path)) {
                    return Brushes.Snow;
                }
                return Brushes.Red;
            }
        }
        /// <summary>
        /// DalteVexパスの背景
        /// </summary>
        public SolidColorBrush CustomProgramPathColor {
            // Checks File.Exists rather than Directory.Exists, so a path that names a directory
            // shows red.
            get {
                string path = this.CustomProgramPath;
                if (string.IsNullOrEmpty(path) || File.Exists(path)) {
                    return Brushes.Snow;
                }
                return Brushes.Red;
            }
        }
        /// <summary>
        /// False at 5.0 or above, so 5 gives false and 4.99 gives true.
        /// </summary>
        public bool PageScaleEnable {
            get {
                if (5.0 <= PageScale) {
                    return false;
                }
                return true;
            }
        }
        /// <summary>
        /// Half opacity at 5.0 or above and full opacity below, using the same threshold as
        /// PageScaleColor and PageScaleEnable.
        /// </summary>
        public double PageScalePlusOpacity {
            get {
                if (5.0 <= this.PageScale) {
                    return 0.5;
                }
                return 1;
            }
        }
        /// <summary>
        /// Reads the raw field, which CanvasGridScaleXPro can also set. 1.25 becomes 125 and shows
        /// "125%". Math.Round rounds halves to the even neighbour.
        /// </summary>
        public string PageScalePro {
            get {
                return (Math.Round(this.m_PageScale * 100) + "%");
            }
        }

        /// <summary>
        /// -1 means missing, and the first read seeds and persists 10. Any other stored integer is
        /// returned unchecked.
        /// </summary>
        public int RecycleWarningGB {
            get {
                RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey);
                if (key == null) {
                    key = Registry.CurrentUser.CreateSubKey(strKey);
                }
                int ret = (int)key.GetValue("RecycleWarningGB", -1);
                if (ret == -1) {
                    ret = 10;
                    RecycleWarningGB = ret;
                }
                return ret;
            }

            set {
                RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey, true);
                if (key == null) {
                    key = Registry.CurrentUser.CreateSubKey(strKey);
                }

                key.SetValue("RecycleWarningGB", value);
                NotifyPropertyChanged("RecycleWarningGB");
            }
        }

        /// <summary>
        /// The valid range is 0 to 2 inclusive. A missing value seeds and persists 0.
        /// </summary>
        public int ConfMode {
            get {
                RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey);
                if (key == null) {
                    key = Registry.CurrentUser.CreateSubKey(strKey);
                }
                int ret = (int)key.GetValue("ConfMode", -1);
                if (ret == -1) {
                    ret = 0;
                    ConfMode = ret;
                }
                // When Utils.isDebugMode is true, an out-of-range value such as 3 throws
                // NotImplementedException from the getter.
                if (Utils.isDebugMode()) {
                    if (ret < 0 || 2 < ret) {
                        throw new NotImplementedException("ConfModeError");
                    }
                } else {
                    // Outside debug mode the value reads as 0 but the registry is not corrected,
                    // so a stored 3 is clamped again on every read.
                    if (ret < 0 || 2 < ret) {
                        ret = 0;
                    }
                }

                return ret;
            }

            set {
                RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey, true);
                if (key == null) {
                    key = Registry.CurrentUser.CreateSubKey(strKey);
                }

                key.SetValue("ConfMode", value);
                NotifyPropertyChanged("ConfMode");
            }
        }

        /// <summary>
        /// Same rules as ConfMode (seed 0, range 0 to 2, debug throw, release clamp), kept under
        /// its own value name.
        /// </summary>
        public int ConfModeIWB {
            get {
                RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey);
                if (key == null) {
                    key = Registry.CurrentUser.CreateSubKey(strKey);
                }
                int ret = (int)key.GetValue("ConfModeIWB", -1);
                if (ret == -1) {
                    ret = 0;
                    ConfModeIWB = ret;
                }
                if (Utils.isDebugMode()) {
                    if (ret < 0 || 2 < ret) {
                        throw new NotImplementedException("ConfModeError");
                    }
                } else {
                    if (ret < 0 || 2 < ret) {
                        ret = 0;
                    }
                }

                return ret;
            }

            set {
                RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey, true);
                if (key == null) {
                    key = Registry.CurrentUser.CreateSubKey(strKey);
                }

                key.SetValue("ConfModeIWB", value);
                NotifyPropertyChanged("ConfModeIWB");
            }
        }

        /// <summary>
        /// Cached in m_emr_eraser_size. On the first read, a missing value seeds EMR_ERASER_SIZE65,
        /// and the accepted range runs from 2 to EMR_MAX_PX1000.
        /// </summary>
        public int emr_eraser_size {
            get {
                int ret;
                if (this.m_emr_eraser_size == null) {
                    RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey);
                    if (key == null) {
                        key = Registry.CurrentUser.CreateSubKey(strKey);
                    }
                    ret = (int)key.GetValue("emr_eraser_size", -1);
                    if (ret == -1) {
                        ret = EMR_ERASER_SIZE65;
                        // The setter writes the registry and the cache, and the assignment below
                        // sets the cache to the same value.
                        emr_eraser_size = ret;
                    }
                    if (Utils.isDebugMode()) {
                        if (ret < 2 || EMR_MAX_PX1000 < ret) {
                            throw new NotImplementedException("emr_eraser_sizeError");
                        }
                    } else {
                        // Unlike ConfMode, the release path writes the fallback back, so the
                        // stored value is corrected once.
                        if (ret < 2 || EMR_MAX_PX1000 < ret) {
                            ret = EMR_ERASER_SIZE65;
                            emr_eraser_size = ret;
                        }
                    }
                    m_emr_eraser_size = ret;
                } else {
                    // Cached reads skip validation, and the setter does not range-check, so a
                    // value assigned directly is returned as is.
                    ret = (int)this.m_emr_eraser_size;
                }

                return ret;
            }

            set {
                RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey, true);
                if (key == null) {
                    key = Registry.CurrentUser.CreateSubKey(strKey);
                }

                key.SetValue("emr_eraser_size", value);
                this.m_emr_eraser_size = value;
                NotifyPropertyChanged("emr_eraser_size");
            }
        }
        /// <summary>
        /// Cached after the first read. A missing or unparsable value reads as true.
        /// </summary>
        public bool emr_eraser_fix_size_mode {
            get {
                if (m_emr_eraser_fix_size_mode == null) {
                    RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey);
                    if (key == null) {
                        key = Registry.CurrentUser.CreateSubKey(strKey);
                    }

                    this.m_emr_eraser_fix_size_mode = ToBoolean(key.GetValue("emr_eraser_fix_size_mode", 1), 1);
                }
                return (bool)this.m_emr_eraser_fix_size_mode;
            }
            set {
                int paraInt = value ? 1 : 0;

                RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey, true);
                if (key == null) {
                    key = Registry.CurrentUser.CreateSubKey(strKey);
                }

                key.SetValue("emr_eraser_fix_size_mode", paraInt);
                // paraInt == 1 equals value, so the cache matches what was written.
                this.m_emr_eraser_fix_size_mode = paraInt == 1;

                NotifyPropertyChanged("emr_eraser_fix_size_mode");
            }
        }

        /// <summary>
        /// Cached after the first read. A missing value seeds EMR_ERASER_SIZE50MM, and a value
        /// outside EMR_MIN_MM2 to EMR_MAX_MM200 throws in debug mode or is reset and persisted
        /// otherwise.
        /// </summary>
        public int EMREraserSizeMM {
            get {
                int ret;
                if (this.m_EMREraserSizeMM == null) {
                    RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey);
                    if (key == null) {
                        key = Registry.CurrentUser.CreateSubKey(strKey);
                    }
                    ret = (int)key.GetValue("EMREraserSizeMM", -1);
                    if (ret == -1) {
                        ret = EMR_ERASER_SIZE50MM;
                        EMREraserSizeMM = ret;
                    }
                    if (Utils.isDebugMode()) {
                        if (ret < EMR_MIN_MM2 || EMR_MAX_MM200 < ret) {
                            throw new NotImplementedException("EMREraserSizeMMError");
                        }
                    } else {
                        if (ret < EMR_MIN_MM2 || EMR_MAX_MM200 < ret) {
                            ret = EMR_ERASER_SIZE50MM;
                            EMREraserSizeMM = ret;
                        }
                    }
                    this.m_EMREraserSizeMM = ret;
                } else {
                    ret = (int)this.m_EMREraserSizeMM;
                }
                return ret;
            }

            set {
                RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey, true);
                if (key == null) {
                    key = Registry.CurrentUser.CreateSubKey(strKey);
                }

                key.SetValue("EMREraserSizeMM", value);
                this.m_EMREraserSizeMM = value;
                NotifyPropertyChanged("EMREraserSizeMM");
                // EMREraserSizePX is notified with this property, so bindings on it re-read after
                // a millimetre change.
                NotifyPropertyChanged("EMREraserSizePX");
            }
        }

        /// <summary>
        /// Read-only and taken from the process environment, not the registry. Only the exact text
        /// "1" is true, so "true" or a missing variable gives false, and the result is cached for
        /// the object's lifetime.
        /// </summary>
        public bool ChurchMode {
            get {
                if (this.m_ChurchMode == null) {
                    string str = System.Environment.GetEnvironmentVariable("ChurchMode");
                    this.m_ChurchMode = str == "1";
                }
                return (bool)this.m_ChurchMode;
            }
        }
        /// <summary>
        /// Cached after the first read. A missing value seeds and persists
        /// SysDrvFreeWarningLimitMB10240, and no range check is applied.
        /// </summary>
        public int SysDrvFreeWarningLimitMB {
            get {
                int ret;
                if (this.m_SysDrvFreeWarningLimitMB == null) {
                    RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey);
                    if (key == null) {
                        key = Registry.CurrentUser.CreateSubKey(strKey);
                    }
                    ret = (int)key.GetValue("SysDrvFreeWarningLimitMB", -1);
                    if (ret == -1) {
                        ret = SysDrvFreeWarningLimitMB10240;
                        SysDrvFreeWarningLimitMB = ret;
                    }
                    this.m_SysDrvFreeWarningLimitMB = ret;
                } else {
                    ret = (int)this.m_SysDrvFreeWarningLimitMB;
                }
                return ret;
            }

            set {
                RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey, true);
                if (key == null) {
                    key = Registry.CurrentUser.CreateSubKey(strKey);
                }

                key.SetValue("SysDrvFreeWarningLimitMB", value);
                this.m_SysDrvFreeWarningLimitMB = value;
                NotifyPropertyChanged("SysDrvFreeWarningLimitMB");
            }
        }

        /// <summary>
        /// Cached after the first read. A missing value seeds and persists 235, and no range check
        /// is applied.
        /// </summary>
        public int AreaExpantionInitScale250 {
            get {
                int ret;
                if (this.m_AreaExpantionInitScale250 == null) {
                    RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey);
                    if (key == null) {
                        key = Registry.CurrentUser.CreateSubKey(strKey);
                    }
                    ret = (int)key.GetValue("AreaExpantionInitScale250", -1);
                    if (ret == -1) {
                        ret = 235;
                        AreaExpantionInitScale250 = ret;
                    }
                    this.m_AreaExpantionInitScale250 = ret;
                } else {
                    ret = (int)this.m_AreaExpantionInitScale250;
                }

                return ret;
            }
            set {
                RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey, true);
                if (key == null) {
                    key = Registry.CurrentUser.CreateSubKey(strKey);
                }

                key.SetValue("AreaExpantionInitScale250", value);
                this.m_AreaExpantionInitScale250 = value;
                NotifyPropertyChanged("AreaExpantionInitScale250");
            }
        }
        /// <summary>
        /// 子機モードがはじめチェックされているか
        /// </summary>
        public bool UseMultiWebCamFirstCheck {
            // Not cached, so it reads the registry on every get. A missing or unparsable value
            // reads as true.
            get {
                RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey);
                if (key == null) {
                    key = Registry.CurrentUser.CreateSubKey(strKey);
                }

                return ToBoolean(key.GetValue("UseMultiWebCamFirstCheck", 1), 1);
            }
            set {
                int paraInt = value ? 1 : 0;

                RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey, true);
                if (key == null) {
                    key = Registry.CurrentUser.CreateSubKey(strKey);
                }

                key.SetValue("UseMultiWebCamFirstCheck", paraInt);
                NotifyPropertyChanged("UseMultiWebCamFirstCheck");
            }
        }
        /// <summary>
        /// Cached after the first read. A missing or unparsable value reads as false.
        /// </summary>
        public bool UseScreenFitControl {
            get {
                if (m_UseScreenFitControl == null) {
                    RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey);
                    if (key == null) {
                        key = Registry.CurrentUser.CreateSubKey(strKey);
                    }

                    this.m_UseScreenFitControl = ToBoolean(key.GetValue("UseScreenFitControl", 0), 0);
                }

                return (bool)this.m_UseScreenFitControl;
            }
            set {
                int paraInt = value ? 1 : 0;

                RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey, true);
                if (key == null) {
                    key = Registry.CurrentUser.CreateSubKey(strKey);
                }

                key.SetValue("UseScreenFitControl", paraInt);
                this.m_UseScreenFitControl = paraInt == 1;

                NotifyPropertyChanged("UseScreenFitControl");
            }
        }
        /// <summary>
        /// Held in memory only. The setter notifies CanvasGridScaleXPro, not this property, and the
        /// getter of CanvasGridScaleXPro does the derived updates when a binding re-reads it.
        /// </summary>
        public double CanvasGridScaleX {
            get {
                return m_CanvasGridScaleX;
            }
            set {
                this.m_CanvasGridScaleX = value;
                NotifyPropertyChanged("CanvasGridScaleXPro");
            }
        }

        public string CanvasGridScaleXPro {
            get {
                // Keeps the previous percentage so the code can detect moves into or out of
                // exactly 100.
                int oldValue = m_CanvasGridScaleXPro;
                // NaN is replaced by 0 in the field itself. Convert.ToInt32 would throw
                // OverflowException on NaN, and later reads also see 0.
                if (double.IsNaN(m_CanvasGridScaleX)) {
                    m_CanvasGridScaleX = 0;
                }
                // Rounds to the nearest integer, with ties going to the even one, so 1.5 gives
                // 150. A value beyond the int range throws OverflowException.
                m_CanvasGridScaleXPro = Convert.ToInt32(m_CanvasGridScaleX * 100);
                // Runs only on a move into or out of 100. For example, 100 to 150 or 150 to 100
                // triggers it, while 150 to 200 does not.
                if (oldValue == 100 || m_CanvasGridScaleXPro == 100) {
                    NotifyPropertyChanged("CanvasGridScaleVisibility");
                    // Sets the field directly and bypasses the PageScale setter, so PageScale
                    // itself is not notified. A percentage of 150 gives 1.5.
                    this.m_PageScale = m_CanvasGridScaleXPro / 100.0;

                    // When isScaleFixMode is set, the four page-scale notifications are
                    // suppressed, although m_PageScale has already changed.
                    if (!isScaleFixMode) {
                        NotifyPropertyChanged("PageScalePro");
                        NotifyPropertyChanged("PageScaleColor");
                        NotifyPropertyChanged("PageScaleEnable");
                        NotifyPropertyChanged("PageScalePlusOpacity");
                    }
                }
                return m_CanvasGridScaleXPro.ToString();
            }
        }
        /// <summary>
        /// Not cached. A missing value yields an empty string, and the getter expects string data.
        /// </summary>
        public string RecParams {
            get {
                RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey);
                if (key == null) {
                    key = Registry.CurrentUser.CreateSubKey(strKey);
                }

                string rec = (string)key.GetValue("RecParams", "");
                return rec;
            }

            set {
                RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey, true);
                if (key == null) {
                    key = Registry.CurrentUser.CreateSubKey(strKey);
                }

                key.SetValue("RecParams", value);
                NotifyPropertyChanged("RecParams");
            }
        }

        /// <summary>
        /// Uses the percentage cached by the last CanvasGridScaleXPro get and is collapsed only at
        /// exactly 100. Before the first such get, the field's initial value decides.
        /// </summary>
        public Visibility CanvasGridScaleVisibility {
            get {
                if (this.m_CanvasGridScaleXPro == 100) {
                    return Visibility.Collapsed;
                }
                return Visibility.Visible;
            }
        }

        /// <summary>
        /// Not cached. A missing or unparsable value reads as true.
        /// </summary>
        public bool UseTwoFingerGesture {
            get {
                RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey);
                if (key == null) {
                    key = Registry.CurrentUser.CreateSubKey(strKey);
                }

                return ToBoolean(key.GetValue("UseTwoFingerGesture", 1), 1);
            }
            set {
                int paraInt = value ? 1 : 0;

                RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey, true);
                if (key == null) {
                    key = Registry.CurrentUser.CreateSubKey(strKey);
                }

                key.SetValue("UseTwoFingerGesture", paraInt);
                NotifyPropertyChanged("UseTwoFingerGesture");
            }
        }
        /// <summary>
        /// Cached after the first read. A missing or unparsable value reads as false.
        /// </summary>
        public bool UseEMRLongClick {
            get {
                if (m_UseEMRLongClick == null) {
                    RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey);
                    if (key == null) {
                        key = Registry.CurrentUser.CreateSubKey(strKey);
                    }
                    int defValue = 0;
                    this.m_UseEMRLongClick = ToBoolean(key.GetValue("UseEMRLongClick", defValue), defValue);

                    // On the first read, the loaded value is assigned through the setter. This
                    // writes it back (creating it as 0 if it was missing) and raises two
                    // notifications from within the getter. There is no recursion because the
                    // cache is already set.
                    this.UseEMRLongClick = (bool)this.m_UseEMRLongClick;
                }
                return (bool)this.m_UseEMRLongClick;
            }
            set {
                int paraInt = value ? 1 : 0;

                RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey, true);
                if (key == null) {
                    key = Registry.CurrentUser.CreateSubKey(strKey);
                }

                key.SetValue("UseEMRLongClick", paraInt);
                this.m_UseEMRLongClick = value;
                NotifyPropertyChanged("UseEMRLongClick");

                // EMRResponseTimeAreaVisible is computed from this property, so it is refreshed
                // here.
                NotifyPropertyChanged("EMRResponseTimeAreaVisible");
            }
        }
        /// <summary>
        /// Same caching, default and write-back on first read as UseEMRLongClick, paired with
        /// MouseResponseTimeAreaVisible.
        /// </summary>
        public bool UseMouseLongClick {
            get {
                if (m_UseMouseLongClick == null) {
                    RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey);
                    if (key == null) {
                        key = Registry.CurrentUser.CreateSubKey(strKey);
                    }
                    int defValue = 0;
                    this.m_UseMouseLongClick = ToBoolean(key.GetValue("UseMouseLongClick", defValue), defValue);

                    // Assigns through the setter, which persists the value and notifies
                    // UseMouseLongClick and MouseResponseTimeAreaVisible.
                    this.UseMouseLongClick = (bool)this.m_UseMouseLongClick;
                }
                return (bool)this.m_UseMouseLongClick;
            }
            set {
                int paraInt = value ? 1 : 0;

                RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey, true);
                if (key == null) {
                    key = Registry.CurrentUser.CreateSubKey(strKey);
                }

                key.SetValue("UseMouseLongClick", paraInt);
                this.m_UseMouseLongClick = value;
                NotifyPropertyChanged("UseMouseLongClick");

                NotifyPropertyChanged("MouseResponseTimeAreaVisible");
            }
        }

        /// <summary>
        /// Not cached. A missing or unparsable value reads as false.
        /// </summary>
        public bool NoUseSplash {
            get {
                RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey);
                if (key == null) {
                    key = Registry.CurrentUser.CreateSubKey(strKey);
                }
                return ToBoolean(key.GetValue("NoUseSplash", 0), 0);
            }

            set {
                int paraInt = value ? 1 : 0;

                RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey, true);
                if (key == null) {
                    key = Registry.CurrentUser.CreateSubKey(strKey);
                }
                key.SetValue("NoUseSplash", paraInt);
                NotifyPropertyChanged("NoUseSplash");
            }
        }

        /// <summary>
        /// Cached after the first read. A missing or unparsable value reads as false.
        /// </summary>
        public bool SupportRightClick {
            get {
                if (m_SupportRightClick == null) {
                    RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey);
                    if (key == null) {
                        key = Registry.CurrentUser.CreateSubKey(strKey);
                    }
                    m_SupportRightClick = ToBoolean(key.GetValue("SupportRightClick", 0), 0);
                }
                return (bool)m_SupportRightClick;
            }

            set {
                int paraInt = value ? 1 : 0;

                RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey, true);
                if (key == null) {
                    key = Registry.CurrentUser.CreateSubKey(strKey);
                }
                // Here the cache is updated before the registry write, the reverse of the order in
                // the other cached setters.
                m_SupportRightClick = value;
                key.SetValue("SupportRightClick", paraInt);
                NotifyPropertyChanged("SupportRightClick");
            }
        }

        /// <summary>
        /// Cached after the first read. A missing or unparsable value reads as false.
        /// </summary>
        public bool IsKillOfficeClickToRun {
            get {
                if (m_IsKillOfficeClickToRun == null) {
                    RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey);
                    if (key == null) {
                        key = Registry.CurrentUser.CreateSubKey(strKey);
                    }
                    m_IsKillOfficeClickToRun = ToBoolean(key.GetValue("IsKillOfficeClickToRun", 0), 0);
                }
                return (bool)m_IsKillOfficeClickToRun;
            }

            set {
                int paraInt = value ? 1 : 0;

                RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey, true);
                if (key == null) {
                    key = Registry.CurrentUser.CreateSubKey(strKey);
                }

                key.SetValue("IsKillOfficeClickToRun", paraInt);
                m_IsKillOfficeClickToRun = value;
                NotifyPropertyChanged("IsKillOfficeClickToRun");
            }
        }

        /// <summary>
        /// Computed from UseMouseLongClick, so reading it can trigger that setting's first registry
        /// load and write-back.
        /// </summary>
        public Visibility MouseResponseTimeAreaVisible {
            get {
                if (UseMouseLongClick) {
                    return Visibility.Visible;
                } else {
                    return Visibility.Collapsed;
                }
            }
            // Assignments are discarded; the value always comes from UseMouseLongClick.
            set {
                //NOT IMPLIMENT
            }
        }
        /// <summary>
        /// Computed from UseEMRLongClick in the same way, so reading it can trigger that setting's
        /// first load and write-back.
        /// </summary>
        public Visibility EMRResponseTimeAreaVisible {
            get {
                if (UseEMRLongClick) {
                    return Visibility.Visible;
                } else {
                    return Visibility.Collapsed;
                }
            }
            set {
                //NOT IMPLIMENT
            }
        }
        /// <summary>
        /// Held in memory only. Setting Collapsed forces it, and any other value is recomputed from
        /// the state of the viewers.
        /// </summary>
        public Visibility VisibilityGatherViewLayer {
            get {
                return m_VisibilityGatherViewLayer;
            }
            set {
                // Collapsed is stored and notified unconditionally, even when the property is
                // already collapsed.
                if (value == Visibility.Collapsed) {
                    m_VisibilityGatherViewLayer = Visibility.Collapsed;
                    this.notifyProperty("VisibilityGatherViewLayer");
                    return;
                }

                //VisibilityGatherViewLayer=Viewer.controlPadで表示状態の数が1以上ならViewer.VisibilityDrawingLayerをVisibleにする
                //そうでないならCollapes
                int viewCount = 0;
                // Both Visible and Hidden lead here. The loop checks the keys of
                // PowerInkWindow.Instance.DicViewer, counting only MyUserViewerControll keys whose
                // IsVisible is true.
                for (int i = 0; i < PowerInkWindow.Instance.DicViewer.Count; i++) {
                    if (PowerInkWindow.Instance.DicViewer.Keys.ElementAt(i) is MyUserViewerControll) {
                        var viewer = PowerInkWindow.Instance.DicViewer.Keys.ElementAt( i);
                        if (viewer.IsVisible) {
                            viewCount++;
                            // Stopping at the first visible viewer leaves viewCount at 0 or 1,
                            // which acts as an "any visible" flag.
                            break;
                        }
                    }
                }
                bool isChagedValue = false;
                // Becomes Visible if any viewer is visible. Otherwise only a current Visible is
                // turned to Collapsed, and a current Hidden stays Hidden.
                if (0 < viewCount) {
                    if (m_VisibilityGatherViewLayer != Visibility.Visible) {
                        m_VisibilityGatherViewLayer = Visibility.Visible;
                        isChagedValue = true;
                    }
                } else {
                    if (m_VisibilityGatherViewLayer == Visibility.Visible) {
                        m_VisibilityGatherViewLayer = Visibility.Collapsed;
                        isChagedValue = true;
                    }
                }
                // Notifies only when the value changed, unlike the Collapsed branch above.
                if (isChagedValue) {
                    this.notifyProperty("VisibilityGatherViewLayer");
                }
            }
        }
    }
}
