/*
 * Code-behind for the toolbar. Each button click opens the popup that holds the matching chooser:
 * foreground color, background color, shapes, line style, line thickness or objects. The handlers
 * only set IsOpen to true, and each popup closes by its own settings.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WpfPropertyGrid ;

namespace ToolbarControlLibrary
{
    /// <summary>
    /// Interaction logic for ToolbarControl.xaml
    /// </summary>
    public partial class ToolbarControl : UserControl
    {
        public ToolbarControl()
        {
            InitializeComponent();
        }

        private void WrapPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            
        }

        private void tbFgColor_Click(object sender, RoutedEventArgs e)
        {
            fgColorPopup.IsOpen = true;
        }

        private void tbBgColor_Click(object sender, RoutedEventArgs e)
        {
            bgColorPopup.IsOpen = true;
        }

        private void btnShapes_Click(object sender, RoutedEventArgs e)
        {
            shapesPopup.IsOpen = true;
        }

        private void btnLineStyles_Click(object sender, RoutedEventArgs e)
        {
            lineStylesPopup.IsOpen = true;
        }

        private void btnLineThickness_Click(object sender, RoutedEventArgs e)
        {
            lineThicknessPopup.IsOpen = true;
        }

        private void btnObjects_Click(object sender, RoutedEventArgs e)
        {
            objectsPopup.IsOpen = true;
        }

        
       

        
    }
}
