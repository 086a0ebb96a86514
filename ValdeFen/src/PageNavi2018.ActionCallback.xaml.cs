/*
 * Part of the nested ActionCallback class inside PageNavi2018, giving it a public parameterless
 * Invoke method that passes each call straight on to its action member.
 */
using System.Printing;
using System.ComponentModel;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Interop.PowerPoint;
using PenTouchA01;
using PenTouchA03;
using PenTouchCommon;
using PenTouchPenLite;
using ppt = Microsoft.Office.Interop.PowerPoint;
using WinForms = System.Windows.Forms;
using System.Windows.Media.Animation;
using System.IO.Compression;
using System.Data.Odbc;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Windows.Interop;
using System.Windows.Xps.Packaging;
using System.Windows.Documents.Serialization;
using System.Windows.Xps;
using System.Windows.Xps.Serialization;
using Interop = System.Windows.Forms.Integration;

namespace ValdeFen
{
    public partial class PageNavi2018 : System.Windows.Controls.UserControl, INotifyPropertyChanged, IPageNaviPopup, IContentsLibControl
    {
        private sealed partial class ActionCallback
        {
            /// <summary>
            /// Takes no arguments and returns nothing, so callers can run the stored action through
            /// this object without knowing what it does.
            /// </summary>
            public void Invoke()
            {
                // Nothing is checked or caught here, so any failure comes from action itself and
                // reaches the caller unchanged.
                action.Invoke();
            }
        }
    }
}
