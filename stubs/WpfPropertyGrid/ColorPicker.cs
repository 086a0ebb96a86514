// Stand-in for the ColorPicker of the WpfPropertyGrid library (not served on NuGet). Own code written
// from its callers (ToolbarControl, PenTypeConfigCtrl): four sliders (R, G, B, alpha) that edit Color
// and Alpha and raise ColorChanged.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace WpfPropertyGrid
{
    /// <summary>Carries the colour a ColorPicker changed to.</summary>
    public class ColorChangedEventArgs : EventArgs
    {
        public ColorChangedEventArgs(Color color) { Color = color; }
        public Color Color { get; private set; }
    }
}

namespace WpfPropertyGrid.Controls
{
    public class ColorPicker : StackPanel
    {
        public static readonly DependencyProperty ColorProperty = DependencyProperty.Register(
            "Color", typeof(Color), typeof(ColorPicker),
            new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnColorChanged));

        public static readonly DependencyProperty AlphaProperty = DependencyProperty.Register(
            "Alpha", typeof(double), typeof(ColorPicker),
            new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnAlphaChanged));

        readonly Slider r = NewSlider(), g = NewSlider(), b = NewSlider(), a = NewSlider();
        bool updating;

        public ColorPicker()
        {
            foreach (Slider s in new[] { r, g, b, a })
            {
                s.ValueChanged += (o, e) => FromSliders();
                Children.Add(s);
            }
            ToSliders();
        }

        /// <summary>The picked colour, alpha included.</summary>
        public Color Color
        {
            get { return (Color)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }

        /// <summary>Opacity of the colour from 0 to 1 (Color.A / 255).</summary>
        public double Alpha
        {
            get { return (double)GetValue(AlphaProperty); }
            set { SetValue(AlphaProperty, value); }
        }

        public event EventHandler<ColorChangedEventArgs> ColorChanged;

        static Slider NewSlider()
        {
            return new Slider { Minimum = 0, Maximum = 255, Width = 120, IsSnapToTickEnabled = true, TickFrequency = 1 };
        }

        static void OnColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var p = (ColorPicker)d;
            Color c = (Color)e.NewValue;
            p.Alpha = c.A / 255.0;
            p.ToSliders();
            if (p.ColorChanged != null) p.ColorChanged(p, new ColorChangedEventArgs(c));
        }

        static void OnAlphaChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var p = (ColorPicker)d;
            Color c = p.Color;
            byte alpha = (byte)Math.Round(Math.Max(0, Math.Min(1, (double)e.NewValue)) * 255);
            if (c.A != alpha) p.Color = Color.FromArgb(alpha, c.R, c.G, c.B);
        }

        void ToSliders()
        {
            updating = true;
            Color c = Color;
            r.Value = c.R; g.Value = c.G; b.Value = c.B; a.Value = c.A;
            updating = false;
        }

        void FromSliders()
        {
            if (updating) return;
            Color = Color.FromArgb((byte)a.Value, (byte)r.Value, (byte)g.Value, (byte)b.Value);
        }
    }
}
