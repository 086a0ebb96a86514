/*
 * Holds process-wide settings as public static fields that any code can read or overwrite at any
 * time, since none of them is readonly. Each field starts at a default: an empty string, false, 0,
 * -1 for CmdColor, true for CmdSplash, and DESKTOP for firstBoardMode. The fields have no locking.
 */
using System.Windows;
using System.Windows.Resources;
using System.Windows.Controls;



namespace PenTouchCommon
{
    public static partial class Cmd
    {
        // 引数で受け取って、その後は書き換えない変数
        // グローバルに書き換える可能性があるためreadonlyにはしない

        // Open
        public static string CmdOpen = "";

        // Doc
        public static string CmdDoc = "";

        // Ppt
        public static string CmdPpt = "";

        // App
        public static string CmdApp = "";

        // 手鏡の追加引数
        public static string CmdWdt = "";
        /// <summary>
        /// Sizes, rates and formats are kept as strings, so any reader needing numbers must parse
        /// them and handle the empty default.
        /// </summary>
        public static string CmdHei = "";
        public static string CmdFra = "";
        public static string CmdFmt = "";
        public static string CmdRec = "";
        public static string CmdComFile = "";
        public static string CmdRecFileName = "";
        /// <summary>
        /// Starts false and is an ordinary mutable flag like the others.
        /// </summary>
        public static bool isMovieSaved = false;


        // ページ
        public static string CmdSer = "";

		// 前回最後に開いた都度メモ
		public static bool useFirstDoc = false;

		// モード
		public static MYBOARD_MODE firstBoardMode = MYBOARD_MODE.DESKTOP;

        public static bool CmdOld = false;

        public static bool CmdSerAutoClick = false;

        public static bool CmdMin = false;

        public static bool CmdHide = false;

        public static bool CmdTray = false;

        public static bool CmdRunAs = false;

        /// <summary>
        /// Defaults to -1, unlike CmdBtnU and CmdBtnC, which default to 0.
        /// </summary>
        public static int CmdColor = -1;

        public static bool CmdUpdateTest = false;

        // ダイアログ
        public static bool CmdCheckMode = false;

        // スプラッシュ画面を表示しない
        public static bool CmdSplash = true;

        // ランチャーが管理者モードで再起動
        public static bool CmdAdminAlert = false;

        // ログモード
        public static bool CmdLog = false;

        // だめ3テスト
        public static bool CmdAfoTest = false;

        //ホットボタンを u  c  ボタンにするか
        public static int CmdBtnU = 0;
        /// <summary>
        /// CmdBtnC is an int with a default of 0, the same as CmdBtnU.
        /// </summary>
        public static int CmdBtnC = 0;
        public static bool CmdForce = false;
        public static bool CmdByupdater = false;
        public static bool CmdNoUpdate = false;
        public static bool CmdMsgLog = false;
    }


}
