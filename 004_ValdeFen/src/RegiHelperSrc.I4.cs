using System.ComponentModel;
using System.Windows;

namespace ValdeFen
{
    public partial class RegiHelperSrc
    {
        private Visibility m_pptNaviAniPopup_Visibility = Visibility.Collapsed;

        /// <summary>The OEM product name ("" for the standard product). Also in issue 6's RegiHelperSrc.6.cs: this line goes when that lands.</summary>
        public string OemProductTitle { get { return System.Convert.ToString(ReadValue("OemProductTitle", "")); } }

        /// <summary>The program's windows stay on top (off by default). Also in issue 6's RegiHelperSrc.6.cs: this line goes when that lands.</summary>
        public bool AlwaysTopMost { get { return System.Convert.ToBoolean(ReadValue("AlwaysTopMost", false)); } set { WriteValue("AlwaysTopMost", value); } }

        /// <summary>The PowerPoint slide show navigator is shown (not kept in the registry: it follows the running show).</summary>
        public Visibility pptNaviAniPopup_Visibility
        {
            get { return m_pptNaviAniPopup_Visibility; }
            set
            {
                m_pptNaviAniPopup_Visibility = value;
                NotifyPropertyChanged("pptNaviAniPopup_Visibility");
            }
        }
    }
}
