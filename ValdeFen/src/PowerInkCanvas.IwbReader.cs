using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace ValdeFen
{
    /// <summary>What the older page explorer's IWB reader calls on a page canvas while it reads a page.</summary>
    public partial class PowerInkCanvas
    {
        /// <summary>The page this canvas is the board of.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PageHolder PageHolder { get; set; }

        /// <summary>Lets the window draw what is pending before the caller goes on.</summary>
        public static void Await_Render()
        {
            Dispatcher.CurrentDispatcher.Invoke(DispatcherPriority.Render, new Action(() => { }));
        }

        /// <summary>The drawing defaults of a new page: ink, smooth strokes, a white board.</summary>
        public void defaultIni2(PowerInkCanvas pc)
        {
            pc.EditingMode = InkCanvasEditingMode.Ink;
            pc.DefaultDrawingAttributes.FitToCurve = true;
            if (pc.Background == null)
                pc.Background = Brushes.White;
        }
    }
}
