/*
 * Keeps per-user settings in HKEY_CURRENT_USER subkeys named by strKey, strKey_tso and strKey_bit,
 * and exposes them as bindable properties. Each accessor opens or creates its subkey, then reads
 * with a fallback default or writes the new value. Many getters cache the result in a nullable
 * field so that the registry is read only once, and setters refresh that cache and raise
 * PropertyChanged for the property and for the properties derived from it. Several getters repair
 * what they read by calling their own setter, so reading a property can write to the registry and
 * raise notifications. Some values are also passed to RegHelperCom.Instance and to
 * PenTouchCommon.Utils.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Media;
using Microsoft.Win32;
using PenTouchCommon;
using System.ComponentModel;
using System.IO;

namespace ValdeFen
{
    public partial class RegiHelperSrc : INotifyPropertyChanged
    {
        /// <summary>
        /// Eraser opacity on a 0-100 scale, cached in m_EMREraserOpacity100 after the first read.
        /// EMREraserOpacity turns it into a 0-1 fraction.
        /// </summary>
        public int EMREraserOpacity100
        {
            get
            {
                // The registry is only consulted while the cache is empty, which is before the
                // first read or the first assignment.
                if (!m_EMREraserOpacity100.HasValue)
                {
                    Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(strKey, true);
                    // OpenSubKey returns null when the subkey does not exist, and CreateSubKey
                    // then makes it so that the read below has a key to use.
                    if (key == null) key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(strKey);
                    try
                    {
                        // GetValue returns -1 when the value is missing. A value stored as
                        // something other than a DWORD makes this cast throw, and the catch below
                        // handles it.
                        int v = (int)key.GetValue("EMREraserOpacity100", -1);
                        if (v == -1)
                        {
                            // For a missing value, the setter writes the default to the registry
                            // and raises both notifications. It also fills the cache, which the
                            // clamped assignment further down then overwrites.
                            if (v != EMRERASEROPACITY0) EMREraserOpacity100 = EMRERASEROPACITY0;
                            v = EMRERASEROPACITY0;
                        }
                        // Stored values are clamped into 0-100: 130 reads as 100 and -5 reads as
                        // 0. Only -1 is treated as missing.
                        if (v < 0) v = 0;
                        else if (100 < v) v = 100;
                        m_EMREraserOpacity100 = v;
                    }
                    catch (Exception e)
                    {
                        // An unreadable value falls back to the default without writing it back,
                        // so the next process meets the same bad value.
                        m_EMREraserOpacity100 = EMRERASEROPACITY0;
                    }
                }
                return m_EMREraserOpacity100.Value;
            }
            // The raw value is written to the registry, but the cache holds the clamped value.
            // Setting 150 stores 150 and reads back as 100, and a fresh process also gets 100
            // after its own clamp.
            set
            {
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(strKey, true);
                //키가 없을 때는 키를 새로 생성 
                if (key == null) key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(strKey);
                key.SetValue("EMREraserOpacity100", value);

                m_EMREraserOpacity100 = value;
                if (m_EMREraserOpacity100 < 0) m_EMREraserOpacity100 = 0;
                else if (100 < m_EMREraserOpacity100) m_EMREraserOpacity100 = 100;

                // EMREraserOpacity is derived from this value, so both names are raised.
                NotifyPropertyChanged("EMREraserOpacity100");
                NotifyPropertyChanged("EMREraserOpacity");
            }
        }

        /// <summary>
        /// Long-click interval, cached in m_LongClickInterval and clamped between
        /// LONGCLICKINTERVAL_MIN1500 and LONGCLICKINTERVAL_MAX3000.
        /// </summary>
        public int LongClickInterval
        {
            get
            {
                if (!m_LongClickInterval.HasValue)
                {
                    Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(strKey, true);
                    if (key == null) key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(strKey);
                    try
                    {
                        // -1 marks a missing value. A value that is not a DWORD throws here and
                        // takes the catch fallback.
                        int v = (int)key.GetValue("LongClickInterval", -1);
                        if (v == -1)
                        {
                            // A missing value is written back as LONGCLICKINTERVAL_DEF1500 through
                            // the setter. The setter also clears the LongClickSafeCoeff cache and
                            // raises both notifications.
                            if (v != LONGCLICKINTERVAL_DEF1500) LongClickInterval = LONGCLICKINTERVAL_DEF1500;
                            v = LONGCLICKINTERVAL_DEF1500;
                        }
                        // Out-of-range values are brought to the nearest bound before caching.
                        if (v < LONGCLICKINTERVAL_MIN1500) v = LONGCLICKINTERVAL_MIN1500;
                        else if (LONGCLICKINTERVAL_MAX3000 < v) v = LONGCLICKINTERVAL_MAX3000;
                        m_LongClickInterval = v;
                    }
                    catch (Exception e)
                    {
                        // The fallback is cached but not written to the registry.
                        m_LongClickInterval = LONGCLICKINTERVAL_DEF1500;
                    }
                }
                return m_LongClickInterval.Value;
            }
            set
            {
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(strKey, true);
                //키가 없을 때는 키를 새로 생성 
                if (key == null) key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(strKey);
                // As with the opacity, the registry gets the unclamped value and only the cache is
                // clamped.
                key.SetValue("LongClickInterval", value);

                m_LongClickInterval = value;
                if (m_LongClickInterval < LONGCLICKINTERVAL_MIN1500) m_LongClickInterval = LONGCLICKINTERVAL_MIN1500;
                else if (LONGCLICKINTERVAL_MAX3000 < m_LongClickInterval) m_LongClickInterval = LONGCLICKINTERVAL_MAX3000;
                // Clearing this cache makes LongClickSafeCoeff recompute from the new interval the
                // next time it is read.
                m_LongClickSafeCoeff = null;

                NotifyPropertyChanged("LongClickInterval");
                NotifyPropertyChanged("LongClickSafeCoeff");
            }
        }
        /// <summary>
        /// The last decimal digit of LongClickInterval: an interval of 1507 gives 7. It is cached
        /// until the interval setter clears it.
        /// </summary>
        public int LongClickSafeCoeff
        {
            get
            {
                if (!m_LongClickSafeCoeff.HasValue)
                {
                    m_LongClickSafeCoeff = LongClickInterval % 10;
                }
                return m_LongClickSafeCoeff.Value;
            }
        }

        /// <summary>
        /// Not cached: every read goes to the registry. A missing value reads as 10, and no range
        /// is applied.
        /// </summary>
        public int TmpPathCheckDate
        {
			get
			{
                // Opened read-only, which is enough because the getter only reads.
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(strKey);
                //키가 없을 때는 키를 새로 생성 
                if (key == null) key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(strKey);

                int value = (int)key.GetValue("TmpPathCheckDate", -1);
                if (value == -1) value = 10;
                return value;
			}
			set
			{
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(strKey, true);
                //키가 없을 때는 키를 새로 생성 
                if (key == null) key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(strKey);
                key.SetValue("TmpPathCheckDate", value);

                NotifyPropertyChanged("TmpPathCheckDate");
			}
        }

        /// <summary>
        /// Not cached: every read goes to the registry and clamps the result.
        /// </summary>
        public int TmpPathCheckCount
        {
            get
            {
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(strKey);
                //키가 없을 때는 키를 새로 생성 
                if (key == null) key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(strKey);

                int value = (int)key.GetValue("TmpPathCheckCount", -1);
                // A missing value becomes 500, and then the value is clamped into 100-10000: 50
                // reads as 100 and 20000 as 10000. The setter stores whatever it is given.
                if (value == -1) value = 500;
                if (value < 100) value = 100;
                else if (10000 < value) value = 10000;
                return value;
            }
            set
            {
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(strKey, true);
                //키가 없을 때는 키를 새로 생성 
                if (key == null) key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(strKey);
                key.SetValue("TmpPathCheckCount", value);

                NotifyPropertyChanged("TmpPathCheckCount");
            }
        }

        /// <summary>
        /// Index of the selected COM name, cached after the first read. A missing value reads as 0,
        /// and no range check is made.
        /// </summary>
        public int ComNameIndex
        {
            get
            {
                if (!m_ComNameIndex.HasValue)
                {
                    Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(strKey);
                    //키가 없을 때는 키를 새로 생성 
                    if (key == null) key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(strKey);

                    int v = (int)key.GetValue("ComNameIndex", -1);
                    if (v == -1) v = 0;
                    m_ComNameIndex = v;
                }
                return m_ComNameIndex.Value;
            }
            set
            {
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(strKey, true);
                //키가 없을 때는 키를 새로 생성 
                if (key == null) key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(strKey);

                // The cache is updated before the write, so later reads see the new index at once.
                m_ComNameIndex = value;
                key.SetValue("ComNameIndex", value);

                // The current COM send channel is closed first. Then the status text and error in
                // RegHelperCom.Instance and Utils.ErrorComIndex are cleared before listeners are
                // told about the change.
                PenTouchCommon.Utils.ComSend_CloseTry();
                RegHelperCom.Instance.ComPortSummary = "";
                RegHelperCom.Instance.ComPortError = "";
                PenTouchCommon.Utils.ErrorComIndex = null;
                
                NotifyPropertyChanged("ComNameIndex");

                // The new index is passed to ComSend_Ready only after the old channel has been
                // closed and the status reset.
                PenTouchCommon.Utils.ComSend_Ready(value);
            }
        }

        /// <summary>
        /// Cached index. A missing value reads as 10. A stored -1 cannot be told apart from a
        /// missing value, and no range check is made.
        /// </summary>
        public int SK2019DrawParamIndex
        {
            get
            {
                if (!m_SK2019DrawParamIndex.HasValue)
                {
                    Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(strKey);
                    //키가 없을 때는 키를 새로 생성 
                    if (key == null) key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(strKey);

                    int v = (int)key.GetValue("SK2019DrawParamIndex", -1);
                    if (v == -1) v = 10;
                    m_SK2019DrawParamIndex = v;
                }
                return m_SK2019DrawParamIndex.Value;
            }
            set
            {
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(strKey, true);
                //키가 없을 때는 키를 새로 생성 
                if (key == null) key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(strKey);

                m_SK2019DrawParamIndex = value;
                key.SetValue("SK2019DrawParamIndex", value);
                NotifyPropertyChanged("SK2019DrawParamIndex");
            }
        }

        /// <summary>
        /// Cached index. A missing value reads as 2. A stored -1 is treated like a missing value.
        /// </summary>
        public int SK2019VelocityParamIndex
        {
            get
            {
                if (!m_SK2019VelocityParamIndex.HasValue)
                {
                    Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(strKey);
                    //키가 없을 때는 키를 새로 생성 
                    if (key == null) key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(strKey);

                    int v = (int)key.GetValue("SK2019VelocityParamIndex", -1);
                    if (v == -1) v = 2;
                    m_SK2019VelocityParamIndex = v;
                }
                return m_SK2019VelocityParamIndex.Value;
            }
            set
            {
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(strKey, true);
                //키가 없을 때는 키를 새로 생성 
                if (key == null) key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(strKey);

                m_SK2019VelocityParamIndex = value;
                key.SetValue("SK2019VelocityParamIndex", value);
                NotifyPropertyChanged("SK2019VelocityParamIndex");
            }
        }

        /// <summary>
        /// 최초 사용 시작 시간 DWORD형태의 값이며 저장된 값이 없으면 0을 리턴한다.
        /// </summary>
        public int StartedTime
        {
            get
            {
                // CreateSubKey opens the existing subkey or creates it, so the null check on the
                // next line does not change anything here. A missing value reads as 0.
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(strKey);
                //키가 없을 때는 키를 새로 생성 
                if (key == null) key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(strKey);

                return (int)key.GetValue("StartedTime", 0);
            }
            // The setter raises no PropertyChanged, so bound views are not refreshed when this
            // value changes.
            set
            {
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(strKey, true);
                //키가 없을 때는 키를 새로 생성 
                if (key == null) key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(strKey);
                key.SetValue("StartedTime", value);
            }
        }

        /// <summary>
        /// 배경 화면 Grayscale 설정 값.
        /// </summary>
        public int GrayscaleLevel
        {
            // Not cached. WhiteFactor, WhiteFactor2 and BackgroundGrayscale each read the registry
            // again through this getter. A missing value reads as 0.
            get
            {
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(strKey);
                //키가 없을 때는 키를 새로 생성 
                if (key == null) key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(strKey);

                return (int)key.GetValue("GrayscaleLevel", 0);
            }
            set
            {
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(strKey, true);
                //키가 없을 때는 키를 새로 생성 
                if (key == null) key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(strKey);
                key.SetValue("GrayscaleLevel", value);
                // Every property computed from GrayscaleLevel is raised so that bindings pick up
                // the new shade.
                NotifyPropertyChanged("GrayscaleLevel");
                NotifyPropertyChanged("WhiteFactor");
                NotifyPropertyChanged("WhiteFactor2");
                NotifyPropertyChanged("BackgroundGrayscale");
            }
        }

        public int StylusID
        {
            get
            {
                // Read once and cached. A missing value reads as 0.
                if (!m_StylusID.HasValue)
                {
                    Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(strKey);
                    //키가 없을 때는 키를 새로 생성 
                    if (key == null) key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(strKey);

                    m_StylusID = (int)key.GetValue("StylusID", 0);
                }
                return m_StylusID.Value;
            }
            set
            {
                // This is a lifted nullable comparison. Before the first read the cache is null,
                // so the test is true and the value is written even if it matches the registry.
                // Once loaded, an equal value skips both the write and the notification.
                if (m_StylusID != value)
                {
                    Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(strKey, true);
                    //키가 없을 때는 키를 새로 생성 
                    if (key == null) key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(strKey);
                    key.SetValue("StylusID", value);
                    m_StylusID = value;
                    NotifyPropertyChanged("StylusID");
                }
            }
        }

        public double EMREraserOpacity
        {
            get
            {
                // Scales the 0-100 value to a fraction: 35 gives 0.35.
                return EMREraserOpacity100 / 100.0;
            }
        }

        public string TSO_con_ver
        {
            get
            {
                RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(strKey_tso);
                //키가 없을 때는 키를 새로 생성 
                if (key == null) key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(strKey_tso);

                // A missing value reads as "1". The other TSO getters pass this through
                // Convert.ToInt32 and compare it with 3, so the default counts as version 3 or
                // lower. A non-numeric string makes Convert.ToInt32 throw FormatException in those
                // getters.
                string v = (string)key.GetValue("con_ver", "1");
                // The handle is closed as soon as the string has been read.
                key.Close();
                key = null;

                return v;
            }
        }

        /// <summary>
        /// Reading the domain can rewrite it. When the stored value is rejected, the default is
        /// written back through the setter, which raises PropertyChanged during the get.
        /// </summary>
        public string TSO_con_domain
        {
            get
            {
                RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(strKey_tso);
                //키가 없을 때는 키를 새로 생성 
                if (key == null) key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(strKey_tso);

                string v = (string)key.GetValue("con_domain", "");
                key.Close();
                key = null;

                // A one-slot array acts as an output parameter, so checkStrConDomain can hand back
                // a replacement along with its bool result.
                string[] sdom = new string[1];
                // A false result means the slot holds TSO_DEFAULT_DOMAIN. A value accepted here
                // can still be replaced in the next step: the literal address and TSO_DEL_DOMAIN2
                // are always rewritten to the default, and TSO_DEL_DOMAIN3 and TSO_DEL_DOMAIN4 are
                // rewritten when TSO_con_ver is 3 or less. The literal address passes the check as
                // accepted, so only that next step replaces it.
                if (!checkStrConDomain(v, sdom))
                    v = sdom[0];

                // domain 오류가 있으면 수정
                if (v == "203.0.113.58" || v == TSO_DEL_DOMAIN2)
                { TSO_con_domain = TSO_DEFAULT_DOMAIN; v = TSO_DEFAULT_DOMAIN; }
                else if ((v == TSO_DEL_DOMAIN3 || v == TSO_DEL_DOMAIN4) && Convert.ToInt32(TSO_con_ver) <= 3)
                { TSO_con_domain = TSO_DEFAULT_DOMAIN; v = TSO_DEFAULT_DOMAIN; }

                return v;
            }
            set
            {
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(strKey_tso, true);
                //키가 없을 때는 키를 새로 생성 
                if (key == null) key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(strKey_tso);
                // Writes to the strKey_tso subkey, which the getter also reads, so the next get
                // sees the repaired value.
                key.SetValue("con_domain", value);

                NotifyPropertyChanged("TSO_con_domain");
            }
        }

        /// <summary>
        /// Returns true when the domain can be kept as it is. On false, it has set arr_dom[0] to
        /// TSO_DEFAULT_DOMAIN and has already written that default to the registry through the
        /// TSO_con_domain setter.
        /// </summary>
        private bool checkStrConDomain(string sdom, string[] arr_dom)
        {
            string strOrig = sdom;
            bool isRet = false;

            // A switch on a string needs compile-time constants as case labels, so every TSO_*
            // name used here is a const string.
            switch (strOrig)
            {
                // 이 경우에는 변환이 불필요하다
                case TSO_DEFAULT_DOMAIN:
                case TSO_DEFAULT_DOMAIN2:
                case TSO_DEFAULT_DOMAIN3:
                case "203.0.113.58":
                case TSO_DEFAULT_DOMAIN5:
                case TSO_DEFAULT_DOMAIN6:
                case TSO_DEFAULT_DOMAIN7:
                    // The listed values are kept: arr_dom is left untouched and true is returned.
                    isRet = true;
                    break;
                case TSO_DEL_DOMAIN4:
                    // TSO_DEL_DOMAIN4 is kept only when TSO_con_ver is 4 or higher. With con_ver
                    // "3" it is replaced, and with "4" it is kept.
                    if ((Convert.ToInt32(TSO_con_ver) <= 3))
                    {
                        // The replacement goes out through the array slot, and the setter call
                        // below persists it.
                        arr_dom[0] = TSO_DEFAULT_DOMAIN;

                        // return false는 상관없이 TSO_con_domain에 쓰레기가 담겨있으면 수정해주어야 한다
                        TSO_con_domain = TSO_DEFAULT_DOMAIN;
                    }
                    else
                        isRet = true;
                    break;
                case TSO_DEL_DOMAIN3:
                    // TSO_DEL_DOMAIN3 uses the same version split as TSO_DEL_DOMAIN4: it is kept
                    // from version 4 up and replaced at version 3 or below.
                    if (4 <= Convert.ToInt32(TSO_con_ver))
                        isRet = true;
                    else
                    {
                        arr_dom[0] = TSO_DEFAULT_DOMAIN;

                        // return false는 상관없이 TSO_con_domain에 쓰레기가 담겨있으면 수정해주어야 한다
                        TSO_con_domain = TSO_DEFAULT_DOMAIN;
                    }
                    break;
                case TSO_DEL_DOMAIN2:
                // TSO_DEL_DOMAIN2 and every value not listed above are replaced with the default,
                // whatever the version.
                default:
                    {
                        arr_dom[0] = TSO_DEFAULT_DOMAIN;

                        // return false는 상관없이 TSO_con_domain에 쓰레기가 담겨있으면 수정해주어야 한다
                        TSO_con_domain = TSO_DEFAULT_DOMAIN;
                    }
                    break;
            }

            // Only the accepted cases set isRet, so every path that replaces the domain returns
            // false.
            return isRet;
        }


        public string TSO_con_key
        {
            get
            {
                RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(strKey_tso);
                //키가 없을 때는 키를 새로 생성 
                if (key == null) key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(strKey_tso);

                // A missing value reads as an empty string. The value is returned without any
                // check or rewrite.
                string v = (string)key.GetValue("con_key", "");
                key.Close();
                key = null;

                return v;
            }
            set
            {
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(strKey_tso, true);
                //키가 없을 때는 키를 새로 생성 
                if (key == null) key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(strKey_tso);
                key.SetValue("con_key", value);

                NotifyPropertyChanged("TSO_con_key");
            }
        }

        public string TSO_con_port
        {
            get
            {
                RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(strKey_tso);
                //키가 없을 때는 키를 새로 생성 
                if (key == null) key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(strKey_tso);

                string v = (string)key.GetValue("con_port", "");

                // At version 3 or lower, any port other than "443" is forced to "443". For
                // example, a stored "8443" with con_ver "3" is returned as "443" and written back.
                // At version 4 and above the stored value is returned as it is.
                if (v != "443" && Convert.ToInt32(TSO_con_ver) <= 3)
                {
                    v = "443";
                    // The setter opens its own writable handle while this read handle is still
                    // open, and it raises PropertyChanged in the middle of the get.
                    TSO_con_port = "443";
                }
                // The handle is closed and disposed only after any repair has been written.
                key.Close();
                key.Dispose();
                key = null;

                return v;
            }
            set
            {
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(strKey_tso, true);
                //키가 없을 때는 키를 새로 생성 
                if (key == null) key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(strKey_tso);
                key.SetValue("con_port", value);

                NotifyPropertyChanged("TSO_con_port");
            }
        }

        public string TSO_con_schema
        {
            get
            {
                RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(strKey_tso);
                //키가 없을 때는 키를 새로 생성 
                if (key == null) key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(strKey_tso);

                string v = (string)key.GetValue("con_schema", "");

                // This follows the same rule as the port: at version 3 or lower, any scheme other
                // than "https" is replaced with "https" and written back.
                if (v != "https" && Convert.ToInt32(TSO_con_ver) <= 3)
                {
                    v = "https";
                    TSO_con_schema = "https";
                }
                key.Close();
                key.Dispose();
                key = null;

                return v;
            }
            set
            {
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(strKey_tso, true);
                //키가 없을 때는 키를 새로 생성 
                if (key == null) key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(strKey_tso);
                key.SetValue("con_schema", value);

                NotifyPropertyChanged("TSO_con_schema");
            }
        }

        public string TSO_con_zone
        {
            get
            {
                RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(strKey_tso);
                //키가 없을 때는 키를 새로 생성 
                if (key == null) key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(strKey_tso);

                // A missing value reads as an empty string. It is returned with no version rule
                // applied.
                string v = (string)key.GetValue("con_zone", "");
                key.Close();
                key.Dispose();
                key = null;

                return v;
            }
            set
            {
                RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(strKey_tso, true);
                //키가 없을 때는 키를 새로 생성 
                if (key == null) key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(strKey_tso);
                key.SetValue("con_zone", value);

                NotifyPropertyChanged("TSO_con_zone");
            }
        }

        /// <summary>
        /// Stored under its own subkey, strKey_bit, apart from the general and TSO settings.
        /// </summary>
        public string BIT_key
        {
            get
            {
                // CreateSubKey opens or creates the subkey, so a missing key leaves an empty
                // subkey behind after a plain read.
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(strKey_bit);
                //키가 없을 때는 키를 새로 생성 
                if (key == null) key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(strKey_bit);

                string v = (string)key.GetValue("key", "");
                return v;
            }
            set
            {
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(strKey_bit, true);
                //키가 없을 때는 키를 새로 생성 
                if (key == null) key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(strKey_bit);
                key.SetValue("key", value);

                NotifyPropertyChanged("BIT_key");
            }
        }

        /// <summary>
        /// GrayscaleLevel as a fraction: 40 gives 0.4. The value is recomputed, with a registry
        /// read, on every get.
        /// </summary>
        public double WhiteFactor
        {
            get
            {
                return (GrayscaleLevel / 100.0);
            }
        }

        /// <summary>
        /// Uses the same formula as WhiteFactor. The GrayscaleLevel setter raises both names.
        /// </summary>
        public double WhiteFactor2
        {
            get
            {
                return (GrayscaleLevel / 100.0);
            }
        }

        /// <summary>
        /// A new opaque gray brush is built on every read. It blends BgInputGrayedLevel, taken as a
        /// 0-255 level, with GrayscaleLevel, taken as a percentage.
        /// </summary>
        public SolidColorBrush BackgroundGrayscale
        {
            get
            {
                // For example, BgInputGrayedLevel 102 gives ov of about 0.4, and GrayscaleLevel 25
                // gives sv of 0.25.
                float ov = BgInputGrayedLevel / 255f;
                float sv = GrayscaleLevel / 100f;
                // Between 0 and 1, sv moves ov linearly toward white: 0.4 + 0.25 × 0.6 = 0.55,
                // which becomes 140 after scaling.
                if (0.0 <= sv && sv <= 1.0)
                {
                    // OV와 SV변이 선형으로 변함
                    ov = ov + sv * (1 - ov);
                }
                else
                {
                    // When sv is above 1, k = 2 - sv. Bright inputs are pushed toward white and
                    // dark inputs toward black. With sv 1.5 and ov 0.4, the result is 0.4 - 0.5 ×
                    // 0.4 = 0.2, or 51.
                    if (1f < sv)
                    {
                        // k shrinks as sv grows: at sv 2 it is 0 and ov is unchanged, and above 2
                        // it turns negative.
                        float k = (2 - sv);
                        if (0.5f < ov)
                            ov = ov + k * (1 - ov);
                        else
                            ov = ov - k * ov;
                    }
                    else
                    {
                        // A negative sv darkens the input in proportion: sv -0.5 gives k 0.5, so
                        // ov 0.4 becomes 0.2.
                        float k = -sv;
                        ov = ov - k * ov;
                    }
                }

                // A negative result is raised to 0 before it is scaled to a byte.
                if (ov < 0f) ov = 0f;
                else if (255f < ov) ov = 255f;

                // Convert.ToByte rounds to the nearest whole number, with halves going to the even
                // neighbour.
                byte ov1 = Convert.ToByte(ov * 255);
                var color = System.Windows.Media.Color.FromArgb(255, ov1, ov1, ov1);
                return new SolidColorBrush(color);
            }
        }

        public bool TaskbarAutoControl
        {
            get
            {
                if (!m_TaskbarAutoControl.HasValue)
                {
                    Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(strKey);
                    //키가 없을 때는 키를 새로 생성 
                    if (key == null) key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(strKey);

                    // 1 is both the registry default and the fallback passed to ToBoolean, so a
                    // missing value reads as true.
                    m_TaskbarAutoControl = ToBoolean(key.GetValue("TaskbarAutoControl", 1), 1);
                    // The value is written back through the setter. This stores it as a 0/1 DWORD
                    // and raises PropertyChanged during the first read.
                    this.TaskbarAutoControl = m_TaskbarAutoControl.Value;
                }
                return m_TaskbarAutoControl.Value;
            }
            set
            {
                // Booleans are stored as DWORD 1 or 0, the form the getter reads back.
                int v = value ? 1 : 0;
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(strKey, true);
                //키가 없을 때는 키를 새로 생성 
                if (key == null) key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(strKey);
                m_TaskbarAutoControl = value;
                key.SetValue("TaskbarAutoControl", v);

                NotifyPropertyChanged("TaskbarAutoControl");
            }
        }

        public bool Experience80010001
        {
            get
            {
                string retVal = "";
                // Unlike the other accessors, this getter does not create the subkey. A missing
                // subkey or value reads as false.
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(strKey);
                // ToString lets both a DWORD 1 and a string "1" count as true, and anything else
                // counts as false.
                if (key != null) retVal = key.GetValue("Experience80010001", "").ToString();
                return retVal == "1";
            }
            set
            {
                int v = value ? 1 : 0;
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(strKey, true);
                //키가 없을 때는 키를 새로 생성 
                if (key == null) key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(strKey);
                key.SetValue("Experience80010001", v);

                NotifyPropertyChanged("Experience80010001");
            }
        }

        /// <summary>
        /// Writes v under "reg1" in the general subkey. There is no notification and no getter
        /// here.
        /// </summary>
        public void reg1(string v)
        {
            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(strKey, true);
            //키가 없을 때는 키를 새로 생성 
            if (key == null) key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(strKey);
            key.SetValue("reg1", v);
        }

        public string UserWebRTC_URL
        {
            get
            {
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(strKey);
                //키가 없을 때는 키를 새로 생성 
                if (key == null) key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(strKey);
                // A missing value falls back to the built-in URL. Every read also copies the
                // result into RegHelperCom.Instance.
                string retVal = (string)key.GetValue("UserWebRTC_URL", "https://meeting.example/");
                RegHelperCom.Instance.UserWebRTC_URL = retVal;
                return retVal;
            }
            set
            {
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(strKey, true);
                //키가 없을 때는 키를 새로 생성 
                if (key == null) key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(strKey);
                key.SetValue("UserWebRTC_URL", value);
                // RegHelperCom.Instance is kept in step with the stored URL on writes as well as
                // reads.
                RegHelperCom.Instance.UserWebRTC_URL = value;

                NotifyPropertyChanged("UserWebRTC_URL");
            }
        }

        public bool UseWebRTC
        {
            get
            {
                if (!m_UseWebRTC.HasValue)
                {
                    Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(strKey);
                    //키가 없을 때는 키를 새로 생성 
                    if (key == null) key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(strKey);

                    // The same load pattern as TaskbarAutoControl, but with 0 as the default, so a
                    // missing value reads as false and is written back as 0.
                    m_UseWebRTC = ToBoolean(key.GetValue("UseWebRTC", 0), 0);
                    this.UseWebRTC = m_UseWebRTC.Value;
                }
                return m_UseWebRTC.Value;
            }
            set
            {
                int v = value ? 1 : 0;
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(strKey, true);
                //키가 없을 때는 키를 새로 생성 
                if (key == null) key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(strKey);
                m_UseWebRTC = value;
                key.SetValue("UseWebRTC", v);

                NotifyPropertyChanged("UseWebRTC");
            }
        }

        /// <summary>
        /// Every read resolves and may rewrite the browser path, then copies the result to
        /// RegHelperCom.Instance.
        /// </summary>
        public string WebRTCBrowserPath
        {
            get
            {
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(strKey);
                //키가 없을 때는 키를 새로 생성 
                if (key == null) key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(strKey);
                string retVal = (string)key.GetValue("WebRTCBrowserPath", "");
                // With nothing stored, a browser search is run at once.
                if (retVal == "")
                {
                    retVal = findChromeBrowser(retVal);
                }
                else
                {
                    // Utils.getYYYYMMDD(0) yields the same marker string that findChromeBrowser
                    // stores when its search fails.
                    string dt = Utils.getYYYYMMDD(0);
                    // A stored value without ':' or one naming a missing file is not used as a
                    // path as it stands.
                    if (retVal.IndexOf(":") == -1 || !File.Exists(retVal))
                    {
                        // A stored marker equal to the current getYYYYMMDD(0) result skips the
                        // search. Once that result differs, the drives are searched again.
                        if (dt != retVal)
                            retVal = findChromeBrowser(retVal);
                    }
                }
                RegHelperCom.Instance.WebRTCBrowserPath = retVal;
                return retVal;
            }
            set
            {
                RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(strKey, true);
                //키가 없을 때는 키를 새로 생성 
                if (key == null) key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(strKey);
                key.SetValue("WebRTCBrowserPath", value);
                // The handle is disposed right after the write, and RegHelperCom.Instance gets the
                // new path.
                key.Dispose();
                RegHelperCom.Instance.WebRTCBrowserPath = value;
            }
        }

        /// <summary>
        /// Looks on each ready drive for chrome.exe, checking the x86 Program Files path before the
        /// plain one. The first drive in GetDrives order that matches wins.
        /// </summary>
        private string findChromeBrowser(string retVal)
        {
            // 크롬 설치 경로 찾기
            string b1 = @"Program Files (x86)\Google\Chrome\Application\chrome.exe";
            string b2 = @"Program Files\Google\Chrome\Application\chrome.exe";
            bool isFind = false;
            // A drive that is not ready is skipped before any file check, so unmounted or empty
            // drives are never probed.
            foreach (DriveInfo d in DriveInfo.GetDrives())
            {
                if (!d.IsReady) continue;
                if (File.Exists(Path.Combine(d.Name, b1)))
                {
                    string path = Path.Combine(d.Name, b1);
                    FileInfo fi = new FileInfo(path);
                    // A match counts only if its folder holds at least two files. Otherwise the
                    // loop moves to the next drive, and on that drive the second path is not
                    // tried.
                    if (fi.Directory.GetFiles().Count() < 2)
                        continue;
                    // A found path is returned but not stored here. Only a failed search writes to
                    // the registry.
                    retVal = path;
                    isFind = true;
                    break;
                }
                else if (File.Exists(Path.Combine(d.Name, b2)))
                {
                    string path = Path.Combine(d.Name, b2);
                    FileInfo fi = new FileInfo(path);
                    if (fi.Directory.GetFiles().Count() < 2)
                        continue;
                    retVal = path;
                    isFind = true;
                    break;
                }
            }
            if (!isFind)
            {
                // On failure, the getYYYYMMDD(0) marker is both stored through the setter and
                // returned, so callers receive the marker in place of a path.
                retVal = Utils.getYYYYMMDD(0);
                this.WebRTCBrowserPath = retVal;
            }
            return retVal;
        }

        public bool DotPenUseBG
        {
            get
            {
                if (!m_DotPenUseBG.HasValue)
                {
                    Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(strKey);
                    //키가 없을 때는 키를 새로 생성 
                    if (key == null) key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(strKey);

                    // Loaded and written back the same way as UseWebRTC, with false as the default
                    // for a missing value.
                    m_DotPenUseBG = ToBoolean(key.GetValue("DotPenUseBG", 0), 0);
                    this.DotPenUseBG = m_DotPenUseBG.Value;
                }
                return m_DotPenUseBG.Value;
            }
            set
            {
                int v = value ? 1 : 0;
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(strKey, true);
                //키가 없을 때는 키를 새로 생성 
                if (key == null) key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(strKey);
                m_DotPenUseBG = value;
                key.SetValue("DotPenUseBG", v);

                NotifyPropertyChanged("DotPenUseBG");
                // DotPenBGImagePathBG is raised as well because it depends on this flag.
                NotifyPropertyChanged("DotPenBGImagePathBG");
            }
        }
        /// <summary>
        /// Shows the warning when m_DotPenMaxStudentWindows is set and greater than 9: 10 gives
        /// Visible and 9 gives Collapsed. An unset value gives Collapsed.
        /// </summary>
        public System.Windows.Visibility DotPenWarnVisibility
        {
            get
            {
                if (m_DotPenMaxStudentWindows != null)
                {
                    if (9 < (int)m_DotPenMaxStudentWindows)
                        return System.Windows.Visibility.Visible;
                    else
                        return System.Windows.Visibility.Collapsed;
                }
                else
                    return System.Windows.Visibility.Collapsed;
            }
            // Assignments are ignored, so the value always comes from m_DotPenMaxStudentWindows.
            set
            { }
        }

        public bool UseLandscapeDotNote
        {
            get
            {
                if (!m_UseLandscapeDotNote.HasValue)
                {
                    Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(strKey);
                    //키가 없을 때는 키를 새로 생성 
                    if (key == null) key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(strKey);

                    // A missing value reads as false, and the value is written back through the
                    // setter as 0/1 on the first read, with a notification.
                    m_UseLandscapeDotNote = ToBoolean(key.GetValue("UseLandscapeDotNote", 0), 0);
                    this.UseLandscapeDotNote = m_UseLandscapeDotNote.Value;
                }
                return m_UseLandscapeDotNote.Value;
            }
            set
            {
                int v = value ? 1 : 0;
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(strKey, true);
                //키가 없을 때는 키를 새로 생성 
                if (key == null) key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(strKey);
                m_UseLandscapeDotNote = value;
                key.SetValue("UseLandscapeDotNote", v);

                NotifyPropertyChanged("UseLandscapeDotNote");
            }
        }
    }
}
