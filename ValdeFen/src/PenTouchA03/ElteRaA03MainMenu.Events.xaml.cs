/*
 * Exposes the main menu's events, with add and remove accessors that forward each subscription to
 * a private delegate field. Also provides helpers the host calls: one starts the load storyboard
 * and flips the alignment mode, one maps a configuration mode to an architecture name, and one
 * switches between the default and user colour panels. Static menu position flags are shared by
 * every instance.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using PenTouchA03;
using System.Windows.Ink;

namespace PenTouchA03
{
    #region Presenter
    // メインメニューをアクセスするロジック
    partial class ElteRaA03MainMenu : UserControl
    {
        // イベント定義
        public event DoMainArrayByPointHandler DoMainArrayByPoint
        {
            // The handler is called only when code invokes doMainArrayByPointEvent. Each event
            // below follows the same pattern with its own field, so adding or removing a handler
            // only changes that field's invocation list.
            add { doMainArrayByPointEvent += value; }
            remove { doMainArrayByPointEvent -= value; }
        }
        public event DoArrangeFirstHandler DoArrangeFirst
        {
            add { doArrangeFirstEvent += value; }
            remove { doArrangeFirstEvent -= value; }
        }
        public event PenTypeBtnActivateHandler PenTypeBtnActivate
        {
            add { onPenTypeBtnActivate += value; }
            remove { onPenTypeBtnActivate -= value; }
        }
        public event EvtPreSelectedStrokeAndObjectRemoveHandler EvtPreSelectedStrokeAndObjectRemove
        {
            add { evtPreSelectedStrokeAndObjectRemoveEvent += value; }
            remove { evtPreSelectedStrokeAndObjectRemoveEvent -= value; }
        }
        public event EvtFlushStrokesAllHandler EvtFlushStrokesAll
        {
            add { evtFlushStrokesAllEvent += value; }
            remove { evtFlushStrokesAllEvent -= value; }
        }
        public event EvtIsEraserProcessFalseHandler EvtIsEraserProcessFalse
        {
            add { evtIsEraserProcessFalseEvent += value; }
            remove { evtIsEraserProcessFalseEvent -= value; }
        }
        public event EvtApplyCustomBgColorHandler EvtApplyCustomBgColor
        {
            add { evtApplyCustomBgColorEvent += value; }
            remove { evtApplyCustomBgColorEvent -= value; }
        }
        public event EvtShowPopupHandler ShowPopup
        {
            add { evtShowPopupHandlers += value; }
            remove { evtShowPopupHandlers -= value; }
        }
        public event EvtF6AllSmallHandler F6AllSmall
        {
            add { evtF6AllSmallHandlers += value; }
            remove { evtF6AllSmallHandlers -= value; }
        }
        public event EvtShowPenUserListControlHandler EvtShowPenUserListControl
        {
            add { evtShowPenUserListControlEvent += value; }
            remove { evtShowPenUserListControlEvent -= value; }
        }

        /// <summary>
        /// Plain pass-through to m_confMode with no validation, so null or any handler can be
        /// stored.
        /// </summary>
        public confModeHandler confMode
        {
            get { return m_confMode; }
            set { m_confMode = value; }
        }

        #region メソッド
        //*******************************************************************
        //
        // 下記関数は、以下の目的のために呼ばれます。
        //
        // 確実にスタイルが設定されてから、アニメーションオプジェクトを
        // 作製するため。
        //
        // 参照元：EBoardPenMain.xaml.csのKeyAndMouseHook()
        //
        //*******************************************************************
        /// <summary>
        /// MainMenuのOnLoad完了時にmyStoryboardTmpを実行して、selectorの最初の状態を記憶する
        /// </summary>
        public void procSbOnLoaded()
        {
            // The sbOnLoaded resource must exist and be a Storyboard, otherwise the cast or the
            // Begin call fails. Begin(this) resolves the storyboard's named targets in this
            // control's scope.
            myStoryboardTmp = (Storyboard)this.Resources["sbOnLoaded"];
            myStoryboardTmp.Begin(this);

            // Main array alignment.
            switch (m_AlignMode)
            {
                case 1:     // 左寄せ
                    AlignMode = 3;  // 右寄せに変更。
                    break;

                case 4:     // 拡張左寄せ
                    AlignMode = 2;  // 拡張右寄せに変更。
                    break;
            }
        }

        /// <summary>
        /// ヘッド変更にあわせてメインメニューを取得。
        /// </summary>
        /// <param name="p_confMode">PENTOUCH設定モード。</param>
        public void changeACEBoard(int p_confMode)
        {
            // The order of checks matters. Zero is tested first, and any odd value goes to the
            // second branch before the exact comparisons. For example, 3 and 5 both give
            // PowerConfAgent, 2 gives EBoardManager, and 4 gives PowerIWBAgent. Values such as 6
            // or 8 match no branch and leave confArchName as it was.
            if (p_confMode == 0)
            {
                confArchName = "ConfManager";
            }
            else if ((p_confMode & 1) == 1)
            {
                confArchName = "PowerConfAgent";
            }
            else if (p_confMode == 2)
            {
                confArchName = "EBoardManager";
            }
            else if (p_confMode == 4)
            {
                confArchName = "PowerIWBAgent";
            }
        }

        /// <summary>
        /// ユーザ色の表示でデフォルト色、ユーザ色の表示に切り替える
        /// </summary>
        /// <param name="isDefault"></param>
        public void changeColorStyle(bool isDefault)
        {
            // After the call exactly one of the two colour panels is visible. The hidden one is
            // Collapsed, so it takes no layout space.
            if (isDefault)
            {
                this.stpDefaultColors.Visibility = Visibility.Visible;
                this.stpUserColors.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.stpDefaultColors.Visibility = Visibility.Collapsed;
                this.stpUserColors.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// ペンメニュー図形の最初の表示を通知する。
        /// </summary>
        public event EventFirstViewHandler EventFirstView
        {
            // Forwards to eventFirstViewEvent, the same way as the events above.
            add { eventFirstViewEvent += value; }
            remove { eventFirstViewEvent -= value; }
        }

        /// <summary>
        /// MENU位置修正。
        /// </summary>
        public static bool bFromLeftFix
        {
            // Static, so setting this on one menu changes it for every instance. The right-side
            // flag below works the same way.
            get { return m_bFromLeftFix; }
            set { m_bFromLeftFix = value; }
        }
        public static bool bFromRightFix
        {
            get { return m_bFromRightFix; }
            set { m_bFromRightFix = value; }
        }
        #endregion
    }

    #endregion Presenter
}
