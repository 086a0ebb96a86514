using System.Windows.Input;
using System.Windows.Xps.Packaging;
using System.Printing;

// ReSharper disable once CheckNamespace
namespace MyCtrlLib
{
    // ReSharper disable once InconsistentNaming
    internal class MyCtrlCommands
    {

        #region"ルーティング コマンド"

        #region"XPS表示コントロールのページを切り替える"

        /// <summary>
        /// XpsDocument出力先ページを1ページ分送る(進める)
        /// </summary>
        public static readonly RoutedUICommand XpsNextPageCmd = new RoutedUICommand();

        /// <summary>
        /// XpsDocument出力先ページを1ページ分戻す(戻る)
        /// </summary>
        public static readonly RoutedUICommand XpsPrevPageCmd = new RoutedUICommand();
        #endregion

        #endregion
    }
}
