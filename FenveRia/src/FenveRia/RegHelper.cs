/*
 * A single lazily built instance keeps PenStation's settings under one key of HKEY_CURRENT_USER.
 * Each setting is read from the registry on first access and cached in a nullable field. Each
 * setter updates that cache and writes the value as a DWORD. The per-row ApplyCnt values are not
 * cached: each call reads or writes the registry.
 */
using System;
using Microsoft.Win32;

namespace FenveRia
{
    /// <summary>
    /// PenStation's settings in the registry (HKEY_CURRENT_USER\Software\PenStation): the class mode
    /// (1 = only the teacher's pen and the manager write, 2 = every pen writes, 3 = raise hand),
    /// report mode, scenario recording, whether gateway callbacks are handed to the window's thread,
    /// and the strokes applied per row.
    /// </summary>
    public class RegHelper
    {
        private const string strKey = "Software\\PenStation";
        private static RegHelper instance;
        private int? m_Mode;
        private bool? m_UseInvoke;
        private bool? m_ReportMode;
        private bool? m_Record_Scenario;

        /// <summary>
        /// The instance is built on first access.
        /// </summary>
        public static RegHelper Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new RegHelper();
                }
                return instance;
            }
        }

        public int Mode
        {
            get
            {
                // A missing or non-numeric value gives mode 1, and that value is then cached.
                if (!m_Mode.HasValue)
                {
                    m_Mode = ReadInt("Mode", 1);
                }
                return m_Mode.Value;
            }
            set
            {
                m_Mode = value;
                Write("Mode", value);
            }
        }

        public bool UseInvoke
        {
            // Read-only, default 1 (true); only the registry value changes it.
            get { return Flag(ref m_UseInvoke, "UseInvoke", 1); }
        }

        public bool ReportMode
        {
            get { return Flag(ref m_ReportMode, "ReportMode", 0); }
            set { SetFlag(out m_ReportMode, "ReportMode", value); }
        }

        public bool Record_Scenario
        {
            get { return Flag(ref m_Record_Scenario, "Record_Scenario", 0); }
            set { SetFlag(out m_Record_Scenario, "Record_Scenario", value); }
        }

        /// <summary>A 0/1 setting, read once and kept.</summary>
        private static bool Flag(ref bool? cache, string name, int defaultValue)
        {
            if (!cache.HasValue)
            {
                // Only a stored value of exactly 1 is true; for example, a stored 2 reads as
                // false.
                cache = ReadInt(name, defaultValue) == 1;
            }
            return cache.Value;
        }

        private static void SetFlag(out bool? cache, string name, bool value)
        {
            // The cache is assigned before the write, so the new value holds in memory even if the
            // registry write throws.
            cache = value;
            Write(name, value ? 1 : 0);
        }

        public int GetApplyCnt(int rowID)
        {
            // Each row has its own value name; for example, row 3 reads "ApplyCnt_3", default 0.
            return ReadInt("ApplyCnt_" + rowID, 0);
        }

        public void SetApplyCnt(int rowID, int value)
        {
            Write("ApplyCnt_" + rowID, value);
        }

        private static int ReadInt(string name, int defaultValue)
        {
            // CreateSubKey opens the key, or creates it when missing, so a first run needs no
            // setup.
            using (RegistryKey rk = Registry.CurrentUser.CreateSubKey(strKey))
            {
                int v;
                // Any stored value is turned into text and parsed; a missing value yields the
                // default, and text that is not a number also falls back to it.
                if (int.TryParse("" + rk.GetValue(name, defaultValue), out v))
                {
                    return v;
                }
                return defaultValue;
            }
        }

        private static void Write(string name, int value)
        {
            using (RegistryKey rk = Registry.CurrentUser.CreateSubKey(strKey))
            {
                // The value is written as a DWORD, which ReadInt parses back from its text form.
                rk.SetValue(name, value, RegistryValueKind.DWord);
            }
        }
    }
}
