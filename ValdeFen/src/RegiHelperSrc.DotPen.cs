/*
 * Keeps DotPen settings for the current user under the registry key strKey and raises change
 * notifications so bound views refresh. Each registry-backed property reads its value on first
 * access, keeps it in a backing field, and writes to the registry and the field on set. The key is
 * created whenever it is missing. The update-site struct registers its site URI with the trusted
 * zone and replaces the "$$$" placeholder with the connection domain.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Media;
using System.Security.Principal;
using Microsoft.Win32;
using System.Xml.Serialization;
using System.Windows;

namespace ValdeFen
{
    public partial class RegiHelperSrc : INotifyPropertyChanged
    {
        //============== 업데이트 정보 구조체
        public struct UpdateSiteInfo
        {
            public bool isUse;
            private string m_siteUri;
            public string updaterApp;
            public bool firstUpdate;

            public string siteUri
            {
                get
                {
                    return m_siteUri;
                }

                set
                {
                    m_siteUri = value;
                }
            }

            /// <summary>
            /// An empty p_2 skips trust registration, and any exception from that call is
            /// swallowed. The trust call gets p_2 as passed in, before the "$$$" replacement below.
            /// </summary>
            public UpdateSiteInfo(bool p, string p_2, string p_3, bool v = false)
            {
                if(p_2 != "")
                {
                    try
                    {

                        CNativeWIN32.AddSiteToZoneTrust(p_2);

                    }
                    catch(Exception)
                    {

                    }
                }

                isUse = p;

                // Needs RegiHelperSrc.Instance to exist at construction time; every occurrence of
                // "$$$" is replaced.
                if (p_2.IndexOf("$$$") > -1)
                {
                    p_2 = p_2.Replace("$$$", RegiHelperSrc.Instance.TSO_con_domain);

                }

                m_siteUri = p_2;
                updaterApp = p_3;
                firstUpdate = v;

                // An empty updaterApp is accepted; a non-empty one must contain "Updater"
                // (case-sensitive), otherwise construction throws. A null p_3 fails here with
                // NullReferenceException.
                if(updaterApp != "" && updaterApp.IndexOf("Updater") == -1)
                {
                    throw new NotImplementedException("Must 'Updater' string include Needed!");
                }
            }
        };
        //===============

        public string DotPenBGImagePath
        {
            get
            {
                // Null means not yet loaded; a missing registry value becomes "", so later reads
                // skip the registry.
                if (m_DotPenBGImagePath == null)
                {
                    RegistryKey regKeyAppRoot = Registry.CurrentUser.OpenSubKey(strKey);

                    if (regKeyAppRoot == null)
                    {
                        regKeyAppRoot = Registry.CurrentUser.CreateSubKey(strKey);
                    }

                    // OK! 실제 레지스트리에서 읽어옵니다
                    m_DotPenBGImagePath = ((string)regKeyAppRoot.GetValue("DotPenBGImagePath", ""));
                }

                return m_DotPenBGImagePath;
            }

            set
            {
                RegistryKey regKeyAppRoot = Registry.CurrentUser.OpenSubKey(strKey, true);

                if (regKeyAppRoot == null)
                {
                    regKeyAppRoot = Registry.CurrentUser.CreateSubKey(strKey);
                }

                // A null value throws here before the cache or notification is updated.
                regKeyAppRoot.SetValue("DotPenBGImagePath", value.ToString());

                // 강제로 업데이트 해줍니다!
                m_DotPenBGImagePath = value;
                NotifyPropertyChanged("DotPenBGImagePath");
            }
        }

        public SolidColorBrush DotPenBGImagePathBG
        {
            get
            {
                // The brush follows the DotPenUseBG flag, Snow when on and LightGray when off;
                // this property raises no change notification of its own.
                if (DotPenUseBG)
                {
                    return Brushes.Snow;
                }
                else
                {
                    return Brushes.LightGray;
                }

            }
        }

        public int DotPenMaxStudentWindows
        {
            get
            {
                // A null backing field means not yet loaded; later reads return the cached number.
                if (m_DotPenMaxStudentWindows == null)
                {
                    RegistryKey regKeyAppRoot = Registry.CurrentUser.OpenSubKey(strKey);

                    if (regKeyAppRoot == null)
                    {
                        regKeyAppRoot = Registry.CurrentUser.CreateSubKey(strKey);
                    }

                    int int_temp = 9;

                    try
                    {
                        // A missing or unparsable value leaves the default of 9, e.g. "abc" makes
                        // Convert throw, which is caught. Values read here are not clamped, so a
                        // stored 50 is returned as 50.
                        string v = regKeyAppRoot.GetValue("DotPenMaxStudentWindows", 9).ToString();
                        int_temp = Convert.ToInt32(v);
                    }
                    catch (Exception)
                    {

                    }

                    m_DotPenMaxStudentWindows = int_temp;
                }

                return m_DotPenMaxStudentWindows.Value;
            }

            set
            {
                // 너무 크거나 적으면 보정함...
                if (value > 30)
                {
                    value = 30;
                }
                else if (value < 2)
                {
                    value = 2;
                }

                // 강제로 업데이트 해줍니다!
                m_DotPenMaxStudentWindows = value;

                // 레지에 저장해줍니다
                RegistryKey regKeyAppRoot = Registry.CurrentUser.OpenSubKey(strKey, true);

                // The cache is already updated, so a failed registry write still leaves the new
                // value in memory.
                if (regKeyAppRoot == null)
                {
                    regKeyAppRoot = Registry.CurrentUser.CreateSubKey(strKey);
                }

                // The int is stored as a DWORD and read back through ToString and Convert.
                regKeyAppRoot.SetValue("DotPenMaxStudentWindows", value);

                NotifyPropertyChanged("DotPenMaxStudentWindows");
                // DotPenWarnVisibility depends on this count, so it is refreshed as well.
                NotifyPropertyChanged("DotPenWarnVisibility");
            }
        }

        // 판서창 배경화면 변경시 업데이트를 위한 디자인화면과 연결 플래그
        public bool b_GatherViewLayerBGBrush_updateneeded { get; set; }

        // 집중보기 - 판서창 배경화면
        public Brush GatherViewLayerBGBrush
        {
            get
            {
                return m_GatherViewLayerBGBrush;
            }

            set
            {
                // Kept only in memory, with no registry write, so the brush resets when the object
                // is recreated.
                m_GatherViewLayerBGBrush = value;

                NotifyPropertyChanged("GatherViewLayerBGBrush");
            }
        }

        public class ComboData
        {
            public string Value { get; set; }
        }

        public enum enumRGProgramSelect
        {
            WebBrowser = 0,
            ScreenKeyboard = 1,
            CustomProgram = 2
        }
    }
}
