/*
 * Models one pen as a row of a WPF pen list. Each instance is keyed by StrPenID, and most of its
 * settings (nickname, sort order, manager flag, row ID, pen tip size, colour, memo, error count)
 * are read from and written to that pen's section of PenStation.ini through IniFile. Setters raise
 * PropertyChanged for the property itself and for each derived brush, visibility or number that
 * depends on it, so bindings re-read those getters. Static fields tie the instances together: the
 * row-ID dictionary and counters, the current manager, the over-red row, the set of raised pens
 * and small per-pen read caches. Several setters walk MainWindow.globalPen to apply rules across
 * pens, such as demoting other managers and passing a raise from sort-order-0 pens to the rest.
 * StrPenID must be set before any INI-backed property is read, because every lookup uses it as the
 * section name.
 */
namespace SimpleStreamer
{
    using System;
    using System.Threading;
    using System.Windows;
    using System.Windows.Media;
    using System.ComponentModel;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// One instance per pen row. Many getters have side effects: they lazily fill fields, read the
    /// INI file, assign shared static counters or post window messages. Reading properties in a
    /// different order can therefore change which row ID or default sort order a pen receives.
    /// </summary>
    public class PenHubPenList : INotifyPropertyChanged, ICloneable
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Static, so it is shared by all pens. globalPen_Remove and SetPenListSummary raise it
        /// with the current globalPenCnt.
        /// </summary>
        public static event PenListSummaryHandler PenListSummary;

        /// <summary>
        /// Stored only through ConDir and copied by Clone. Nothing here branches on it. The values
        /// are fixed at 0 and 1, so casts to and from int keep their meaning.
        /// </summary>
        public enum ENUM_CON_DIR
        {
            USB = 0,
            AP = 1,
        }

        /// <summary>
        /// Public because code that loops over MainWindow.globalPen uses it to make other pens'
        /// bindings re-read a property. When no handler is attached, nothing happens.
        /// </summary>
        public void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        /// <summary>
        /// The setter notifies, but nothing here derives from the device. Clone gives the copy the
        /// same device reference.
        /// </summary>
        public PGDevice DeviceItem
        {
            get
            {
                return this.m_DeviceItem;
            }
            set
            {
                this.m_DeviceItem = value;
                this.NotifyPropertyChanged("DeviceItem");
            }
        }

        /// <summary>
        /// Plain property with no PropertyChanged, so a binding sees a new value only when it
        /// re-reads for some other reason. Clone does not copy mGroupName.
        /// </summary>
        public string GroupName
        {
            get
            {
                return mGroupName;
            }
            set
            {
                mGroupName = value;
            }
        }

        /// <summary>
        /// Null means not loaded yet. The IsManager getter fills it from the INI the first time it
        /// is read. Loops over other pens test this field directly, so an unloaded pen is not
        /// forced to load.
        /// </summary>
        private bool? m_IsManager = null;
        private PGDevice m_DeviceItem;

        /// <summary>
        /// ID of the pen most recently demoted from manager. The IsManager getter returns false for
        /// that ID without reading the INI. It is cleared by globalPen_Remove and whenever a pen
        /// loads as manager.
        /// </summary>
        public static string strNotManagerID;
        /// <summary>
        /// Zero means no row ID has been assigned yet. StrRowID assigns one on first read. OverRed,
        /// RaiseYN and ApplyCnt use the field directly and do not trigger that assignment.
        /// </summary>
        public int m_iRowID;
        /// <summary>
        /// Zero means unset. Tid fills it from the row ID on first read.
        /// </summary>
        private int m_tid;
        public bool m_ondown;
        internal string m_PenNick;
        private string m_StrPenID;
        private bool m_IsHighlighter;
        private string m_GroupNameColor;
        private string m_PenColorIdx;
        private bool m_PenColorBlackY;
        private bool m_PenColorRedY;
        private bool m_PenColorGreenY;
        private bool m_PenColorBlueY;
        private bool m_PenColorUserY;
        /// <summary>
        /// Copy of m_Battery taken each time Battery is set. setBlack changes m_Battery but not
        /// this field, so a removed pen shows "?" followed by its last known level.
        /// </summary>
        public int m_Battery_prev;
        private int m_ContinuConnectionErrorCnt;
        private int m_ErrCnt;
        private string m_Model;
        private Queue<byte[]> m_MsgQueue;
        private SolidColorBrush m_BatteryColor;
        private SolidColorBrush m_BatteryColorFG;
        private SolidColorBrush m_UserDefineColor;
        private int m_StrokeCnt;
        private int m_SkipCnt;
        /// <summary>
        /// -1 means not fetched. The ApplyCnt getter then asks RegHelper for the stored count.
        /// </summary>
        private int m_ApplyCnt = -1;
        private SolidColorBrush m_StrokeForeGroundColor1 = Brushes.Black;
        private SolidColorBrush m_StrokeForeGroundColor2 = Brushes.Red;
        private bool m_OkClass;
        private ENUM_CON_DIR m_ConDir;
        public int m_colorA;
        public int m_colorR;
        public int m_colorG;
        public int m_colorB;

        /// <summary>
        /// Returns "StateW" when the pen is allowed or already known as manager, otherwise
        /// "StateG". Reading AllowYN may lazily load SortOrder and IsManager. The nullable
        /// comparison treats an unloaded manager flag as false and does not load it.
        /// </summary>
        public string State
        {
            get
            {
                string s = "";
                if (AllowYN == true || m_IsManager == true)
                {
                    s = "StateW";
                }
                else
                {
                    s = "StateG";
                }
                return s;
            }
        }
        private string mGroupName;
        /// <summary>
        /// Also notifies State, because State is derived from this value and from AllowYN.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return m_IsSelected;
            }
            set
            {
                m_IsSelected = value;
                NotifyPropertyChanged("IsSelected");
                NotifyPropertyChanged("State");
            }
        }
        private bool m_IsSelected;
        /// <summary>
        /// Null means not yet decided. The value is held only in memory and never written to the
        /// INI, so each new instance derives it again.
        /// </summary>
        private bool? m_AllowYN = null;

        /// <summary>
        /// Getter default, computed once and then cached: any RegHelper mode other than 1 allows
        /// the pen. In mode 1, only a pen with sort order 0 or the manager is allowed. For example,
        /// in mode 1 a non-manager pen with sort order 20 starts as not allowed.
        /// </summary>
        public bool AllowYN
        {
            get
            {
                if (!m_AllowYN.HasValue)
                {
                    if (FenveRia.RegHelper.Instance.Mode != 1)
                    {
                        m_AllowYN = true;
                    }
                    else
                    {
                        if (SortOrder == 0 || IsManager)
                        {
                            m_AllowYN = true;
                        }
                        else
                        {
                            m_AllowYN = false;
                        }
                    }
                }
                return m_AllowYN.Value;
            }
            set
            {
                m_AllowYN = value;

                // Records that a positive skip count was cleared, so the count can be restored to
                // 1 after the notifications below.
                bool bReby = false;

                if (value == true)
                {
                    // SkipCnt's setter sets StrokeForeGroundColor1 to black and raises its own
                    // notifications.
                    if (0 < SkipCnt)
                    {
                        SkipCnt = 0;
                        bReby = true;
                    }
                }
                else
                {
                    // A manager with a non-zero sort order cannot stay manager once disallowed.
                    // The IsManager setter writes "0" to the INI and refreshes the manager-related
                    // bindings.
                    if (SortOrder != 0 && IsManager)
                    {
                        IsManager = false;
                    }
                }

                NotifyPropertyChanged("AllowYN");
                NotifyPropertyChanged("AllowYNColorBG");
                NotifyPropertyChanged("State");
                NotifyPropertyChanged("RaiseYNColor");
                NotifyPropertyChanged("RaiseYNColorFG");
                NotifyPropertyChanged("AllowYNColorFG");
                NotifyPropertyChanged("SortOrderBG");
                // Writes the field directly, bypassing the setter, so StrokeForeGroundColor1 stays
                // black while StrokeForeGroundColor3 turns red. For example, with SkipCnt 3,
                // allowing the pen leaves SkipCnt reading 1, colour 1 black and colour 3 red.
                if (bReby == true)
                {
                    m_SkipCnt = 1;
                    NotifyPropertyChanged("StrokeForeGroundColor3");
                }
                // The shared counter is incremented on every assignment, even when the value did
                // not change.
                FenveRia.MainWindow.churi_cnt++;
            }
        }

        /// <summary>
        /// Getter: loaded once. If the INI says "1", the first pen loaded as manager becomes
        /// strStaticManagerID. Any other pen whose cached flag is true is then demoted through the
        /// setter, which writes "0" for it. For example, if pens A and B both hold "1" and A loads
        /// first, loading B sets B's flag true, finds B differs from A, records B in
        /// strNotManagerID and demotes it. A keeps the role.
        /// </summary>
        public bool IsManager
        {
            get
            {
                if (m_IsManager == null)
                {
                    string sv = "";
                    if (strNotManagerID != null && strNotManagerID == StrPenID)
                    {
                        sv = "0";
                    }
                    else
                    {
                        sv = IniFile.GetIniFile(PenStationInifile).ReadValue_UTF8(this.StrPenID, "IsManager", "");
                    }
                    if (sv == "1")
                    {
                        if (strStaticManagerID == null)
                        {
                            strStaticManagerID = StrPenID;
                        }

                        m_IsManager = true;
                        int i = 0;
                        // Cleared before the scan, so it ends up holding only a pen demoted by
                        // this load, or null.
                        strNotManagerID = null;
                        for (i = 0; i < FenveRia.MainWindow.globalPen.Count; i++)
                        {
                            if (FenveRia.MainWindow.globalPen[i].m_IsManager == true
                                && FenveRia.MainWindow.globalPen[i].StrPenID != strStaticManagerID)
                            {
                                strNotManagerID = FenveRia.MainWindow.globalPen[i].StrPenID;
                                FenveRia.MainWindow.globalPen[i].IsManager = false;
                            }
                        }
                    }
                    else
                    {
                        m_IsManager = false;
                    }
                }
                return m_IsManager.Value;
            }
            set
            {
                // Nullable comparison: an unloaded (null) flag differs from both true and false,
                // so even assigning false writes "0" to the INI for a pen that was never read.
                if (m_IsManager != value)
                {
                    m_IsManager = value;
                    IniFile.GetIniFile(PenStationInifile).WriteValue_UTF8(this.StrPenID, "IsManager", value ? "1" : "0");
                }
                // Promoting this pen clears the over-red row and makes every pen re-read OverRed.
                if (value == true)
                {
                    staticiOverRed = 0;
                    doAllUpdateOverRed();

                    strStaticManagerID = StrPenID;
                    int i = 0;
                    // Demotes every other pen cached as manager. In mode 1, every other
                    // non-manager pen whose sort order is not 0 is also demoted and disallowed.
                    // Reading SortOrder here may lazily assign a default sort order to pens that
                    // had none loaded.
                    for (i = 0; i < FenveRia.MainWindow.globalPen.Count; i++)
                    {
                        if (FenveRia.MainWindow.globalPen[i].m_IsManager == true
                                && FenveRia.MainWindow.globalPen[i].StrPenID != strStaticManagerID)
                        {
                            strNotManagerID = FenveRia.MainWindow.globalPen[i].StrPenID;
                            // Assigning false does not enter the promotion branch again, so this
                            // recursion stops after one level.
                            FenveRia.MainWindow.globalPen[i].IsManager = false;
                        }
                        else if (FenveRia.RegHelper.Instance.Mode == 1
                                && FenveRia.MainWindow.globalPen[i].StrPenID != strStaticManagerID)
                        {
                            if (FenveRia.MainWindow.globalPen[i].SortOrder != 0)
                            {
                                FenveRia.MainWindow.globalPen[i].IsManager = false;
                                FenveRia.MainWindow.globalPen[i].AllowYN = false;
                            }
                        }
                    }
                    // Clears the list selection, then allows this pen. AllowYN's setter raises the
                    // colour and state notifications for this row.
                    FenveRia.MainWindow.Instance.lvPenList.SelectedIndex = -1;
                    AllowYN = value;
                }
                // These notifications are raised even when the value did not change.
                NotifyPropertyChanged("IsManager");
                NotifyPropertyChanged("State");
                NotifyPropertyChanged("AllowYNColorBG");
                NotifyPropertyChanged("OverRedVisibility");
            }
        }

        /// <summary>
        /// Getter: assigns a row ID unique among the pens already in dictRowID. It starts from the
        /// INI "RowID" value, or a new ++staticRowID when the key is missing. A non-numeric INI
        /// value makes Convert.ToInt32 throw. The setter ignores the value and only asks bindings
        /// to re-read.
        /// </summary>
        public string StrRowID
        {
            get
            {
                if (m_iRowID == 0)
                {
                    if (dictRowID.ContainsKey(StrPenID))
                    {
                        m_iRowID = dictRowID[StrPenID];
                    }
                    else
                    {
                        // staticRowID is incremented here even when the INI already holds a value.
                        m_iRowID = Convert.ToInt32(IniFile.GetIniFile(PenStationInifile).ReadValue_UTF8(StrPenID, "RowID", "" + (++staticRowID)));
                        // On a collision the ID is raised by one and the scan restarts from the
                        // first entry, so the loop ends on a value no other pen uses. Example:
                        // dict {A:1, B:2}, staticRowID 2, INI gives 2 for C; staticRowID becomes
                        // 3, the B collision raises C to 3 and staticRowID to 4, and the rescan
                        // finds no clash, so C is 3.
                        Dictionary<string, int>.Enumerator e = dictRowID.GetEnumerator();
                        while (e.MoveNext())
                        {
                            if (e.Current.Value == m_iRowID)
                            {
                                m_iRowID++;
                                staticRowID++;
                                e = dictRowID.GetEnumerator();
                            }
                        }
                        // Keeps the counter at least as high as any assigned ID, so later defaults
                        // start above it.
                        if (staticRowID < m_iRowID)
                        {
                            staticRowID = m_iRowID;
                        }
                        // The final ID goes into the shared dictionary and back to the INI, so
                        // later loads reuse it.
                        dictRowID.Add(StrPenID, m_iRowID);
                        IniFile.GetIniFile(PenStationInifile).WriteValue_UTF8(StrPenID, "RowID", "" + m_iRowID);
                    }
                }
                return "" + m_iRowID;
            }
            set
            {
                NotifyPropertyChanged("StrRowID");
            }
        }

        /// <summary>
        /// Row ID plus one, cached after the first read. Reading it assigns the row ID if needed;
        /// row 3 gives Tid 4. The setter discards its value, as do the other empty setters of
        /// derived properties.
        /// </summary>
        public int Tid
        {
            get
            {
                if (m_tid == 0)
                {
                    m_tid = Convert.ToInt32(StrRowID) + 1;
                }
                return m_tid;
            }
            set
            {
                ;
            }
        }

        /// <summary>
        /// Checks run in order and the first match wins. A disallowed pen is light gray. In report
        /// mode, a non-manager pen with a non-zero sort order is orange. In mode 3, sort order 0 is
        /// green-yellow and the rest are orange. Otherwise mode 2 or sort order 0 gives
        /// green-yellow and the rest orange. Example: mode 1, allowed, sort order 10, no report
        /// mode gives orange.
        /// </summary>
        public SolidColorBrush AllowYNColorBG
        {
            get
            {
                if (!AllowYN)
                {
                    return Brushes.LightGray;
                }
                if (FenveRia.RegHelper.Instance.ReportMode && SortOrder != 0 && !IsManager)
                {
                    return Brushes.Orange;
                }
                if (FenveRia.RegHelper.Instance.Mode == 3)
                {
                    if (SortOrder == 0)
                    {
                        return Brushes.GreenYellow;
                    }
                    return Brushes.Orange;
                }
                if (FenveRia.RegHelper.Instance.Mode == 2 || SortOrder == 0)
                {
                    return Brushes.GreenYellow;
                }
                return Brushes.Orange;
            }
            set
            {
                ;
            }
        }

        /// <summary>
        /// Notifies OnStrokeColor only on a real change, so repeated pen-down reports do not
        /// refresh the binding.
        /// </summary>
        public bool ondown
        {
            get
            {
                return m_ondown;
            }
            set
            {
                if (m_ondown != value)
                {
                    m_ondown = value;
                    NotifyPropertyChanged("OnStrokeColor");
                }
            }
        }

        public SolidColorBrush OnStrokeColor
        {
            get
            {
                if (m_ondown)
                {
                    return Brushes.LightGreen;
                }
                return Brushes.White;
            }
            set
            {
                ;
            }
        }

        /// <summary>
        /// Red only in mode 3 or report mode, for a sort-order-0 pen while some row is marked
        /// over-red (staticiOverRed not 0). Otherwise black.
        /// </summary>
        public SolidColorBrush AllowYNColorFG
        {
            get
            {
                if (FenveRia.RegHelper.Instance.Mode == 3 || FenveRia.RegHelper.Instance.ReportMode)
                {
                    if (SortOrder == 0 && staticiOverRed != 0)
                    {
                        return Brushes.Red;
                    }
                }
                return Brushes.Black;
            }
            set
            {
                ;
            }
        }

        /// <summary>
        /// Outside mode 3, or when disallowed, the cell is white in report mode and light gray
        /// otherwise. In mode 3, sort-order-0 pens are always dodger blue. Other pens are
        /// green-yellow when raised and white when not.
        /// </summary>
        public SolidColorBrush RaiseYNColor
        {
            get
            {
                if (FenveRia.RegHelper.Instance.Mode != 3 || !AllowYN)
                {
                    if (FenveRia.RegHelper.Instance.ReportMode)
                    {
                        return Brushes.White;
                    }
                    return Brushes.LightGray;
                }
                if (RaiseYN)
                {
                    if (SortOrder == 0)
                    {
                        return Brushes.DodgerBlue;
                    }
                    return Brushes.GreenYellow;
                }
                if (SortOrder == 0)
                {
                    return Brushes.DodgerBlue;
                }
                return Brushes.White;
            }
            set
            {
                ;
            }
        }

        /// <summary>
        /// Only the manager or sort-order-0 pens get a non-black colour. In mode 3 the colour is
        /// dodger blue when the pen is allowed or its manager flag is true or unloaded (null counts
        /// as not false). Otherwise it is white in report mode and light gray elsewhere.
        /// </summary>
        public SolidColorBrush RaiseYNColorFG
        {
            get
            {
                if (IsManager || SortOrder == 0)
                {
                    if (FenveRia.RegHelper.Instance.Mode == 3 && (AllowYN || m_IsManager != false))
                    {
                        return Brushes.DodgerBlue;
                    }
                    if (FenveRia.RegHelper.Instance.ReportMode)
                    {
                        return Brushes.White;
                    }
                    return Brushes.LightGray;
                }
                return Brushes.Black;
            }
            set
            {
                ;
            }
        }

        /// <summary>
        /// The getter reads the INI on every call, using the pen ID as default. When OkClass is set
        /// it returns the name in square brackets, for example "[Pen7]". The setter stores and
        /// persists the text as given.
        /// </summary>
        public string StrPenNick
        {
            get
            {
                m_PenNick = IniFile.GetIniFile(PenStationInifile).ReadValue_UTF8(StrPenID, "StrPenNick", StrPenID);
                if (m_OkClass)
                {
                    string s = "[" + m_PenNick + "]";
                    return s;
                }
                return m_PenNick;
            }
            set
            {
                m_PenNick = value;
                IniFile.GetIniFile(PenStationInifile).WriteValue_UTF8(StrPenID, "StrPenNick", m_PenNick);
                NotifyPropertyChanged("StrPenNick");
            }
        }

        /// <summary>
        /// Pink marks a pen that was not found in the class section read by StrPenID.
        /// </summary>
        public SolidColorBrush PenNickBG
        {
            get
            {
                if (m_OkClass)
                {
                    return Brushes.White;
                }
                return Brushes.LightPink;
            }
            set
            {
                ;
            }
        }

        public string StrPenID
        {
            get
            {
                return m_StrPenID;
            }
            // Loads the nickname and sort order from the section named "Class_" plus the text
            // selected in the main window's combo box. An entry such as "Pen7^20" splits into
            // exactly two parts: nick "Pen7", SortOrder 20, OkClass true. The StrPenNick and
            // SortOrder setters also copy both into the pen's own section. A non-numeric second
            // part makes Convert.ToInt32 throw before the try block.
            set
            {
                FenveRia.MainWindow.Instance.gspm2.WriteLog("USG=>" + value);
                // Stored before any INI access, because the nick and sort order setters below key
                // their writes on it.
                m_StrPenID = value;
                string sSection = "Class_" + FenveRia.MainWindow.Instance.getCboItemSelText();
                string[] arr = IniFile.GetIniFile(PenStationInifile).ReadValue_UTF8(sSection, m_StrPenID, "").Split(new char[] { '^' });
                if (2 == arr.Length)
                {
                    StrPenNick = arr[0];
                    SortOrder = Convert.ToInt32(arr[1]);
                    OkClass = true;
                }
                else
                {
                    // ReadValue takes the file as UTF-8 (or, for an older non-UTF-8 file, in the ANSI
                    // code page); the StrPenNick setter then writes the same text back as UTF-8.
                    StrPenNick = IniFile.GetIniFile(PenStationInifile).ReadValue(m_StrPenID, "StrPenNick", m_StrPenID);
                    OkClass = false;
                }
                try
                {
                    // Runs an empty action synchronously on the UI dispatcher before notifying. If
                    // Invoke throws, the exception is swallowed and StrPenID is not notified.
                    FenveRia.MainWindow.Instance.Dispatcher.Invoke(new Action(() => { }), new object[0]);
                    NotifyPropertyChanged("StrPenID");
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Getter: loaded once. Each first read advances staticSortOrder by 10 (from -10, so 0, 10,
        /// 20 ...) and uses it as the default. Example: first pen with no entry gets 0 and writes
        /// it back. Next pen with stored "50" keeps 50 and raises the counter to 50, so a third new
        /// pen gets 60. A non-numeric entry takes the counter value without writing it.
        /// </summary>
        public int SortOrder
        {
            get
            {
                if (!m_SortOrder.HasValue)
                {
                    string sv = "";
                    staticSortOrder += 10;
                    sv = IniFile.GetIniFile(PenStationInifile).ReadValue_UTF8(StrPenID, "SortOrder", "" + staticSortOrder);
                    int iv;
                    if (int.TryParse(sv, out iv))
                    {
                        m_SortOrder = iv;
                        // Only a value equal to the freshly issued default is written back. This
                        // persists new pens, and also rewrites a stored value that happens to
                        // match.
                        if (iv == staticSortOrder)
                        {
                            IniFile.GetIniFile(PenStationInifile).WriteValue_UTF8(StrPenID, "SortOrder", "" + m_SortOrder);
                        }
                        if (staticSortOrder < m_SortOrder)
                        {
                            staticSortOrder = m_SortOrder.Value;
                        }
                    }
                    else
                    {
                        m_SortOrder = staticSortOrder;
                    }
                }
                return m_SortOrder.Value;
            }
            set
            {
                // Sets and persists the order, then notifies the colours derived from it.
                m_SortOrder = value;
                IniFile.GetIniFile(PenStationInifile).WriteValue_UTF8(StrPenID, "SortOrder", "" + m_SortOrder);
                NotifyPropertyChanged("SortOrder");
                NotifyPropertyChanged("SortOrderBG");
                NotifyPropertyChanged("AllowYNColorBG");
                NotifyPropertyChanged("AllowYNColorFG");
            }
        }

        /// <summary>
        /// Tests the field, not the property, so an unloaded order (null) is not equal to 0, gives
        /// white and is not loaded. Sort order 0 is light green, or light pink when the pen is
        /// allowed, mode 3 or report mode is on and an over-red row is set.
        /// </summary>
        public SolidColorBrush SortOrderBG
        {
            get
            {
                if (m_SortOrder == 0)
                {
                    if (AllowYN)
                    {
                        if (FenveRia.RegHelper.Instance.Mode == 3 || FenveRia.RegHelper.Instance.ReportMode)
                        {
                            if (SortOrder == 0 && staticiOverRed != 0)
                            {
                                return Brushes.LightPink;
                            }
                        }
                    }
                    return Brushes.LightGreen;
                }
                return Brushes.White;
            }
            set
            {
                ;
            }
        }

        /// <summary>
        /// Getter: staticHighlighterStrPenID marks the pen whose flag was last set. That pen's next
        /// read returns the in-memory value and clears the mark; every other read goes to the INI
        /// ("1" means true, default "0"). The setter persists the value, marks the pen, refreshes
        /// the pen-type visibilities and clears the list selection.
        /// </summary>
        public bool IsHighlighter
        {
            get
            {
                if (staticHighlighterStrPenID == StrPenID)
                {
                    staticHighlighterStrPenID = "";
                }
                else
                {
                    m_IsHighlighter = IniFile.GetIniFile(PenStationInifile).ReadValue_UTF8(StrPenID, "IsHighlighter", "0") == "1";
                }
                return m_IsHighlighter;
            }
            set
            {
                m_IsHighlighter = value;
                IniFile.GetIniFile(PenStationInifile).WriteValue_UTF8(StrPenID, "IsHighlighter", value ? "1" : "0");
                staticHighlighterStrPenID = StrPenID;
                NotifyPropertyChanged("IsHighlighter");
                NotifyPropertyChanged("IsNormalPen");
                NotifyPropertyChanged("VisibleNomalPen");
                NotifyPropertyChanged("VisibleHighlightPen");
                FenveRia.MainWindow.Instance.lvPenList.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// Reads IsHighlighter through IsNormalPen, which may read the INI.
        /// </summary>
        public Visibility VisibleNomalPen
        {
            get
            {
                if (IsNormalPen)
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
            set
            {
                ;
            }
        }

        public Visibility VisibleHighlightPen
        {
            get
            {
                if (IsNormalPen)
                {
                    return Visibility.Collapsed;
                }
                return Visibility.Visible;
            }
            set
            {
                ;
            }
        }

        /// <summary>
        /// Pen tips wider or taller than 5 give 1. Otherwise the value falls linearly with the mean
        /// of width and height, from 11 at a mean of 1 to 6.5 at a mean of 5. Example: width 2,
        /// height 1, mean 1.5 gives -9*0.5/8 + 11 = 10.4375. Each size read goes to the INI.
        /// </summary>
        public double dPentipScaleBeauty
        {
            get
            {
                double w = Convert.ToDouble(PentipWidth);
                double h = Convert.ToDouble(PentipHeight);
                double rtn;
                if (5d < w || 5d < h)
                {
                    rtn = 1d;
                }
                else
                {
                    rtn = -9d * ((Convert.ToDouble(PentipWidth) + Convert.ToDouble(PentipHeight)) / 2d - 1d) / 8d + 11d;
                }
                return rtn;
            }
            set
            {
                ;
            }
        }

        public bool IsNormalPen
        {
            get
            {
                return !IsHighlighter;
            }
        }

        /// <summary>
        /// Built once from the row ID and cached, so row 3 gives "GrpName3". Reading it assigns a
        /// row ID if none exists.
        /// </summary>
        public string GroupNameColor
        {
            get
            {
                if (m_GroupNameColor == null)
                {
                    m_GroupNameColor = "GrpName" + StrRowID;
                }
                return m_GroupNameColor;
            }
            set
            {
                ;
            }
        }

        public bool PenColorBlackY
        {
            get
            {
                // The colour index is 1 for black, 2 for red, 3 for green, 4 for blue (the
                // default) and 5 for user-defined. staticPenID_ColorIdx caches "penID|index" for
                // the last pen read or set. The cache is used only when it belongs to this pen.
                lock (staticPenID_ColorIdx)
                {
                    if (staticPenID_ColorIdx == "")
                    {
                        m_PenColorIdx = IniFile.GetIniFile(PenStationInifile).ReadValue_UTF8(StrPenID, "PenColorIdx", "4");
                        staticPenID_ColorIdx = StrPenID + "|" + m_PenColorIdx;
                    }
                    else
                    {
                        string[] arr = staticPenID_ColorIdx.Split(new char[] { '|' });
                        if (arr[0] == StrPenID)
                        {
                            m_PenColorIdx = arr[1];
                        }
                        else
                        {
                            m_PenColorIdx = IniFile.GetIniFile(PenStationInifile).ReadValue_UTF8(StrPenID, "PenColorIdx", "4");
                            staticPenID_ColorIdx = StrPenID + "|" + m_PenColorIdx;
                        }
                    }
                }
                m_PenColorBlackY = m_PenColorIdx == "1";
                return m_PenColorBlackY;
            }
            set
            {
                // Assigning false clears only this flag and leaves the INI untouched. Assigning
                // true clears the red, green and blue flags, records index 1 in the shared cache
                // and persists it. Every colour flag is notified so the radio group re-reads.
                m_PenColorBlackY = value;
                if (value)
                {
                    m_PenColorRedY = false;
                    m_PenColorGreenY = false;
                    m_PenColorBlueY = false;
                    staticPenID_ColorIdx = StrPenID + "|1";
                    IniFile.GetIniFile(PenStationInifile).WriteValue_UTF8(StrPenID, "PenColorIdx", "1");
                }
                NotifyPropertyChanged("PenColorBlackY");
                NotifyPropertyChanged("PenColorRedY");
                NotifyPropertyChanged("PenColorGreenY");
                NotifyPropertyChanged("PenColorBlueY");
                NotifyPropertyChanged("PentipColor");
            }
        }

        /// <summary>
        /// Same cached index lookup as PenColorBlackY, true when the index is "2".
        /// </summary>
        public bool PenColorRedY
        {
            get
            {
                lock (staticPenID_ColorIdx)
                {
                    if (staticPenID_ColorIdx == "")
                    {
                        m_PenColorIdx = IniFile.GetIniFile(PenStationInifile).ReadValue_UTF8(StrPenID, "PenColorIdx", "4");
                        staticPenID_ColorIdx = StrPenID + "|" + m_PenColorIdx;
                    }
                    else
                    {
                        string[] arr = staticPenID_ColorIdx.Split(new char[] { '|' });
                        if (arr[0] == StrPenID)
                        {
                            m_PenColorIdx = arr[1];
                        }
                        else
                        {
                            m_PenColorIdx = IniFile.GetIniFile(PenStationInifile).ReadValue_UTF8(StrPenID, "PenColorIdx", "4");
                            staticPenID_ColorIdx = StrPenID + "|" + m_PenColorIdx;
                        }
                    }
                }
                m_PenColorRedY = m_PenColorIdx == "2";
                return m_PenColorRedY;
            }
            // Assigning true records index 2 in the cache and the INI and clears the black, green
            // and blue flags. Assigning false changes only this flag.
            set
            {
                m_PenColorRedY = value;
                if (value)
                {
                    m_PenColorBlackY = false;
                    m_PenColorGreenY = false;
                    m_PenColorBlueY = false;
                    staticPenID_ColorIdx = StrPenID + "|2";
                    IniFile.GetIniFile(PenStationInifile).WriteValue_UTF8(StrPenID, "PenColorIdx", "2");
                }
                NotifyPropertyChanged("PenColorBlackY");
                NotifyPropertyChanged("PenColorRedY");
                NotifyPropertyChanged("PenColorGreenY");
                NotifyPropertyChanged("PenColorBlueY");
                NotifyPropertyChanged("PentipColor");
            }
        }

        /// <summary>
        /// Same cached index lookup, true when the index is "3".
        /// </summary>
        public bool PenColorGreenY
        {
            get
            {
                lock (staticPenID_ColorIdx)
                {
                    if (staticPenID_ColorIdx == "")
                    {
                        m_PenColorIdx = IniFile.GetIniFile(PenStationInifile).ReadValue_UTF8(StrPenID, "PenColorIdx", "4");
                        staticPenID_ColorIdx = StrPenID + "|" + m_PenColorIdx;
                    }
                    else
                    {
                        string[] arr = staticPenID_ColorIdx.Split(new char[] { '|' });
                        if (arr[0] == StrPenID)
                        {
                            m_PenColorIdx = arr[1];
                        }
                        else
                        {
                            m_PenColorIdx = IniFile.GetIniFile(PenStationInifile).ReadValue_UTF8(StrPenID, "PenColorIdx", "4");
                            staticPenID_ColorIdx = StrPenID + "|" + m_PenColorIdx;
                        }
                    }
                }
                m_PenColorGreenY = m_PenColorIdx == "3";
                return m_PenColorGreenY;
            }
            // Assigning true persists index 3 and clears the black, red and blue flags. Assigning
            // false changes only this flag.
            set
            {
                m_PenColorGreenY = value;
                if (value)
                {
                    m_PenColorBlackY = false;
                    m_PenColorRedY = false;
                    m_PenColorBlueY = false;
                    staticPenID_ColorIdx = StrPenID + "|3";
                    IniFile.GetIniFile(PenStationInifile).WriteValue_UTF8(StrPenID, "PenColorIdx", "3");
                }
                NotifyPropertyChanged("PenColorBlackY");
                NotifyPropertyChanged("PenColorRedY");
                NotifyPropertyChanged("PenColorGreenY");
                NotifyPropertyChanged("PenColorBlueY");
                NotifyPropertyChanged("PentipColor");
            }
        }

        /// <summary>
        /// Same cached index lookup, true when the index is "4". A pen with no stored index reads
        /// the default "4", so blue is selected when nothing was saved.
        /// </summary>
        public bool PenColorBlueY
        {
            get
            {
                lock (staticPenID_ColorIdx)
                {
                    if (staticPenID_ColorIdx == "")
                    {
                        m_PenColorIdx = IniFile.GetIniFile(PenStationInifile).ReadValue_UTF8(StrPenID, "PenColorIdx", "4");
                        staticPenID_ColorIdx = StrPenID + "|" + m_PenColorIdx;
                    }
                    else
                    {
                        string[] arr = staticPenID_ColorIdx.Split(new char[] { '|' });
                        if (arr[0] == StrPenID)
                        {
                            m_PenColorIdx = arr[1];
                        }
                        else
                        {
                            m_PenColorIdx = IniFile.GetIniFile(PenStationInifile).ReadValue_UTF8(StrPenID, "PenColorIdx", "4");
                            staticPenID_ColorIdx = StrPenID + "|" + m_PenColorIdx;
                        }
                    }
                }
                m_PenColorBlueY = m_PenColorIdx == "4";
                return m_PenColorBlueY;
            }
            // Assigning true persists index 4 and clears the black, red and green flags. Assigning
            // false changes only this flag.
            set
            {
                m_PenColorBlueY = value;
                if (value)
                {
                    m_PenColorBlackY = false;
                    m_PenColorRedY = false;
                    m_PenColorGreenY = false;
                    staticPenID_ColorIdx = StrPenID + "|4";
                    IniFile.GetIniFile(PenStationInifile).WriteValue_UTF8(StrPenID, "PenColorIdx", "4");
                }
                NotifyPropertyChanged("PenColorBlackY");
                NotifyPropertyChanged("PenColorRedY");
                NotifyPropertyChanged("PenColorGreenY");
                NotifyPropertyChanged("PenColorBlueY");
                NotifyPropertyChanged("PentipColor");
            }
        }

        /// <summary>
        /// Same cached index lookup, true when the index is "5".
        /// </summary>
        public bool PenColorUserY
        {
            get
            {
                lock (staticPenID_ColorIdx)
                {
                    if (staticPenID_ColorIdx == "")
                    {
                        m_PenColorIdx = IniFile.GetIniFile(PenStationInifile).ReadValue_UTF8(StrPenID, "PenColorIdx", "4");
                        staticPenID_ColorIdx = StrPenID + "|" + m_PenColorIdx;
                    }
                    else
                    {
                        string[] arr = staticPenID_ColorIdx.Split(new char[] { '|' });
                        if (arr[0] == StrPenID)
                        {
                            m_PenColorIdx = arr[1];
                        }
                        else
                        {
                            m_PenColorIdx = IniFile.GetIniFile(PenStationInifile).ReadValue_UTF8(StrPenID, "PenColorIdx", "4");
                            staticPenID_ColorIdx = StrPenID + "|" + m_PenColorIdx;
                        }
                    }
                }
                m_PenColorUserY = m_PenColorIdx == "5";
                return m_PenColorUserY;
            }
            // Assigning true clears all four fixed-colour flags and persists index 5. Unlike the
            // other colour setters, it also notifies PenColorUserY.
            set
            {
                m_PenColorUserY = value;
                if (value)
                {
                    m_PenColorBlackY = false;
                    m_PenColorRedY = false;
                    m_PenColorGreenY = false;
                    m_PenColorBlueY = false;
                    staticPenID_ColorIdx = StrPenID + "|5";
                    IniFile.GetIniFile(PenStationInifile).WriteValue_UTF8(StrPenID, "PenColorIdx", "5");
                }
                NotifyPropertyChanged("PenColorBlackY");
                NotifyPropertyChanged("PenColorRedY");
                NotifyPropertyChanged("PenColorGreenY");
                NotifyPropertyChanged("PenColorBlueY");
                NotifyPropertyChanged("PenColorUserY");
                NotifyPropertyChanged("PentipColor");
            }
        }

        /// <summary>
        /// Reads the INI on every call. The default is "2" whichever branch applies, and an
        /// unloaded sort order (null) counts as not positive. Parsed values are clamped to 1..9 and
        /// unparsable text gives 1. The result is cached in m_PentipWidth and returned as text.
        /// </summary>
        public string PentipWidth
        {
            get
            {
                string sDefault = DEFAULT_PEN_TIP_WIDTH_T2;
                if (0 < m_SortOrder)
                {
                    sDefault = DEFAULT_PEN_TIP_WIDTH_S2;
                }
                string sv = IniFile.GetIniFile(PenStationInifile).ReadValue_UTF8(StrPenID, "PentipWidth", sDefault);
                int iv;
                if (int.TryParse(sv, out iv))
                {
                    if (iv < 1)
                    {
                        iv = 1;
                    }
                    else if (9 < iv)
                    {
                        iv = 9;
                    }
                }
                else
                {
                    iv = 1;
                }
                m_PentipWidth = iv;
                return "" + m_PentipWidth;
            }
            // Any input above 9 keeps only its last digit (its remainder modulo 10), then is
            // clamped to 1..9. Examples: "12" gives 2, "30" gives 0 and then 1, "-4" gives 1,
            // "abc" gives 1. The result is persisted, and the numeric forms and dPentipScaleBeauty
            // are notified.
            set
            {
                int iv;
                if (int.TryParse(value, out iv))
                {
                    if (iv < 1)
                    {
                        iv = 1;
                    }
                    else if (9 < iv)
                    {
                        if (iv % 10 != iv)
                        {
                            iv %= 10;
                        }
                        else
                        {
                            iv /= 10;
                        }
                        if (iv < 1)
                        {
                            iv = 1;
                        }
                        else if (9 < iv)
                        {
                            iv = 9;
                        }
                    }
                }
                else
                {
                    iv = 1;
                }
                m_PentipWidth = iv;
                IniFile.GetIniFile(PenStationInifile).WriteValue_UTF8(StrPenID, "PentipWidth", "" + iv);
                NotifyPropertyChanged("PentipWidth");
                NotifyPropertyChanged("dPentipWidth");
                NotifyPropertyChanged("dPentipWidth3");
                NotifyPropertyChanged("dPentipScaleBeauty");
            }
        }

        /// <summary>
        /// Default "1". A stored value above 9 is compared with the current m_PentipHeight: if its
        /// last digit equals that, the leading digits are kept (iv / 10); otherwise the last digit
        /// is kept. Example with height 3: "43" gives 4 and "35" gives 5. The result is then
        /// clamped to 1..9.
        /// </summary>
        public string PentipHeight
        {
            get
            {
                string sDefault = DEFAULT_PEN_TIP_HEIGHT_T1;
                if (0 < m_SortOrder)
                {
                    sDefault = DEFAULT_PEN_TIP_HEIGHT_S1;
                }
                string sv = IniFile.GetIniFile(PenStationInifile).ReadValue_UTF8(StrPenID, "PentipHeight", sDefault);
                int iv;
                if (int.TryParse(sv, out iv))
                {
                    if (iv < 1)
                    {
                        iv = 1;
                    }
                    else if (9 < iv)
                    {
                        if (iv % 10 == m_PentipHeight)
                        {
                            iv /= 10;
                        }
                        else
                        {
                            iv %= 10;
                        }
                        if (iv < 1)
                        {
                            iv = 1;
                        }
                        else if (9 < iv)
                        {
                            iv = 9;
                        }
                    }
                }
                else
                {
                    iv = 1;
                }
                m_PentipHeight = iv;
                return "" + m_PentipHeight;
            }
            // Same reduction as the PentipWidth setter: above 9 keeps the last digit, then clamps
            // to 1..9, and unparsable text gives 1. The INI is written before the field is
            // updated.
            set
            {
                int iv = 1;
                if (int.TryParse(value, out iv))
                {
                    if (iv < 1)
                    {
                        iv = 1;
                    }
                    else if (9 < iv)
                    {
                        if (iv % 10 != iv)
                        {
                            iv %= 10;
                        }
                        else
                        {
                            iv /= 10;
                        }
                        if (iv < 1)
                        {
                            iv = 1;
                        }
                        else if (9 < iv)
                        {
                            iv = 9;
                        }
                    }
                }
                else
                {
                    iv = 1;
                }
                IniFile.GetIniFile(PenStationInifile).WriteValue_UTF8(StrPenID, "PentipHeight", "" + iv);
                m_PentipHeight = iv;
                NotifyPropertyChanged("PentipHeight");
                NotifyPropertyChanged("dPentipHeight");
                NotifyPropertyChanged("dPentipHeight3");
                NotifyPropertyChanged("dPentipScaleBeauty");
            }
        }

        public double dPentipWidth
        {
            get
            {
                return Convert.ToDouble(PentipWidth);
            }
        }

        /// <summary>
        /// Tip width plus 9, for example 3 gives 12. It is notified whenever PentipWidth is set.
        /// </summary>
        public double dPentipWidth3
        {
            get
            {
                return Convert.ToDouble(PentipWidth) + 9d;
            }
        }

        public double dPentipHeight
        {
            get
            {
                return Convert.ToDouble(PentipHeight);
            }
        }

        /// <summary>
        /// Tip height plus 9, for example 1 gives 10.
        /// </summary>
        public double dPentipHeight3
        {
            get
            {
                return Convert.ToDouble(PentipHeight) + 9d;
            }
        }

        /// <summary>
        /// A non-negative level shows as, for example, "80%". A negative level shows "?" plus
        /// m_Battery_prev: "?-1" after an unparsable update, or "?80" after setBlack on a pen last
        /// at 80.
        /// </summary>
        public string Battery
        {
            get
            {
                if (0 <= m_Battery)
                {
                    return m_Battery + "%";
                }
                return "?" + m_Battery_prev;
            }
            set
            {
                // Runs synchronously on the UI dispatcher, so a caller on another thread waits
                // until the field and notifications are done. Text that is not an integer stores
                // -1 and clears MainWindow.bMakeUserSended.
                FenveRia.MainWindow.Instance.Dispatcher.Invoke(new Action(() =>
                {
                    int iv;
                    if (int.TryParse(value, out iv))
                    {
                        m_Battery = iv;
                    }
                    else
                    {
                        m_Battery = -1;
                        FenveRia.MainWindow.bMakeUserSended = false;
                    }
                    m_Battery_prev = m_Battery;
                    NotifyPropertyChanged("Battery");
                    NotifyPropertyChanged("BatteryColorFG");
                    NotifyPropertyChanged("BatteryColorBG");
                }), new object[0]);
            }
        }

        public int ContinuConnectionErrorCnt
        {
            get
            {
                return m_ContinuConnectionErrorCnt;
            }
            set
            {
                m_ContinuConnectionErrorCnt = value;
            }
        }

        /// <summary>
        /// Re-read from the INI on every get. A missing key gives 0. Unparsable text and any value
        /// below -1 give -1. The setter persists the raw value without clamping.
        /// </summary>
        public int ErrCnt
        {
            get
            {
                string sv = IniFile.GetIniFile(PenStationInifile).ReadValue_UTF8(StrPenID, "ErrCnt", "0");
                int iv;
                if (int.TryParse(sv, out iv))
                {
                    if (iv < -1)
                    {
                        iv = -1;
                    }
                }
                else
                {
                    iv = -1;
                }
                m_ErrCnt = iv;
                return m_ErrCnt;
            }
            set
            {
                m_ErrCnt = value;
                string sv = "" + m_ErrCnt;
                IniFile.GetIniFile(PenStationInifile).WriteValue_UTF8(StrPenID, "ErrCnt", sv);
                NotifyPropertyChanged("ErrCnt");
            }
        }

        public string Model
        {
            get
            {
                return m_Model;
            }
            set
            {
                m_Model = value;
                NotifyPropertyChanged("Model");
            }
        }

        /// <summary>
        /// staticStrPenID4Memo names the pen whose memo was read or written last. A repeated read
        /// by that same pen returns m_Memo; any read after another pen's access reloads from the
        /// INI.
        /// </summary>
        public string Memo
        {
            get
            {
                if (staticStrPenID4Memo != StrPenID)
                {
                    m_Memo = IniFile.GetIniFile(PenStationInifile).ReadValue_UTF8(StrPenID, "Memo", "");
                    staticStrPenID4Memo = StrPenID;
                }
                return m_Memo;
            }
            set
            {
                m_Memo = value;
                IniFile.GetIniFile(PenStationInifile).WriteValue_UTF8(StrPenID, "Memo", m_Memo);
                staticStrPenID4Memo = StrPenID;
                NotifyPropertyChanged("Memo");
            }
        }

        /// <summary>
        /// Created on first read and never replaced, since the setter ignores its value. Clone
        /// gives the copy this same queue object.
        /// </summary>
        public Queue<byte[]> MsgQueue
        {
            get
            {
                if (m_MsgQueue == null)
                {
                    m_MsgQueue = new Queue<byte[]>();
                }
                return m_MsgQueue;
            }
            set
            {
                ;
            }
        }

        /// <summary>
        /// Levels: below -1 (such as -2 from setBlack) black; -1 (unknown) gray; 0-19 orange-red;
        /// 20-49 yellow; 50 and above green. Example: 35 gives yellow.
        /// </summary>
        public SolidColorBrush BatteryColorBG
        {
            get
            {
                if (m_Battery < -2)
                {
                    m_BatteryColor = Brushes.Black;
                }
                else if (m_Battery < -1)
                {
                    m_BatteryColor = Brushes.Black;
                }
                else if (m_Battery < 0)
                {
                    m_BatteryColor = Brushes.Gray;
                }
                else if (m_Battery < 20)
                {
                    m_BatteryColor = Brushes.OrangeRed;
                }
                else if (m_Battery < 50)
                {
                    m_BatteryColor = Brushes.Yellow;
                }
                else
                {
                    m_BatteryColor = Brushes.Green;
                }
                return m_BatteryColor;
            }
            set
            {
                ;
            }
        }

        /// <summary>
        /// Text colour paired with BatteryColorBG: light yellow below -2, light gray at -2, black
        /// at -1, yellow on 0-19, black on 20-49, white from 50.
        /// </summary>
        public SolidColorBrush BatteryColorFG
        {
            get
            {
                if (m_Battery < -2)
                {
                    m_BatteryColorFG = Brushes.LightYellow;
                }
                else if (m_Battery < -1)
                {
                    m_BatteryColorFG = Brushes.LightGray;
                }
                else if (m_Battery < 0)
                {
                    m_BatteryColorFG = Brushes.Black;
                }
                else if (m_Battery < 20)
                {
                    m_BatteryColorFG = Brushes.Yellow;
                }
                else if (m_Battery < 50)
                {
                    m_BatteryColorFG = Brushes.Black;
                }
                else
                {
                    m_BatteryColorFG = Brushes.White;
                }
                return m_BatteryColorFG;
            }
            set
            {
                ;
            }
        }

        public SolidColorBrush PentipColor
        {
            get
            {
                // Tests the flags in order: black, red, green, blue. Each flag getter goes through
                // the shared index cache or the INI. If none matches, for example index "5" or any
                // unknown value such as "7", the user colour is used. The chosen index is written
                // to m_PenColorIdx only, not to the INI.
                SolidColorBrush rtn;
                int idx = 0;
                if (PenColorBlackY)
                {
                    idx = 1;
                    rtn = Brushes.Black;
                }
                else if (PenColorRedY)
                {
                    idx = 2;
                    rtn = Brushes.Red;
                }
                else if (PenColorGreenY)
                {
                    idx = 3;
                    rtn = Brushes.MediumSeaGreen;
                }
                else if (PenColorBlueY)
                {
                    idx = 4;
                    rtn = Brushes.DodgerBlue;
                }
                else
                {
                    idx = 5;
                    rtn = UserDefineColor;
                }
                m_PenColorIdx = "" + idx;
                return rtn;
            }
            set
            {
                ;
            }
        }

        /// <summary>
        /// Getter: parsed once from the INI, defaulting to dodger blue's colour string, with the
        /// ARGB parts stored in m_colorA..m_colorB. Alpha up to 128 turns the highlighter on,
        /// otherwise off, through IsHighlighter's setter, which persists the flag and clears the
        /// list selection. Example: alpha 100 gives a highlighter; alpha 255 a normal pen.
        /// </summary>
        public SolidColorBrush UserDefineColor
        {
            get
            {
                if (m_UserDefineColor == null)
                {
                    string sv = IniFile.GetIniFile(PenStationInifile).ReadValue_UTF8(StrPenID, "UserDefineColor", Brushes.DodgerBlue.ToString());
                    m_UserDefineColor = Utils.Color2Brush(sv, out m_colorA, out m_colorR, out m_colorG, out m_colorB);
                    if (m_colorA <= 128)
                    {
                        IsHighlighter = true;
                    }
                    else
                    {
                        IsHighlighter = false;
                    }
                }
                return m_UserDefineColor;
            }
            // Turns the highlighter off, marks index 5 in the field only, persists the colour
            // string and drops the cached brush. The next read re-parses the brush and sets the
            // highlighter again from its alpha.
            set
            {
                IsHighlighter = false;
                m_PenColorBlackY = false;
                m_PenColorBlueY = false;
                m_PenColorGreenY = false;
                m_PenColorIdx = "5";
                m_PenColorRedY = false;
                IniFile.GetIniFile(PenStationInifile).WriteValue_UTF8(StrPenID, "UserDefineColor", value.ToString());
                m_UserDefineColor = null;
                NotifyPropertyChanged("PenColorBlackY");
                NotifyPropertyChanged("PenColorRedY");
                NotifyPropertyChanged("PenColorGreenY");
                NotifyPropertyChanged("PenColorBlueY");
                NotifyPropertyChanged("PentipColor");
            }
        }


        public delegate void PenListSummaryHandler(int numSon);

        /// <summary>
        /// Linear search. The bound comes from MainWindow.GetPenHubPenCount rather than
        /// globalPen.Count. Returns true on the first pen with a matching ID.
        /// </summary>
        public static bool globalPen_ContainsKey(string key)
        {
            bool bRtn = false;
            int MaxCnt = FenveRia.MainWindow.GetPenHubPenCount();
            for (int Cnt = 0; Cnt < MaxCnt; Cnt++)
            {
                if (FenveRia.MainWindow.globalPen[Cnt].StrPenID == key)
                {
                    bRtn = true;
                    break;
                }
            }
            return bRtn;
        }

        /// <summary>
        /// Does not take the pen out of globalPen. The first matching pen is shown as disconnected
        /// through setBlack, the shared count drops by one and the summary event fires.
        /// strNotManagerID is cleared even when no pen matches.
        /// </summary>
        public static void globalPen_Remove(string key)
        {
            strNotManagerID = null;
            int MaxCnt = FenveRia.MainWindow.globalPen.Count;
            for (int Cnt = 0; Cnt < MaxCnt; Cnt++)
            {
                if (FenveRia.MainWindow.globalPen[Cnt].StrPenID == key)
                {
                    FenveRia.MainWindow.globalPen[Cnt].setBlack();
                    globalPenCnt--;
                    if (PenHubPenList.PenListSummary != null)
                    {
                        PenHubPenList.PenListSummary(globalPenCnt);
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Returns the first pen with a matching ID, or null when none matches.
        /// </summary>
        public static PenHubPenList globalPen_Item(string key)
        {
            PenHubPenList rtn = null;
            int MaxCnt = FenveRia.MainWindow.globalPen.Count;
            for (int Cnt = 0; Cnt < MaxCnt; Cnt++)
            {
                if (FenveRia.MainWindow.globalPen[Cnt].StrPenID == key)
                {
                    rtn = FenveRia.MainWindow.globalPen[Cnt];
                    break;
                }
            }
            return rtn;
        }

        /// <summary>
        /// Field-by-field copy into a new instance. Reference fields (device, queue, brushes) are
        /// shared with the original, and PropertyChanged handlers are not carried over. Fields not
        /// listed, such as m_tid, mGroupName and m_ErrCnt, keep their defaults; m_tid is rebuilt
        /// from the row ID on first read.
        /// </summary>
        public object Clone()
        {
            PenHubPenList rtn = new PenHubPenList()
            {
                m_iRowID = this.m_iRowID,
                m_AllowYN = this.m_AllowYN,
                m_Battery = this.m_Battery,
                m_BatteryColor = this.m_BatteryColor,
                m_RaiseYN = this.m_RaiseYN,
                m_DeviceItem = this.m_DeviceItem,
                m_GroupNameColor = this.m_GroupNameColor,
                m_IsHighlighter = this.m_IsHighlighter,
                m_IsManager = this.m_IsManager,
                m_IsSelected = this.m_IsSelected,
                m_Memo = this.m_Memo,
                m_Model = this.m_Model,
                m_MsgQueue = this.m_MsgQueue,
                m_PenColorBlackY = this.m_PenColorBlackY,
                m_PenColorBlueY = this.m_PenColorBlueY,
                m_PenColorGreenY = this.m_PenColorGreenY,
                m_PenColorIdx = this.m_PenColorIdx,
                m_PenColorRedY = this.m_PenColorRedY,
                m_PenNick = this.m_PenNick,
                m_PentipHeight = this.m_PentipHeight,
                m_PentipWidth = this.m_PentipWidth,
                m_SortOrder = this.m_SortOrder,
                m_StrPenID = this.m_StrPenID,

                m_StrokeCnt = this.m_StrokeCnt,
                m_SkipCnt = this.m_SkipCnt,
                m_ApplyCnt = this.m_ApplyCnt,
                m_StrokeForeGroundColor1 = this.m_StrokeForeGroundColor1,
                m_StrokeForeGroundColor2 = this.m_StrokeForeGroundColor2,
                m_OkClass = this.m_OkClass,
                m_ConDir = this.m_ConDir,
                m_ContinuConnectionErrorCnt = this.m_ContinuConnectionErrorCnt,
                m_Battery_prev = this.m_Battery_prev,
                m_ondown = this.m_ondown,
                m_UserDefineColor = this.m_UserDefineColor,
                m_colorA = this.m_colorA,
                m_colorR = this.m_colorR,
                m_colorG = this.m_colorG,
                m_colorB = this.m_colorB

            };
            return rtn;
        }

        /// <summary>
        /// Getter: true when this row is the marked over-red row. Each read also posts message 5121
        /// to ProcessHWND with wParam 1 and lParam (row &lt;&lt; 4) + 12 + flag. Example: row 3
        /// marked gives 48 + 12 + 1 = 61. A pen whose row ID is still 0 matches the "none" value 0.
        /// </summary>
        public bool OverRed
        {
            get
            {
                bool rtn = (staticiOverRed == m_iRowID) ? true : false;
                int nCmd = 0;
                if (rtn)
                {
                    nCmd = 1;
                }
                FenveRia.CNativeWIN32.PostMessage(FenveRia.MainWindow.Instance.ProcessHWND, 5121, 1, (m_iRowID << 4) + 12 + nCmd);
                return rtn;
            }
            // Marking a row makes every pen re-read OverRed, which posts one message per bound
            // pen. If the mode is not 3, the main window's mode-3 radio button is checked. In both
            // branches, every pen refreshes its sort-order and foreground colours and
            // bMakeUserSended is cleared.
            set
            {
                if (value)
                {
                    staticiOverRed = m_iRowID;
                    doAllUpdateOverRed();
                    if (FenveRia.RegHelper.Instance.Mode != 3)
                    {
                        FenveRia.MainWindow.Instance.rdoMode3.IsChecked = true;
                    }
                }
                else
                {
                    staticiOverRed = 0;
                    doAllUpdateOverRed();
                }

                for (int Cnt = 0; Cnt < FenveRia.MainWindow.globalPen.Count; Cnt++)
                {
                    FenveRia.MainWindow.globalPen[Cnt].NotifyPropertyChanged("AllowYNColorFG");
                    FenveRia.MainWindow.globalPen[Cnt].NotifyPropertyChanged("SortOrderBG");
                }
                FenveRia.MainWindow.bMakeUserSended = false;
            }
        }

        /// <summary>
        /// Notifies OverRed on every pen in globalPen. Each bound getter then re-reads and posts
        /// its row state to ProcessHWND.
        /// </summary>
        public void doAllUpdateOverRed()
        {
            int MaxCnt = FenveRia.MainWindow.globalPen.Count;
            for (int Cnt = 0; Cnt < MaxCnt; Cnt++)
            {
                FenveRia.MainWindow.globalPen[Cnt].NotifyPropertyChanged("OverRed");
            }
        }

        /// <summary>
        /// Only pens with sort order 0 hide the over-red control. Reading it may lazily assign a
        /// sort order.
        /// </summary>
        public Visibility OverRedVisibility
        {
            get
            {
                if (SortOrder == 0)
                {
                    return Visibility.Collapsed;
                }
                return Visibility.Visible;
            }
            set
            {
                ;
            }
        }

        /// <summary>
        /// Sets StrokeForeGroundColor1 only on a real change: black for 0, red otherwise. SkipCnt
        /// drives the same colour, so whichever of the two changed last decides it.
        /// </summary>
        public int StrokeCnt
        {
            get
            {
                return m_StrokeCnt;
            }
            set
            {
                if (m_StrokeCnt != value)
                {
                    m_StrokeCnt = value;
                    if (0 == m_StrokeCnt)
                    {
                        StrokeForeGroundColor1 = Brushes.Black;
                    }
                    else
                    {
                        StrokeForeGroundColor1 = Brushes.Red;
                    }
                    NotifyPropertyChanged("StrokeCnt");
                }
            }
        }

        /// <summary>
        /// On a change, sets StrokeForeGroundColor1 black for 0 and red otherwise, then refreshes
        /// StrokeForeGroundColor3. AllowYN's setter assigns m_SkipCnt directly to skip this path.
        /// </summary>
        public int SkipCnt
        {
            get
            {
                return m_SkipCnt;
            }
            set
            {
                if (m_SkipCnt != value)
                {
                    m_SkipCnt = value;

                    if (0 == m_SkipCnt)
                    {
                        StrokeForeGroundColor1 = Brushes.Black;
                    }
                    else
                    {
                        StrokeForeGroundColor1 = Brushes.Red;
                    }
                    NotifyPropertyChanged("SkipCnt");
                    NotifyPropertyChanged("StrokeForeGroundColor3");
                }
            }
        }

        /// <summary>
        /// Getter: on the first read, fetches the count for m_iRowID from RegHelper through the
        /// setter. If RegHelper returns -1, the setter sees no change and the next read asks again.
        /// Setter: on a change, colour 2 becomes black for positive counts and red for zero or
        /// negative ones, and the count is stored back through RegHelper.
        /// </summary>
        public int ApplyCnt
        {
            get
            {
                if (m_ApplyCnt == -1)
                {
                    ApplyCnt = FenveRia.RegHelper.Instance.GetApplyCnt(m_iRowID);

                }
                return m_ApplyCnt;
            }
            set
            {
                if (m_ApplyCnt != value)
                {
                    m_ApplyCnt = value;
                    if (0 < m_ApplyCnt)
                    {
                        StrokeForeGroundColor2 = Brushes.Black;
                    }
                    else
                    {
                        StrokeForeGroundColor2 = Brushes.Red;
                    }
                    FenveRia.RegHelper.Instance.SetApplyCnt(m_iRowID, value);
                    NotifyPropertyChanged("ApplyCnt");
                }
            }
        }

        public SolidColorBrush StrokeForeGroundColor1
        {
            get
            {
                return this.m_StrokeForeGroundColor1;
            }
            set
            {
                if (this.m_StrokeForeGroundColor1 != value)
                {
                    this.m_StrokeForeGroundColor1 = value;
                    NotifyPropertyChanged("StrokeForeGroundColor1");
                }
            }
        }

        public SolidColorBrush StrokeForeGroundColor2
        {
            get
            {
                return this.m_StrokeForeGroundColor2;
            }
            set
            {
                if (this.m_StrokeForeGroundColor2 != value)
                {
                    this.m_StrokeForeGroundColor2 = value;
                    NotifyPropertyChanged("StrokeForeGroundColor2");
                }
            }
        }

        /// <summary>
        /// Derived only from m_SkipCnt, so AllowYN's direct field write is reflected here once
        /// notified.
        /// </summary>
        public SolidColorBrush StrokeForeGroundColor3
        {
            get
            {
                if (0 < m_SkipCnt)
                {
                    return Brushes.Red;
                }
                return Brushes.Black;
            }
            set
            {
                ;
            }
        }

        /// <summary>
        /// Looks up a pen's row ID and adds one, matching Tid, so row 3 gives 4. Only pens whose
        /// StrRowID has been read are in the dictionary. A missing or null key throws inside the
        /// try; the catch shows a self-closing message box with the error and the ID, returns -1
        /// and sets IsErrorSenario.
        /// </summary>
        public static int GetDictRowIdPlus1(string pen_mac_id)
        {
            int iRowIdPlus1 = 0;
            try
            {
                iRowIdPlus1 = PenHubPenList.dictRowID[pen_mac_id] + 1;

            }
            catch (Exception ex)
            {
                FenveRia.AutoClosingMessageBox.Show(ex.Message + " " + pen_mac_id, FenveRia.MainWindow.Instance.Title, 3100);
                iRowIdPlus1 = -1;
                IsErrorSenario = true;
            }
            return iRowIdPlus1;
        }

        /// <summary>
        /// Controls the bracketed nickname and its pink background, so both are notified.
        /// </summary>
        public bool OkClass
        {
            get
            {
                return m_OkClass;
            }
            set
            {
                m_OkClass = value;
                NotifyPropertyChanged("StrPenNick");
                NotifyPropertyChanged("PenNickBG");
            }
        }

        /// <summary>
        /// -2 is the level that BatteryColorBG shows black and Battery shows as "?" with the
        /// previous reading. It also clears bMakeUserSended.
        /// </summary>
        public void setBlack()
        {
            m_Battery = -2;
            NotifyPropertyChanged("Battery");
            NotifyPropertyChanged("BatteryColorFG");
            NotifyPropertyChanged("BatteryColorBG");
            FenveRia.MainWindow.bMakeUserSended = false;
        }

        public ENUM_CON_DIR ConDir
        {
            get
            {
                return m_ConDir;
            }
            set
            {
                m_ConDir = value;
            }
        }

        /// <summary>
        /// Decremented by globalPen_Remove. SetPenListSummary sends the current value to the
        /// summary subscribers.
        /// </summary>
        public static int globalPenCnt = 0;
        public static void SetPenListSummary()
        {
            if (PenHubPenList.PenListSummary != null)
            {
                PenHubPenList.PenListSummary(globalPenCnt);
            }
        }

        /// <summary>
        /// Initial values, overwritten on the first read of PentipWidth or PentipHeight. The
        /// PentipHeight getter compares its stored digits against m_PentipHeight.
        /// </summary>
        public int m_PentipWidth = 3;
        public int m_PentipHeight = 3;
        public const string DEFAULT_PEN_TIP_WIDTH_T2 = "2";
        public const string DEFAULT_PEN_TIP_HEIGHT_T1 = "1";
        public const string DEFAULT_PEN_TIP_WIDTH_S2 = "2";
        public const string DEFAULT_PEN_TIP_HEIGHT_S1 = "1";
        /// <summary>
        /// Null until SortOrder's getter loads it. Public so other pens can test it without
        /// triggering a load, as SortOrderBG and RaiseYN do.
        /// </summary>
        public System.Nullable<int> m_SortOrder = null;
        /// <summary>
        /// -1 is the unknown level until the first Battery update.
        /// </summary>
        public int m_Battery = -1;
        private string m_Memo = "";
        /// <summary>
        /// Per-user roaming application-data folder that the INI paths and book folder are built
        /// from.
        /// </summary>
        public static string RoamingPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Utils.SEPA;
        public static string PenStationInifile = RoamingPath + "PenStation" + Utils.SEPA + "PenStation.ini";
        public static string PenHubInifile = RoamingPath + "PG" + Utils.SEPA + "PenHub.ini";
        public static readonly string PenHubBOOK_Folder = RoamingPath + "PG" + Utils.SEPA + "BOOK";
        /// <summary>
        /// ID of the pen made manager most recently. The IsManager getter and setter demote other
        /// pens by comparing against it.
        /// </summary>
        public static string strStaticManagerID = null;
        /// <summary>
        /// Set to true by GetDictRowIdPlus1 when a row-ID lookup fails.
        /// </summary>
        public static bool IsErrorSenario = false;
        private bool? m_RaiseYN = null;
        /// <summary>
        /// Pen ID to row ID for every pen whose StrRowID was read. StrRowID uses it to avoid
        /// duplicate IDs.
        /// </summary>
        private static Dictionary<string, int> dictRowID = new Dictionary<string, int>();
        /// <summary>
        /// Used as a set of raised pen IDs; only the keys matter. Survives across instances, so a
        /// new instance reads its raised state from it.
        /// </summary>
        private static Dictionary<string, bool> DictRaiseYN = new Dictionary<string, bool>();
        /// <summary>
        /// Highest row ID handed out or seen. New IDs come from incrementing it.
        /// </summary>
        private static int staticRowID = 0;
        /// <summary>
        /// Row ID of the over-red pen, or 0 for none.
        /// </summary>
        private static int staticiOverRed = 0;
        /// <summary>
        /// Starts at -10 so the first default sort order issued is 0.
        /// </summary>
        private static int staticSortOrder = -10;
        public static string staticHighlighterStrPenID = "";
        /// <summary>
        /// "penID|index" for the pen whose colour index was read or set last. The colour getters
        /// lock on the string held here.
        /// </summary>
        private static string staticPenID_ColorIdx = "";
        private static string staticStrPenID4Memo = "";

        /// <summary>
        /// Getter: loaded once from membership in DictRaiseYN. The setter reads m_RaiseYN.Value
        /// first, so the getter must have run at least once before a value is assigned; otherwise
        /// the nullable throws.
        /// </summary>
        public bool RaiseYN
        {
            get
            {
                if (m_RaiseYN == null)
                {
                    m_RaiseYN = DictRaiseYN.ContainsKey(StrPenID);
                }
                return m_RaiseYN.Value;
            }
            set
            {
                bool todo1 = m_RaiseYN.Value;
                m_RaiseYN = value;
                int v = 0;
                // On a real change, posts message 5121 to ProcessHWND with lParam (row << 4) +
                // (flag << 2) + 3. Example: row 2 raised gives 32 + 4 + 3 = 39, lowered gives 35.
                if (todo1 != value)
                {
                    v = 0;
                    if (value == true)
                    {
                        v = 1;
                    }
                    FenveRia.CNativeWIN32.PostMessage(FenveRia.MainWindow.Instance.ProcessHWND, 5121, 1, (m_iRowID << 4) + ((v << 2) + 3));
                }

                // Raising a pen also allows it, through AllowYN's setter.
                if (value == true)
                {
                    AllowYN = true;
                }
                bool isMask = false;
                // A sort-order-0 pen passes its value to every pen whose sort order is not 0,
                // including unloaded (null) ones. It sleeps 100 ms after each changed pen on the
                // calling thread, so five changes take about half a second. Reading RaiseYN first
                // loads each target's flag before its setter runs.
                if (m_SortOrder == 0)
                {
                    for (int Cnt = 0; Cnt < FenveRia.MainWindow.globalPen.Count; Cnt++)
                    {
                        if (FenveRia.MainWindow.globalPen[Cnt].m_SortOrder != 0)
                        {
                            if (FenveRia.MainWindow.globalPen[Cnt].RaiseYN != value)
                            {
                                FenveRia.MainWindow.globalPen[Cnt].RaiseYN = value;
                                Thread.Sleep(100);
                            }
                            // Adds this pen while the loop runs, even when lowering. The value ==
                            // false branch below removes it again.
                            if (DictRaiseYN.ContainsKey(StrPenID) == false)
                            {
                                DictRaiseYN.Add(StrPenID, true);
                            }
                            isMask = true;
                        }
                    }
                }

                // Updates this pen's membership so that later instances, and clones whose flag is
                // unloaded, read the same state.
                if (value == true)
                {
                    if (DictRaiseYN.ContainsKey(StrPenID) == false)
                    {
                        DictRaiseYN.Add(StrPenID, true);
                    }
                }
                else
                {
                    if (DictRaiseYN.ContainsKey(StrPenID))
                    {
                        DictRaiseYN.Remove(StrPenID);
                    }
                }

                NotifyPropertyChanged("RaiseYN");
                NotifyPropertyChanged("RaiseYNColor");
                NotifyPropertyChanged("RaiseYNColorFG");
                NotifyPropertyChanged("AllowYNColorFG");
                NotifyPropertyChanged("SortOrderBG");
                // When the value was passed to other pens, every pen's raise bindings are
                // refreshed so the whole list shows the new state.
                if (isMask == true)
                {
                    for (int Cnt = 0; Cnt < FenveRia.MainWindow.globalPen.Count; Cnt++)
                    {
                        FenveRia.MainWindow.globalPen[Cnt].NotifyPropertyChanged("RaiseYN");
                        FenveRia.MainWindow.globalPen[Cnt].NotifyPropertyChanged("RaiseYNColor");
                        FenveRia.MainWindow.globalPen[Cnt].NotifyPropertyChanged("RaiseYNColorFG");
                    }
                }
            }
        }
    }
}
