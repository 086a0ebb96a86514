/*
 * Declares the delegate types behind the main menu control's events, a named RGB color struct,
 * static state shared by every instance of the control, two layout constants, and a comparer. The
 * comparer orders delimited strings by the number in their first field, for use with non-generic
 * sorts that take an IComparer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using MyCtrlLib;
using System.Diagnostics;
using PenTouchCommon;

namespace PenTouchA03
{
    /// <summary>
    /// MainMenu.xaml の相互作用ロジック
    /// </summary>
    public partial class ElteRaA03MainMenu : UserControl
    {
        #region メンバ

        #region デリゲート

        public delegate void ClickedF6Handler();
        public delegate void ClickedF6MaxHandler();
        //--最初の画面イベント
        public delegate void EventFirstViewHandler();
        public delegate void DoMainArrayByPointHandler();
        public delegate void DoArrangeFirstHandler();
        public delegate void IntEventHandler(int i);
        public delegate void PenTypeBtnActivateHandler(bool b);
        public delegate void RdoCBoardCheckedHandler(bool is_checked, string confArchName, int mode, System.Diagnostics.Process prc);
        public delegate void SaveDocumentHandler(object tag);
        /// <summary>
        /// The only delegate here that returns a value, so a caller gets an int back from the
        /// handler instead of only firing it.
        /// </summary>
        public delegate int confModeHandler();

        public delegate void DoPTModeHandler();
        public delegate void DoWindowModeHandler();
        public delegate void DoWriteModeHandler();



        /// <summary>
        /// F6:すべてちいさくするイベント
        /// </summary>

        public delegate void EvtF6AllSmallHandler();

        /// <summary>
        /// 自動収集　隠すハンドラ
        /// </summary>
        public delegate void EvtShowPopupHandler();

        /// <summary>
        /// 自動収集　見せるハンドラ
        /// </summary>
        public delegate void EvtShowPenUserListControlHandler();

        /// <summary>
        /// 消しゴムする
        /// </summary>
        public delegate void EvtIsEraserProcessFalseHandler();

        public delegate void EvtPreSelectedStrokeAndObjectRemoveHandler();
        //--おそうじイベント
        public delegate void EvtFlushStrokesAllHandler();
        //--黒板枠カラー　適用のデリゲートイベント
        public delegate void EvtApplyCustomBgColorHandler(System.Windows.Media.Color c);
        #endregion

        
        /// <summary>
        ///デフォルト色
        /// </summary>
        public struct StruColor
        {
            /// <summary>
            /// The int fields are not range-checked, so values outside 0–255 are stored as given.
            /// </summary>
            public int Red;
            public int Green;
            public int Blue;
            public string colorName;

            public StruColor(int p_r, int p_g, int p_b, string n)
            {
                this.Red = p_r;
                this.Green = p_g;
                this.Blue = p_b;
                this.colorName = n;

            }
        }

        ///種類用
        private static System.Diagnostics.Process penProcess = null;



        //--このコントローラーが持っている変数初期化
        private static bool m_bFromLeftFix = true;
        private static bool m_bFromRightFix = true;
        /// <summary>
        /// Created once with the type and held in a static field, so every instance of the control
        /// uses this same attributes object.
        /// </summary>
        private static System.Windows.Ink.DrawingAttributes m_drawingAttr = new System.Windows.Ink.DrawingAttributes();
        //--最初の起動の印
        private static bool bFirst = true;
        //--最初のタイミング
        private static bool bFirstMoveTo = true;
        #endregion

        public static double HEIGHT808 = 808;
        public static int MAIN_BODY_WIDTH398 = 398;
        private static bool searchByProcessName = false;
    }

    /// <summary>
    /// Sort Helper
    /// </summary>
    public class SortNumberAsendingHelper : System.Collections.IComparer
    {
        /// <summary>
        /// Defaults to '|' when the parameterless constructor is used.
        /// </summary>
        private char delim = '|';
        /// <summary>
        /// Constructon Method
        /// </summary>
        public SortNumberAsendingHelper() { }
        /// <summary>
        /// Constructon Method with delimiter
        /// </summary>
        /// <param name="p_delim">delimeter</param>
        public SortNumberAsendingHelper(char p_delim)
        {
            this.delim = p_delim;
        }
        /// <summary>
        /// Sorts in ascending order: returns 1 when a's number is larger, -1 when smaller, and 0
        /// when equal.
        /// </summary>
        int IComparer.Compare(object a, object b)
        {
            // Split yields the whole string when the delimiter is absent, so that whole string is
            // converted. Only the text before the first delimiter is compared, so the rest of the
            // string never breaks a tie.
            double da = RegHelperCom.ToDouble(a.ToString().Split(this.delim)[0], 99999);
            double db = RegHelperCom.ToDouble(b.ToString().Split(this.delim)[0], 99999);
            // Compares numbers rather than text: if the first fields of "3|x" and "12|y" read as 3
            // and 12, the first sorts before the second, although ordinal string order would put
            // "12" first.
            if (db < da)
            {
                return 1;
            }
            else if (da < db)
            {
                return -1;
            }
            else
            {
                return 0;
            }
        }
    }
}
