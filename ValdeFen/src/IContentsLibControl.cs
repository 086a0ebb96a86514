using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ValdeFen
{
    /// <summary>
    /// What the content library panels share: the content library control and the page navigator, which
    /// shows the same library in its tabs, hand out their trees and lists and take the library's calls
    /// through these members.
    /// </summary>
    public interface IContentsLibControl
    {
        BindingExpressionBase SetBinding2(DependencyProperty dp, BindingBase binding);
        TreeView getContentLibTreeView();
        TreeView getContentLibTreeView_Clip();
        ListView getListView();
        ListView getListView_Clip();
        void setIsTreeViewOpening(bool b);
        void setVisibility2(Visibility v);
        Visibility getVisibility2();
        void setGrdCon_Visibility(Visibility v);
        void setGrdClip_Visibility(Visibility v);
        void CaptureMouse_call();
        void CaptureStylus_call();
        void ReleaseMouseCapture_call();
        void ReleaseStylusCapture_call();
        object getListView_SelectedItem();
        object getListView_Clip_SelectedItem();
        void setListView_SelectedIndex(int v);
        void setListView_Clip_SelectedIndex(int v);
        bool getIsVisible2();
        int getX(bool v);
        void doA03Action(int act_id, bool orHide = false);
        void setOffsetY(double y);
    }
}
