/*
 * Exposes per-user settings stored under the HKEY_CURRENT_USER subkey named by strKey as bindable
 * properties, and picks toolbar and palette icon images from the program selection and the window
 * mode. Every registry accessor opens that subkey, creating it when it is absent, then reads or
 * writes one named value; setters then raise NotifyPropertyChanged so bound views refresh. Getters
 * cache values in several ways: nullable fields that stay null until the first read, integer
 * fields where an out-of-range value means unread, separate read flags for the FTP values, and a
 * few properties that reread the registry on every get. A missing value is usually replaced by a
 * default that is written back, so later cold reads find it stored. ModeChanged raises the
 * notifications for the mode-dependent icons, so bindings query them again after the window mode
 * changes.
 */
using System;
using System.Windows;
using System.ComponentModel;
using Microsoft.Win32;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using PenTouchCommon;

namespace ValdeFen
{
    public partial class RegiHelperSrc:INotifyPropertyChanged
    {
        /// <summary>
        /// Stored as the string "Use" or any other string; IsUseRGInfiniteBlackBoardDistanceSet is
        /// the boolean view of it. The getter reads the registry only while
        /// m_RGInfiniteBlackBoardDistanceSet is null and serves the cached string after that.
        /// </summary>
        public string RGInfiniteBlackBoardDistanceSet
        {
            get
            {
                if (m_RGInfiniteBlackBoardDistanceSet == null)
                {
                    
                    RegistryKey rk = Registry.CurrentUser.OpenSubKey(strKey, true);  //위와 같이 레지스트리에 키가 없을 경우 즉, null이 나왔을 경우 CreateSubKey로 필요한 키를 생성함.
                    if (rk == null)
                        rk = Registry.CurrentUser.CreateSubKey(strKey);     //읽어서 값이 null이면 새로 생성하고, 값이있으면 읽어서 리턴한다.
                    //등록정보

                    string value = (string)rk.GetValue("RGInfiniteBlackBoardDistanceSet", "");
                    // A missing value (GetValue returns the "" default) and an empty stored string
                    // both land here. The default "Use" is written back, and the boolean flag is
                    // forced to true, which also raises that flag's change notification.
                    if (value == "")
                    {
                        value = "Use";

                        IsUseRGInfiniteBlackBoardDistanceSet = true;       //값을 강제리드함과 아래에서 레지스트리에 생성하기 위해
                        rk.SetValue("RGInfiniteBlackBoardDistanceSet", value);
                    }
                    this.m_RGInfiniteBlackBoardDistanceSet = value;
                }
                return m_RGInfiniteBlackBoardDistanceSet;
            }
            set
            {
                //등록정보
                RegistryKey rk = Registry.CurrentUser.OpenSubKey(strKey, true);  //위와 같이 레지스트리에 키가 없을 경우 즉, null이 나왔을 경우 CreateSubKey로 필요한 키를 생성함.
                if (rk == null)
                    rk = Registry.CurrentUser.CreateSubKey(strKey);     //읽어서 값이 null이면 새로 생성하고, 값이있으면 읽어서 리턴한다.
                //등록정보
                if (value != null)
                {
                    // A null assignment is skipped by the enclosing check, so nothing is written
                    // and nothing is notified. Only the exact, case-sensitive string "Use" turns
                    // the flag on. "use" or any other text turns it off but is still stored as
                    // given.
                    if (value == "Use")
                    {
                        this.IsUseRGInfiniteBlackBoardDistanceSet = true;
                    }
                    else
                    {
                        this.IsUseRGInfiniteBlackBoardDistanceSet = false;
                    }
                    rk.SetValue("RGInfiniteBlackBoardDistanceSet", value);
                    this.m_RGInfiniteBlackBoardDistanceSet = value;
                    // This notification follows the one the private flag setter raised above, so
                    // bindings on both properties see the change.
                    this.NotifyPropertyChanged("RGInfiniteBlackBoardDistanceSet");

                }
            }
        }


        /// <summary>
        /// Callers can only read this flag; it changes through RGInfiniteBlackBoardDistanceSet. On
        /// its first read it derives itself from that string, which may load the registry and write
        /// the "Use" default along the way.
        /// </summary>
        public bool IsUseRGInfiniteBlackBoardDistanceSet
        {
            get
            {
                if (this.m_IsUseRGInfiniteBlackBoardDistanceSet == null)
                {
                    if (this.RGInfiniteBlackBoardDistanceSet == "Use")
                        this.m_IsUseRGInfiniteBlackBoardDistanceSet = true;
                    else
                        this.m_IsUseRGInfiniteBlackBoardDistanceSet = false;
                }
                return (bool)this.m_IsUseRGInfiniteBlackBoardDistanceSet;
            }
            // Only caches and notifies. Nothing is written to the registry here, so persistence
            // relies on the string property's setter or its default path.
            private set
            {
                this.m_IsUseRGInfiniteBlackBoardDistanceSet = value;
                this.NotifyPropertyChanged("IsUseRGInfiniteBlackBoardDistanceSet");
            }
        }


        /// <summary>
        /// Cached string setting whose default is "Select". Unlike the blackboard setting it has no
        /// boolean companion, and a null assignment is ignored.
        /// </summary>
        public string RGLatestBoardDataGesture
        {
            get
            {
                if (m_RGLatestBoardDataGesture == null)
                {

                    RegistryKey rk = Registry.CurrentUser.OpenSubKey(strKey, true);  //위와 같이 레지스트리에 키가 없을 경우 즉, null이 나왔을 경우 CreateSubKey로 필요한 키를 생성함.
                    if (rk == null)
                        rk = Registry.CurrentUser.CreateSubKey(strKey);     //읽어서 값이 null이면 새로 생성하고, 값이있으면 읽어서 리턴한다.
                    //등록정보

                    string value = (string)rk.GetValue("RGLatestBoardDataGesture", "");
                    // An empty or missing value becomes "Select" and is persisted, so the next
                    // cold read finds a stored value.
                    if (value == "")
                    {
                        value = "Select";

                        rk.SetValue("RGLatestBoardDataGesture", value);
                    }
                    this.m_RGLatestBoardDataGesture = value;

                }
                return m_RGLatestBoardDataGesture;
            }
            set
            {
                //등록정보
                RegistryKey rk = Registry.CurrentUser.OpenSubKey(strKey, true);  //위와 같이 레지스트리에 키가 없을 경우 즉, null이 나왔을 경우 CreateSubKey로 필요한 키를 생성함.
                if (rk == null)
                    rk = Registry.CurrentUser.CreateSubKey(strKey);     //읽어서 값이 null이면 새로 생성하고, 값이있으면 읽어서 리턴한다.
                //등록정보
                if (value != null)
                {
                    
                    rk.SetValue("RGLatestBoardDataGesture", value);
                    this.m_RGLatestBoardDataGesture = value;
                    this.NotifyPropertyChanged("RGLatestBoardDataGesture");

                }
            }
        }

//----------------------------------------------------------------------------------------------------------------------------
        public string RGMultiWrittingOption
        {
            // Not cached. Every get reopens the key and reads the value, so a change written by
            // any other code is seen at once. A missing or empty value yields "Man2Board", which
            // is written back.
            get
            {
                RegistryKey rk = Registry.CurrentUser.OpenSubKey(strKey, true);
                if (rk == null)
                    rk = Registry.CurrentUser.CreateSubKey(strKey);
                string val = (string)rk.GetValue("RGMultiWrittingOption","");
                if (val == "")
                {
                    val = "Man2Board";
                    rk.SetValue("RGMultiWrittingOption", val);
                }
                return val;
            }
            // Only writes, with no backing field to update, because the getter always reads the
            // registry. Null is ignored.
            set
            {
                RegistryKey rk = Registry.CurrentUser.OpenSubKey(strKey, true);
                if (rk == null)
                    rk = Registry.CurrentUser.CreateSubKey(strKey);
                //등록정보
                if (value != null)
                {
                    rk.SetValue("RGMultiWrittingOption", value);
                    this.NotifyPropertyChanged("RGMultiWrittingOption");
                }
            }
        }



        /// <summary>
        /// The FTP properties share one scheme. A read flag makes the registry load happen once.
        /// When the registry has no entry, the current field value serves as the default and is
        /// neither written back nor changed.
        /// </summary>
        public string FtpSitePort
        {
            get
            {
                if (readmFtpSitePort)
                    return mFtpSitePort;
                // The key is opened without write access because this getter only reads.
                // CreateSubKey still returns a writable key when the subkey is missing.
                RegistryKey rk = Registry.CurrentUser.OpenSubKey(strKey);
                if (rk == null)
                    rk = Registry.CurrentUser.CreateSubKey(strKey);
                // The flag is set before the read, so every later get returns the field, even when
                // the entry was absent.
                readmFtpSitePort = true;
                mFtpSitePort = (string)rk.GetValue("FtpSitePort", mFtpSitePort);
                return mFtpSitePort;
            }
            // ToString is called on value, so value must not be null. The registry is written
            // before the field, so both hold the same string.
            set
            {
                RegistryKey rk = Registry.CurrentUser.OpenSubKey(strKey, true);
                if (rk == null)
                    rk = Registry.CurrentUser.CreateSubKey(strKey);
                rk.SetValue("FtpSitePort", value.ToString());
                mFtpSitePort = value.ToString();
                //등록정보
                NotifyPropertyChanged("FtpSitePort");
            }
        }
        /// <summary>
        /// SetValue stores the bool as the text "True" or "False". Convert.ToBoolean turns that
        /// text back into a bool, or passes through the field's own bool when the entry is missing.
        /// </summary>
        public bool FtpSitePassive
        {
            get
            {
                if (readmFtpSitePassive)
                    return mFtpSitePassive;
                RegistryKey rk = Registry.CurrentUser.OpenSubKey(strKey);
                if (rk == null)
                    rk = Registry.CurrentUser.CreateSubKey(strKey);
                readmFtpSitePassive = true;
                mFtpSitePassive = Convert.ToBoolean(rk.GetValue("FtpSitePassive", mFtpSitePassive));
                return mFtpSitePassive;
            }
            set
            {
                RegistryKey rk = Registry.CurrentUser.OpenSubKey(strKey, true);
                if (rk == null)
                    rk = Registry.CurrentUser.CreateSubKey(strKey);
                mFtpSitePassive = value;
                rk.SetValue("FtpSitePassive", mFtpSitePassive);
                //등록정보
                this.NotifyPropertyChanged("FtpSitePassive");
            }
        }

        /// <summary>
        /// Loaded once in the same way as FtpSitePort; a missing entry leaves mFtpSiteID unchanged.
        /// </summary>
        public string FtpSiteID
        {
            get
            {
                if (readmFtpSiteID)
                    return mFtpSiteID;
                RegistryKey rk = Registry.CurrentUser.OpenSubKey(strKey);
                if (rk == null)
                    rk = Registry.CurrentUser.CreateSubKey(strKey);
                readmFtpSiteID = true;
                mFtpSiteID = (string)rk.GetValue("FtpSiteID", mFtpSiteID);
                return mFtpSiteID;
            }
            set
            {
                RegistryKey rk = Registry.CurrentUser.OpenSubKey(strKey, true);
                if (rk == null)
                    rk = Registry.CurrentUser.CreateSubKey(strKey);
                rk.SetValue("FtpSiteID", value.ToString());
                mFtpSiteID = value.ToString();
                //등록정보
                NotifyPropertyChanged("FtpSiteID");
            }
        }

        /// <summary>
        /// Boolean flag read through Convert.ToBoolean in the same way as FtpSitePassive; the
        /// setter writes the text that the getter parses back.
        /// </summary>
        public bool FtpSiteIDSave
        {
            get
            {
                if (readmFtpSiteIDSave)
                    return mFtpSiteIDSave;
                RegistryKey rk = Registry.CurrentUser.OpenSubKey(strKey);
                if (rk == null)
                    rk = Registry.CurrentUser.CreateSubKey(strKey);
                readmFtpSiteIDSave = true;
                mFtpSiteIDSave = Convert.ToBoolean(rk.GetValue("FtpSiteIDSave", mFtpSiteIDSave));
                return mFtpSiteIDSave;
            }
            set
            {
                RegistryKey rk = Registry.CurrentUser.OpenSubKey(strKey, true);
                if (rk == null)
                    rk = Registry.CurrentUser.CreateSubKey(strKey);
                mFtpSiteIDSave = value;
                rk.SetValue("FtpSiteIDSave", mFtpSiteIDSave);
                //등록정보
                NotifyPropertyChanged("FtpSiteIDSave");
            }
        }

        /// <summary>
        /// Kept as text in the registry value FtpSitePassword and in mFtpSitePassword. It is loaded
        /// once, then served from the field.
        /// </summary>
        public string FtpSitePassword
        {
            get
            {
                if (readmFtpSitePassword)
                    return mFtpSitePassword;
                RegistryKey rk = Registry.CurrentUser.OpenSubKey(strKey);
                if (rk == null)
                    rk = Registry.CurrentUser.CreateSubKey(strKey);
                readmFtpSitePassword = true;
                mFtpSitePassword = (string)rk.GetValue("FtpSitePassword", mFtpSitePassword);
                return mFtpSitePassword;
            }
            set
            {
                RegistryKey rk = Registry.CurrentUser.OpenSubKey(strKey, true);
                if (rk == null)
                    rk = Registry.CurrentUser.CreateSubKey(strKey);
                // value must not be null, because ToString is called on it.
                rk.SetValue("FtpSitePassword", value.ToString());
                mFtpSitePassword = value.ToString();
                //등록정보
                NotifyPropertyChanged("FtpSitePassword");
            }
        }

        /// <summary>
        /// Flag loaded once and persisted as "True" or "False", in the same way as FtpSiteIDSave.
        /// </summary>
        public bool FtpSitePasswordSave
        {
            get
            {
                if (readmFtpSitePasswordSave)
                    return mFtpSitePasswordSave;
                RegistryKey rk = Registry.CurrentUser.OpenSubKey(strKey);
                if (rk == null)
                    rk = Registry.CurrentUser.CreateSubKey(strKey);
                readmFtpSitePasswordSave = true;
                mFtpSitePasswordSave = Convert.ToBoolean(rk.GetValue("FtpSitePasswordSave", mFtpSitePasswordSave));
                return mFtpSitePasswordSave;
            }
            set
            {
                RegistryKey rk = Registry.CurrentUser.OpenSubKey(strKey, true);
                if (rk == null)
                    rk = Registry.CurrentUser.CreateSubKey(strKey);
                mFtpSitePasswordSave = value;
                rk.SetValue("FtpSitePasswordSave", mFtpSitePasswordSave);
                //등록정보
                NotifyPropertyChanged("FtpSitePasswordSave");
            }
        }



        /// <summary>
        /// Not cached. Each get reads the value and returns 1 when it is missing. The (int) cast
        /// expects the DWORD that the setter writes.
        /// </summary>
        public int CanvasGridBGAlpha
        {
            get
            {
                RegistryKey rk = Registry.CurrentUser.OpenSubKey(strKey);
                if (rk == null)
                    rk = Registry.CurrentUser.CreateSubKey(strKey);
                return (int)rk.GetValue("CanvasGridBGAlpha", 1);
            }
            set
            {
                RegistryKey rk = Registry.CurrentUser.OpenSubKey(strKey, true);
                if (rk == null)
                    rk = Registry.CurrentUser.CreateSubKey(strKey);

                rk.SetValue("CanvasGridBGAlpha", value);
                //등록정보
                NotifyPropertyChanged("CanvasGridBGAlpha");
            }
        }
        /// <summary>
        /// Chooses the active icon for function 13 from Instance.RGProgramSelect: WebBrowser gives
        /// "_13_11A", ScreenKeyboard gives "_13_22A" and CustomProgram gives "_13_33A". When
        /// PowerInkWindow.Instance is null, or the selection matches none of these, "_13_11A" is
        /// kept.
        /// </summary>
        public ImageSource Func13IconActive
        {
            get
            {
                string imgName = "_13_11A";
                if (PowerInkWindow.Instance != null)
                {
                    // RGProgramSelect is compared with the enum member names as strings, so the
                    // match is exact and case-sensitive.
                    if (Instance.RGProgramSelect == enumRGProgramSelect.WebBrowser.ToString())
                        imgName = "_13_11A";
                    else if (Instance.RGProgramSelect == enumRGProgramSelect.ScreenKeyboard.ToString())
                        imgName = "_13_22A";
                    else if (Instance.RGProgramSelect == enumRGProgramSelect.CustomProgram.ToString())
                        imgName = "_13_33A";
                }
                return PowerInkWindow.Bitmap2ImageSource(imgName, "");
            }
        }
        /// <summary>
        /// Inactive counterpart of Func13IconActive. It uses the same selection rules with the "D"
        /// image names.
        /// </summary>
        public ImageSource Func13IconDeactive
        {
            get
            {
                string imgName = "_13_11D";
                if (PowerInkWindow.Instance != null)
                {
                    if (Instance.RGProgramSelect == enumRGProgramSelect.WebBrowser.ToString())
                        imgName = "_13_11D";
                    else if (Instance.RGProgramSelect == enumRGProgramSelect.ScreenKeyboard.ToString())
                        imgName = "_13_22D";
                    else if (Instance.RGProgramSelect == enumRGProgramSelect.CustomProgram.ToString())
                        imgName = "_13_33D";
                }
                return PowerInkWindow.Bitmap2ImageSource(imgName, "");
            }
        }



        /// <summary>
        /// An empty UserDefineLogoPng gives the "blankWhite" bitmap; any other value is loaded as
        /// an image location.
        /// </summary>
        public ImageSource ImgUserDefineLogoPng
        {
            get
            {
                if (this.UserDefineLogoPng != "")
                {
                    BitmapImage image = new BitmapImage();
                    // UriSource must be assigned between BeginInit and EndInit; EndInit starts
                    // loading from that source.
                    image.BeginInit();
                    // The Uri(string) constructor needs an absolute path or URI here; a relative
                    // string throws UriFormatException.
                    image.UriSource = new Uri(this.UserDefineLogoPng);
                    image.EndInit();
                    return image;
                }
                else
                {
                    return PowerInkWindow.Bitmap2ImageSource("blankWhite", "");
                }
            }
        }
        /// <summary>
        /// Uses the same RGProgramSelect mapping as Func13IconActive and selects "_13_11SM",
        /// "_13_22SM" or "_13_33SM", with "_13_11SM" as the fallback.
        /// </summary>
        public ImageSource Func13IconSmartEboard
        {
            get
            {
                string imgName = "_13_11SM";
                if (Instance.RGProgramSelect == enumRGProgramSelect.WebBrowser.ToString())
                    imgName = "_13_11SM";
                else if (Instance.RGProgramSelect == enumRGProgramSelect.ScreenKeyboard.ToString())
                    imgName = "_13_22SM";
                else if (Instance.RGProgramSelect == enumRGProgramSelect.CustomProgram.ToString())
                    imgName = "_13_33SM";
                return PowerInkWindow.Bitmap2ImageSource(imgName, "");
            }
        }

        /// <summary>
        /// MY_BOARD mode selects "_09_11A" and every other window mode selects "_09_22A". With no
        /// PowerInkWindow.Instance, the MY_BOARD image is used.
        /// </summary>
        public ImageSource Func09IconActive
        {
            get
            {
                string imgName = "_09_11A";
                if (PowerInkWindow.Instance != null)
                {
                    if (PowerInkWindow.Instance.CurrentWindowMode == PenTouchCommon.MYBOARD_MODE.MY_BOARD)
                        imgName = "_09_11A";
                    else
                        imgName = "_09_22A";
                }
                return PowerInkWindow.Bitmap2ImageSource(imgName, "");
            }
        }
        /// <summary>
        /// Inactive variant that follows the same mode rule as Func09IconActive.
        /// </summary>
        public ImageSource Func09IconDeactive
        {
            get
            {
                string imgName = "_09_11D";
                if (PowerInkWindow.Instance != null)
                {
                    if (PowerInkWindow.Instance.CurrentWindowMode == PenTouchCommon.MYBOARD_MODE.MY_BOARD)
                        imgName = "_09_11D";
                    else
                        imgName = "_09_22D";
                }
                return PowerInkWindow.Bitmap2ImageSource(imgName, "");
            }
        }


        /// <summary>
        /// Palette icon 12 uses the same MY_BOARD test: "_P12_11A" in MY_BOARD or when there is no
        /// window instance, and "_P12_22A" otherwise.
        /// </summary>
        public ImageSource FuncPaletteIcon12thA
        {
            get
            {
                string imgName = "_P12_11A";
                if (PowerInkWindow.Instance != null)
                {
                    if (PowerInkWindow.Instance.CurrentWindowMode == PenTouchCommon.MYBOARD_MODE.MY_BOARD)
                        imgName = "_P12_11A";
                    else
                        imgName = "_P12_22A";
                }
                return PowerInkWindow.Bitmap2ImageSource(imgName, "");
            }
        }
        /// <summary>
        /// Inactive palette variant with the same rule.
        /// </summary>
        public ImageSource FuncPaletteIcon12thD
        {
            get
            {
                string imgName = "_P12_11D";
                if (PowerInkWindow.Instance != null)
                {
                    if (PowerInkWindow.Instance.CurrentWindowMode == PenTouchCommon.MYBOARD_MODE.MY_BOARD)
                        imgName = "_P12_11D";
                    else
                        imgName = "_P12_22D";
                }
                return PowerInkWindow.Bitmap2ImageSource(imgName, "");
            }
        }


        /// <summary>
        /// Raises notifications for the four icons whose image names depend on CurrentWindowMode,
        /// so bindings call their getters again, and then updates WheneverVisibleIfWindowMode. It
        /// dereferences PowerInkWindow.Instance, so that instance must exist when this runs. The
        /// function 13 icons depend on RGProgramSelect rather than the mode and are not refreshed
        /// here.
        /// </summary>
        public void ModeChanged()
        {

            NotifyPropertyChanged("Func09IconActive");
            NotifyPropertyChanged("Func09IconDeactive");
            NotifyPropertyChanged("FuncPaletteIcon12thA");
            NotifyPropertyChanged("FuncPaletteIcon12thD");

            // Only WINPEN_MODE makes the element Visible. MY_BOARD and any other mode give Hidden,
            // which in WPF still keeps the element's layout space.
            if (PowerInkWindow.Instance.CurrentWindowMode == PenTouchCommon.MYBOARD_MODE.WINPEN_MODE)
                this.WheneverVisibleIfWindowMode = Visibility.Visible;
            else
                this.WheneverVisibleIfWindowMode = Visibility.Hidden;
        }


        /// <summary>
        /// Recomputed on every get, so mCaptureTypeWindows8 serves only as working storage. Two
        /// product cases force 1 without touching the registry: PRODUCT_MODE_POWERFOOTPEN, and an
        /// mOemExecuteFileName that contains "PowerConferencePen". In all other cases a stored
        /// value other than -1 is returned as it is.
        /// </summary>
        public int CaptureTypeWindows8
        {
            get
            {
                if (RegiHelperSrc.ProductMode== RegHelperCom.enumProductMode.PRODUCT_MODE_POWERFOOTPEN)
                    mCaptureTypeWindows8 = 1;
                else if (mOemExecuteFileName.IndexOf("PowerConferencePen") > -1)
                    mCaptureTypeWindows8 = 1;
                else
                {
                    RegistryKey rk = Registry.CurrentUser.OpenSubKey(strKey, true);
                    if (rk == null)
                        rk = Registry.CurrentUser.CreateSubKey(strKey);
                    mCaptureTypeWindows8 = (int)rk.GetValue("CaptureTypeWindows8", -1);
                    // -1 means no stored choice. If CNativeWIN32.isWindows8 is true, 1 is stored.
                    // Otherwise a CurrentScreen bounds width or height above 2000 picks 1: bounds
                    // of 2560x1440 give 1, and 1920x1080 give 0. The result is written back, so
                    // this test runs only until a value is stored.
                    if (mCaptureTypeWindows8 == -1)
                    {
                        if (CNativeWIN32.isWindows8)
                        {
                            mCaptureTypeWindows8 = 1;
                            rk.SetValue("CaptureTypeWindows8", 1);
                        }
                        else
                        {
                            if (PowerInkWindow.Instance.CurrentScreen.Bounds.Width > 2000)
                                mCaptureTypeWindows8 = 1;
                            else if (PowerInkWindow.Instance.CurrentScreen.Bounds.Height > 2000)
                                mCaptureTypeWindows8 = 1;
                            else
                                mCaptureTypeWindows8 = 0;
                            rk.SetValue("CaptureTypeWindows8", mCaptureTypeWindows8);
                        }
                    }
                }
                return mCaptureTypeWindows8;
            }
            // Writes the DWORD without updating mCaptureTypeWindows8, because the getter rereads
            // the registry. In the two forced product cases the value is still written, but the
            // getter keeps returning 1.
            set
            {
                RegistryKey rk = Registry.CurrentUser.OpenSubKey(strKey, true);
                if (rk == null)
                    rk = Registry.CurrentUser.CreateSubKey(strKey);
                rk.SetValue("CaptureTypeWindows8", value);
                this.NotifyPropertyChanged("CaptureTypeWindows8");
            }
        }
        /// <summary>
        /// Boolean view of CaptureTypeWindows8, where only 1 reads as true. Its setter stores 1 or
        /// 0, which raises CaptureTypeWindows8's notification before this property's own.
        /// </summary>
        public bool UseCaptureTypeWindows8
        {
            get
            {
                if (this.CaptureTypeWindows8 == 1)
                    return true;
                else
                    return false;
            }
            set
            {
                if (value)
                    this.CaptureTypeWindows8 = 1;
                else
                    this.CaptureTypeWindows8 = 0;
                this.NotifyPropertyChanged("UseCaptureTypeWindows8");
            }
        }


        /// <summary>
        /// Cached integer with a valid range of -1 to 9. A cached value below -1 means not loaded,
        /// so once an in-range value is cached the registry is not read again. The value is read
        /// through Convert.ToString, so both a stored string and the DWORD the setter writes can be
        /// parsed.
        /// </summary>
        public int TouchIdleMiliSec
        {
            get
            {
                if (this.mTouchIdleMiliSec < -1)
                {
                    RegistryKey rk = Registry.CurrentUser.OpenSubKey(strKey, true);
                    if (rk == null)
                        rk = Registry.CurrentUser.CreateSubKey(strKey);
                    string val = Convert.ToString(rk.GetValue("TouchIdleMiliSec", ""));

                    if (val == "")
                    {
                        val = "-1";
                        rk.SetValue("TouchIdleMiliSec", val);
                    }
                    else
                    {
                        int temp = -1;
                        // Only FormatException is caught. Digits beyond the int range raise
                        // OverflowException out of the getter.
                        try
                        {
                            temp = Convert.ToInt32(val);
                        }
                        catch (FormatException e)
                        {
                            temp = -2;
                        }
                        // Unparsable text becomes -2 and fails this check like any out-of-range
                        // number. For example, "15" and "abc" both reset the stored value to "-1",
                        // while "5" passes and is cached as 5.
                        if (temp > 9 || temp < -1)
                        {
                            val = "-1";
                            rk.SetValue("TouchIdleMiliSec", val);
                        }
                    }
                    // val now holds a checked numeral, so this conversion succeeds.
                    this.mTouchIdleMiliSec = Convert.ToInt32(val);
                }
                return this.mTouchIdleMiliSec;
            }
            // The setter does no range check, so a value outside -1..9 is stored and cached. The
            // getter does not correct it while the cache is set. It is written as an integer, which
            // a later cold read takes through Convert.ToString.
            set
            {
                RegistryKey rk = Registry.CurrentUser.OpenSubKey(strKey, true);
                if (rk == null)
                    rk = Registry.CurrentUser.CreateSubKey(strKey);

                rk.SetValue("TouchIdleMiliSec", value);
                this.mTouchIdleMiliSec = value;
                this.NotifyPropertyChanged("TouchIdleMiliSec");
            }
        }
        /// <summary>
        /// Uses the same scheme as TouchIdleMiliSec, with a range of 1 to 100 and a default of 2. A
        /// cached value below 1 means not loaded.
        /// </summary>
        public int TouchLoadMiliSec1To100
        {
            get
            {
                if (this.mTouchLoadMiliSec1To100 < 1)
                {
                    RegistryKey rk = Registry.CurrentUser.OpenSubKey(strKey, true);
                    if (rk == null)
                        rk = Registry.CurrentUser.CreateSubKey(strKey);
                    string val = Convert.ToString(rk.GetValue("TouchLoadMiliSec1To100", ""));
                    if (val == "")
                    {
                        val = "2";
                        rk.SetValue("TouchLoadMiliSec1To100", val);
                    }
                    else
                    {
                        int tombi = 2;
                        try
                        {
                            tombi = Convert.ToInt32(val);
                        }
                        catch (FormatException e)
                        {
                            tombi = -2;
                        }
                        // For example, a stored "0" or "150" fails this check and is replaced with
                        // "2". "abc" becomes -2 in the catch and is replaced the same way. "40"
                        // passes and is cached as 40.
                        if (tombi > 100 || tombi < 1)
                        {
                            val = "2";
                            rk.SetValue("TouchLoadMiliSec1To100", val);
                        }
                    }

                    this.mTouchLoadMiliSec1To100 = Convert.ToInt32(val);
                }
                return this.mTouchLoadMiliSec1To100;
            }
            // No range check is done. A value of 0 is written as a DWORD and cached, but since 0
            // is below 1 the next get rereads it, finds "0" out of range and rewrites "2". A value
            // such as 500 stays cached and is returned unchanged.
            set
            {
                RegistryKey rk = Registry.CurrentUser.OpenSubKey(strKey, true);
                if (rk == null)
                    rk = Registry.CurrentUser.CreateSubKey(strKey);
                rk.SetValue("TouchLoadMiliSec1To100", value);
                this.mTouchLoadMiliSec1To100 = value;
                this.NotifyPropertyChanged("TouchLoadMiliSec1To100");
            }
        }

        /// <summary>
        /// A null cache means not loaded. SetValue writes the bool as the text "True" or "False",
        /// so the (string) cast and Convert.ToBoolean read it back. Convert.ToBoolean accepts those
        /// words in any letter case and throws FormatException on other text.
        /// </summary>
        public bool RealTimeFitToCurve
        {
            get
            {
                if (this.mRealTimeFitToCurve == null)
                {
                    RegistryKey rk = Registry.CurrentUser.OpenSubKey(strKey);
                    if (rk == null)
                        rk = Registry.CurrentUser.CreateSubKey(strKey);
                    string val = (string)rk.GetValue("RealTimeFitToCurve", "");
                    // For a missing or empty value, the default True goes through the public
                    // setter. The setter opens its own writable key, since this one was opened
                    // read-only, writes the value, fills the cache and raises a notification. The
                    // next line then stores the same value in the cache again.
                    if (val == "")
                    {
                        val = "True";
                        this.RealTimeFitToCurve = Convert.ToBoolean(val);
                    }
                    this.mRealTimeFitToCurve = Convert.ToBoolean(val);
                }
                // Comparing the nullable field with true yields a plain bool.
                return this.mRealTimeFitToCurve == true;
            }
            set
            {
                RegistryKey rk = Registry.CurrentUser.OpenSubKey(strKey, true);
                if (rk == null)
                    rk = Registry.CurrentUser.CreateSubKey(strKey);
                rk.SetValue("RealTimeFitToCurve", value);
                this.mRealTimeFitToCurve = value;
                this.NotifyPropertyChanged("RealTimeFitToCurve");
            }
        }



        /// <summary>
        /// Follows the same load-once pattern as RealTimeFitToCurve, with a default of False that
        /// is persisted through the setter on first read.
        /// </summary>
        public bool IsCheckedUnipen
        {
            get
            {
                if (this.mIsCheckedUnipen == null)
                {
                    RegistryKey rk = Registry.CurrentUser.OpenSubKey(strKey);
                    if (rk == null)
                        rk = Registry.CurrentUser.CreateSubKey(strKey);
                    string val = (string)rk.GetValue("IsCheckedUnipen", "");
                    if (val == "")
                    {
                        val = "False";
                        this.IsCheckedUnipen = Convert.ToBoolean(val);
                    }
                    this.mIsCheckedUnipen = Convert.ToBoolean(val);
                }
                return this.mIsCheckedUnipen == true;
            }
            set
            {
                RegistryKey rk = Registry.CurrentUser.OpenSubKey(strKey, true);
                if (rk == null)
                    rk = Registry.CurrentUser.CreateSubKey(strKey);
                rk.SetValue("IsCheckedUnipen", value);
                this.mIsCheckedUnipen = value;
                this.NotifyPropertyChanged("IsCheckedUnipen");
            }
        }

        
        /// <summary>
        /// Follows the same pattern, with a default of True written through the setter when the
        /// value is missing.
        /// </summary>
        public bool RealTimeAfterFitToCurve
        {
            get
            {
                if (this.mRealTimeAfterFitToCurve == null)
                {
                    RegistryKey rk = Registry.CurrentUser.OpenSubKey(strKey);
                    if (rk == null)
                        rk = Registry.CurrentUser.CreateSubKey(strKey);
                    string val = (string)rk.GetValue("RealTimeAfterFitToCurve", "");
                    if (val == "")
                    {
                        val = "True";
                        this.RealTimeAfterFitToCurve = Convert.ToBoolean(val);
                    }
                    this.mRealTimeAfterFitToCurve = Convert.ToBoolean(val);
                }
                return this.mRealTimeAfterFitToCurve == true;
            }
            set
            {
                RegistryKey rk = Registry.CurrentUser.OpenSubKey(strKey, true);
                if (rk == null)
                    rk = Registry.CurrentUser.CreateSubKey(strKey);
                rk.SetValue("RealTimeAfterFitToCurve", value);
                this.mRealTimeAfterFitToCurve = value;
                this.NotifyPropertyChanged("RealTimeAfterFitToCurve");
            }
        }

        /// <summary>
        /// Follows the same pattern, with a default of False. The setter stores "True" or "False"
        /// as text, which the getter parses.
        /// </summary>
        public bool PressurePenRetouching
        {
            get
            {
                if (this.mPressurePenRetouching == null)
                {
                    RegistryKey rk = Registry.CurrentUser.OpenSubKey(strKey);
                    if (rk == null)
                        rk = Registry.CurrentUser.CreateSubKey(strKey);
                    string val = (string)rk.GetValue("PressurePenRetouching", "");
                    if (val == "")
                    {
                        val = "False";
                        this.PressurePenRetouching = Convert.ToBoolean(val);
                    }
                    this.mPressurePenRetouching = Convert.ToBoolean(val);
                }
                return this.mPressurePenRetouching == true;
            }
            set
            {
                RegistryKey rk = Registry.CurrentUser.OpenSubKey(strKey, true);
                if (rk == null)
                    rk = Registry.CurrentUser.CreateSubKey(strKey);
                rk.SetValue("PressurePenRetouching", value);
                this.mPressurePenRetouching = value;
                this.NotifyPropertyChanged("PressurePenRetouching");
            }
        }

        /// <summary>
        /// Follows the same nullable-cache pattern, with a default of False.
        /// </summary>
        public bool AllowStylusLongClick
        {
            get
            {
                if (this.mAllowStylusLongClick == null)
                {
                    RegistryKey rk = Registry.CurrentUser.OpenSubKey(strKey);
                    if (rk == null)
                        rk = Registry.CurrentUser.CreateSubKey(strKey);
                    string val = (string)rk.GetValue("AllowStylusLongClick", "");
                    if (val == "")
                    {
                        val = "False";
                        this.AllowStylusLongClick = Convert.ToBoolean(val);
                    }
                    this.mAllowStylusLongClick = Convert.ToBoolean(val);
                }
                return this.mAllowStylusLongClick == true;
            }
            set
            {
                RegistryKey rk = Registry.CurrentUser.OpenSubKey(strKey, true);
                if (rk == null)
                    rk = Registry.CurrentUser.CreateSubKey(strKey);
                rk.SetValue("AllowStylusLongClick", value);
                this.mAllowStylusLongClick = value;
                this.NotifyPropertyChanged("AllowStylusLongClick");
            }
        }


        /// <summary>
        /// Follows the same nullable-cache pattern, with a default of False. After the first read
        /// the getter never rereads the registry.
        /// </summary>
        public bool StartAutoBoardMode
        {
            get
            {
                if (this.mStartAutoBoardMode == null)
                {
                    RegistryKey rk = Registry.CurrentUser.OpenSubKey(strKey);
                    if (rk == null)
                        rk = Registry.CurrentUser.CreateSubKey(strKey);
                    string val = (string)rk.GetValue("StartAutoBoardMode", "");
                    if (val == "")
                    {
                        val = "False";
                        this.StartAutoBoardMode = Convert.ToBoolean(val);
                    }
                    this.mStartAutoBoardMode = Convert.ToBoolean(val);
                }
                return this.mStartAutoBoardMode == true;
            }
            set
            {
                RegistryKey rk = Registry.CurrentUser.OpenSubKey(strKey, true);
                if (rk == null)
                    rk = Registry.CurrentUser.CreateSubKey(strKey);
                rk.SetValue("StartAutoBoardMode", value);
                this.mStartAutoBoardMode = value;
                this.NotifyPropertyChanged("StartAutoBoardMode");
            }
        }


        /// <summary>
        /// Follows the same pattern, with a default of False persisted through the setter.
        /// </summary>
        public bool UseBGImgOptimze
        {
            get
            {
                if (this.mUseBGImgOptimze == null)
                {
                    RegistryKey rk = Registry.CurrentUser.OpenSubKey(strKey);
                    if (rk == null)
                        rk = Registry.CurrentUser.CreateSubKey(strKey);
                    string val = (string)rk.GetValue("UseBGImgOptimze", "");
                    if (val == "")
                    {
                        val = "False";
                        this.UseBGImgOptimze = Convert.ToBoolean(val);
                    }
                    this.mUseBGImgOptimze = Convert.ToBoolean(val);
                }
                return this.mUseBGImgOptimze == true;
            }
            set
            {
                RegistryKey rk = Registry.CurrentUser.OpenSubKey(strKey, true);
                if (rk == null)
                    rk = Registry.CurrentUser.CreateSubKey(strKey);
                rk.SetValue("UseBGImgOptimze", value);
                this.mUseBGImgOptimze = value;
                this.NotifyPropertyChanged("UseBGImgOptimze");
            }
        }


        /// <summary>
        /// Follows the same pattern as UseBGImgOptimze under its own registry value name, with a
        /// default of False.
        /// </summary>
        public bool UseGestureBGImgOptimze
        {
            get
            {
                if (this.mUseGestureBGImgOptimze == null)
                {
                    RegistryKey rk = Registry.CurrentUser.OpenSubKey(strKey);
                    if (rk == null)
                        rk = Registry.CurrentUser.CreateSubKey(strKey);
                    string val = (string)rk.GetValue("UseGestureBGImgOptimze", "");
                    if (val == "")
                    {
                        val = "False";
                        this.UseGestureBGImgOptimze = Convert.ToBoolean(val);
                    }
                    this.mUseGestureBGImgOptimze = Convert.ToBoolean(val);
                }
                return this.mUseGestureBGImgOptimze == true;
            }
            set
            {
                RegistryKey rk = Registry.CurrentUser.OpenSubKey(strKey, true);
                if (rk == null)
                    rk = Registry.CurrentUser.CreateSubKey(strKey);
                rk.SetValue("UseGestureBGImgOptimze", value);
                this.mUseGestureBGImgOptimze = value;
                this.NotifyPropertyChanged("UseGestureBGImgOptimze");
            }
        }

    }


}
