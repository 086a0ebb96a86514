using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ValdeFen
{
    /// <summary>
    /// One palette of the two-person board: three pens, four colours, three thicknesses and two
    /// erasers as toggle buttons, one group checked at a time per kind.
    /// </summary>
    public class Panel2ManPalette : StackPanel
    {
        public readonly CheckBox chkPen1 = new CheckBox(), chkPen2 = new CheckBox(), chkPen3 = new CheckBox();
        public readonly CheckBox chkColor1 = new CheckBox(), chkColor2 = new CheckBox(), chkColor3 = new CheckBox(), chkColor4 = new CheckBox();
        public readonly CheckBox chkTh2 = new CheckBox(), chkTh3 = new CheckBox(), chkTh4 = new CheckBox();
        public readonly CheckBox chkEraser1 = new CheckBox(), chkEraser2 = new CheckBox();

        /// <summary>The colours of chkColor1..4 and the thickness indexes of chkTh2..4.</summary>
        public static readonly Color[] Colors = { System.Windows.Media.Colors.Black, System.Windows.Media.Colors.Red, System.Windows.Media.Colors.Blue, System.Windows.Media.Colors.Green };

        public Panel2ManPalette()
        {
            foreach (CheckBox box in new[] { chkPen1, chkPen2, chkPen3, chkColor1, chkColor2, chkColor3, chkColor4, chkTh2, chkTh3, chkTh4, chkEraser1, chkEraser2 })
                Children.Add(box);
        }
    }

    /// <summary>
    /// The two-person board: a palette at each side of the board, each showing the pen state of
    /// the canvas it writes on. The settings clear its pen buttons when the canvas starts erasing
    /// and re-sync them (doPaletteButtonSetting) when it inks again.
    /// </summary>
    public class Panel2ManBoard : UserControl
    {
        public readonly Panel2ManPalette LeftPalette = new Panel2ManPalette { HorizontalAlignment = HorizontalAlignment.Left };
        public readonly Panel2ManPalette RightPalette = new Panel2ManPalette { HorizontalAlignment = HorizontalAlignment.Right };

        public Panel2ManBoard()
        {
            Grid grid = new Grid();
            grid.Children.Add(LeftPalette);
            grid.Children.Add(RightPalette);
            Content = grid;
        }

        /// <summary>Checks, on both palettes, the colour and thickness buttons that match the board's pen.</summary>
        public void doPaletteButtonSetting()
        {
            PowerInkCanvas canvas = PowerInkWindow.Instance.canvas;
            Color color = canvas.DefaultDrawingAttributes.Color;
            int thickness = PowerInkWindow.Instance.getPenthicknessIndex();
            foreach (Panel2ManPalette palette in new[] { LeftPalette, RightPalette })
            {
                CheckBox[] colors = { palette.chkColor1, palette.chkColor2, palette.chkColor3, palette.chkColor4 };
                for (int i = 0; i < colors.Length; i++)
                    colors[i].IsChecked = Panel2ManPalette.Colors[i] == color;
                palette.chkTh2.IsChecked = thickness == 2;
                palette.chkTh3.IsChecked = thickness == 3;
                palette.chkTh4.IsChecked = thickness == 4;
                palette.chkEraser1.IsChecked = false;
                palette.chkEraser2.IsChecked = false;
            }
        }
    }
}
