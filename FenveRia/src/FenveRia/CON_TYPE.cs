/*
 * Lists content kinds and drawing or navigation actions as int codes, numbered from zero upward in
 * declaration order.
 */
using System.Windows.Threading;
using System.Windows;
using FenveRia;

namespace FenveRia
{
    public enum CON_TYPE : int
    {
        VIDEO = 0,
        AUDIO,
        URL,
        URL2,
        IMAGE,
        SWF,
        FILE,
        AudioNImage,
        /// <summary>
        /// Action codes follow the content kinds, so ActionPause is 8 and ActionClearAll is 20.
        /// </summary>
        ActionPause,
        ActionResume,
        ActionPenThickNess,
        ActionPenColor,
        ActionUndo,
        ActionRedo,
        ActionZoomIn,
        ActionZoom1,
        ActionScrollUP,
        ActionScrollDown,
        ActionPrevPage,
        ActionNextPage,
        ActionClearAll
    };
}
