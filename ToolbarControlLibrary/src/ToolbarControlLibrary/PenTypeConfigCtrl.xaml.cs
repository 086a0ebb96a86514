/*
 * Edits the stroke of a target Path through a preview path. TargetPath copies the target's brush,
 * thickness, dash pattern and caps into the preview and the color selector. Each button click or
 * color change then writes the chosen setting to the preview and, when one is set, to the target.
 * With no target, only the preview changes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using WpfPropertyGrid;

namespace ToolbarControlLibrary
{
    /// <summary>
    /// Interaction logic for PenTypeConfigCtrl.xaml
    /// </summary>
    public partial class PenTypeConfigCtrl : UserControl
    {

        Path targetPath = null;
        public Path TargetPath {
            get { return targetPath; }
            set {
                targetPath = value;
                if (value != null) {
                    pathSample.Stroke = value.Stroke;
                    pathSample.StrokeThickness = value.StrokeThickness;
                    pathSample.StrokeDashArray = value.StrokeDashArray;
                    pathSample.StrokeStartLineCap = value.StrokeStartLineCap;
                    pathSample.StrokeEndLineCap = value.StrokeEndLineCap;
                    // The stroke must be a SolidColorBrush, or the cast throws. Alpha scales the
                    // byte channel to the range 0..1, so A = 128 gives about 0.502.
                    colorSel.Color = ((SolidColorBrush)value.Stroke).Color;
                    colorSel.Alpha = ((SolidColorBrush)value.Stroke).Color.A / 255.0;
                }
                else {
                    pathSample.Stroke = Brushes.Black;
                    colorSel.Color = Colors.Black; 
                }
            }
        }

        public PenTypeConfigCtrl()
        {
            InitializeComponent();
        }

        public UIElement TargetButton { get; set; }

       

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Each thickness button holds a Line as its content, and that line's StrokeThickness
            // is the value applied.
            Line line = (sender as Button).Content as Line;
            pathSample.StrokeThickness = line.StrokeThickness;
            if (targetPath != null) {
                targetPath.StrokeThickness = line.StrokeThickness;
            }
        }


        /// <summary>
        /// Dash patterns are read the same way, from the Line inside the clicked button, and so are
        /// the line caps below.
        /// </summary>
        private void btnLineType_Click(object sender, RoutedEventArgs e)
        {
            Line line = (sender as Button).Content as Line;
            pathSample.StrokeDashArray = line.StrokeDashArray;
            if (targetPath != null) {
                targetPath.StrokeDashArray = line.StrokeDashArray;
            }
        }


        private void btnLineEndType_Click(object sender, RoutedEventArgs e)
        {
            Line line = (sender as Button).Content as Line;
            pathSample.StrokeStartLineCap = line.StrokeStartLineCap;
            pathSample.StrokeEndLineCap = line.StrokeEndLineCap;
            if (targetPath != null) {
                targetPath.StrokeStartLineCap = line.StrokeStartLineCap;
                targetPath.StrokeEndLineCap = line.StrokeEndLineCap;
            }
        }

        private void colorSel_ColorChanged(object sender, ColorChangedEventArgs e)
        {
            // The preview and the target each get their own brush instance.
            pathSample.Stroke = new SolidColorBrush(e.Color);

            if (targetPath != null) {
                targetPath.Stroke = new SolidColorBrush(e.Color);
            }
        }

    
    }
}
