using System;
using System.Windows;
using Microsoft.Win32;
using PenTouchCommon;

namespace ValdeFen
{
    /// <summary>
    /// Fields and the machine check of the settings window that its other parts use.
    /// </summary>
    public partial class wndConfig : Window
    {
        /// <summary>Volume serial and network configuration, read once when the window opens.</summary>
        private string s1 = "";
        private string s2 = "";

        /// <summary>The OS install and BIOS release dates; WMI is asked once per run.</summary>
        private static string strlblBiosDate_Content = "";

        /// <summary>True while a usage report is being made.</summary>
        private bool bOnReporting = false;

        /// <summary>
        /// Reads this machine's GUID and shows its hash (Data.mguid_md5), which the registration
        /// page and the usage report use as the machine's ID. False when Windows has none.
        /// </summary>
        private bool InitMachinGuidCheck()
        {
            string guid = "";
            try
            {
                using (RegistryKey hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                using (RegistryKey key = hklm.OpenSubKey(@"SOFTWARE\Microsoft\Cryptography"))
                {
                    if (key != null)
                        guid = Convert.ToString(key.GetValue("MachineGuid", ""));
                }
            }
            catch (Exception)
            {
                guid = "";
            }
            if (guid == "")
                return false;
            Data.mguid_md5 = CGUIDMake.GetHash(guid);
            txtMachineGuid.Text = Data.mguid_md5;
            return true;
        }
    }
}
