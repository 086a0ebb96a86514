namespace ValdeFen
{
    /// <summary>
    /// A page explorer as the open dialog windowOpenDocSel reaches the one that opened it: the dialog hands
    /// the chosen import mode back through these members. Implemented by PageNavi2018 and PageNaviPopup.
    /// </summary>
    public interface IPageNaviPopup
    {
        bool IsCombineDocument { get; set; }
        void setIsImportBottom(bool b);
    }
}
