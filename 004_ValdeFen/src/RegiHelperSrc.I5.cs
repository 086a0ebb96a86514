using System.Windows;

namespace ValdeFen
{
    public partial class RegiHelperSrc
    {
        private Visibility m_pptNaviAniPopup_Visibility = Visibility.Collapsed;

        /// <summary>Whether the slide show's navigation popup is shown; a change is told to its bindings.</summary>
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
