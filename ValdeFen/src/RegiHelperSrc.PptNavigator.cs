using System.ComponentModel;
using System.Windows;

namespace ValdeFen
{
    public partial class RegiHelperSrc
    {
        private Visibility m_pptNaviAniPopup_Visibility = Visibility.Collapsed;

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
