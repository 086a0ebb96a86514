using System.Windows;
using System.Windows.Controls;

namespace ValdeFen.Adorners
{
    /// <summary>
    /// Has no code of its own; its whole visual tree comes from the default Style keyed to this
    /// type in generic.xaml.
    /// </summary>
    internal class ResizeRotateChrome : Control
    {
        static ResizeRotateChrome()
        {
            // The default Style (look and feel) for this type of Control is looked up in generic.xaml.
            // When a Control does not have its Style set, value of the DefaultStyleKey property of the 
            // Control determines the default Style that is applied to the control.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ResizeRotateChrome),
                new FrameworkPropertyMetadata(typeof(ResizeRotateChrome)));
        }

        public ResizeRotateChrome()
        {
        }
    }
}
