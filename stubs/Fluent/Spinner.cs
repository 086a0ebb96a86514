// Stand-in for the Spinner of the Fluent.Ribbon library (not served on NuGet). Own code written from
// its caller (ValdeFen's pptNaviAniControl): a number box with up/down buttons holding Value between
// Minimum and Maximum; the caller reaches the inner text box through the non-public field "textBox".
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace Fluent
{
    /// <summary>A text box for a number with buttons that step it by Increment.</summary>
    public class Spinner : Control
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(double), typeof(Spinner),
            new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged, CoerceValue));

        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(
            "Minimum", typeof(double), typeof(Spinner), new PropertyMetadata(0d, OnRangeChanged));

        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register(
            "Maximum", typeof(double), typeof(Spinner), new PropertyMetadata(double.MaxValue, OnRangeChanged));

        public static readonly DependencyProperty IncrementProperty = DependencyProperty.Register(
            "Increment", typeof(double), typeof(Spinner), new PropertyMetadata(1d));

        /// <summary>Raised when Value changes.</summary>
        public event RoutedPropertyChangedEventHandler<double> ValueChanged;

        private readonly TextBox textBox;
        private readonly Grid root;

        public Spinner()
        {
            // The inner text box is built in this constructor, so the field is set as soon as the
            // control exists; in Fluent.Ribbon the Spinner takes its text box from its control
            // template only when that template is applied.
            textBox = new TextBox();
            textBox.Text = Value.ToString(CultureInfo.CurrentCulture);
            textBox.LostKeyboardFocus += (s, e) => ValueFromText();
            textBox.KeyDown += (s, e) =>
            {
                if (e.Key == Key.Enter)
                    ValueFromText();
            };

            RepeatButton up = new RepeatButton { Content = "+" };
            up.Click += (s, e) => Value += Increment;
            RepeatButton down = new RepeatButton { Content = "-" };
            down.Click += (s, e) => Value -= Increment;

            root = new Grid();
            root.ColumnDefinitions.Add(new ColumnDefinition());
            root.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            root.RowDefinitions.Add(new RowDefinition());
            root.RowDefinitions.Add(new RowDefinition());
            Grid.SetRowSpan(textBox, 2);
            Grid.SetColumn(up, 1);
            Grid.SetColumn(down, 1);
            Grid.SetRow(down, 1);
            root.Children.Add(textBox);
            root.Children.Add(up);
            root.Children.Add(down);
            // The look is this fixed grid, the control's only visual child, so a Template or Style
            // set on the stub does not change what is drawn, unlike Fluent.Ribbon, whose Spinner
            // is drawn by its control template.
            AddVisualChild(root);
        }

        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public double Minimum
        {
            get { return (double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public double Maximum
        {
            get { return (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        public double Increment
        {
            get { return (double)GetValue(IncrementProperty); }
            set { SetValue(IncrementProperty, value); }
        }

        /// <summary>Takes the typed number as the value; text that is no number restores the value.</summary>
        private void ValueFromText()
        {
            double typed;
            if (double.TryParse(textBox.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out typed))
                Value = typed;
            textBox.Text = Value.ToString(CultureInfo.CurrentCulture);
        }

        private static object CoerceValue(DependencyObject d, object value)
        {
            Spinner spinner = (Spinner)d;
            double v = (double)value;
            if (v > spinner.Maximum) v = spinner.Maximum;
            if (v < spinner.Minimum) v = spinner.Minimum;
            return v;
        }

        private static void OnRangeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            d.CoerceValue(ValueProperty);
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Spinner spinner = (Spinner)d;
            spinner.textBox.Text = ((double)e.NewValue).ToString(CultureInfo.CurrentCulture);
            if (spinner.ValueChanged != null)
                spinner.ValueChanged(spinner, new RoutedPropertyChangedEventArgs<double>((double)e.OldValue, (double)e.NewValue));
        }

        protected override int VisualChildrenCount
        {
            get { return 1; }
        }

        protected override Visual GetVisualChild(int index)
        {
            if (index != 0)
                throw new ArgumentOutOfRangeException("index");
            return root;
        }

        protected override Size MeasureOverride(Size constraint)
        {
            root.Measure(constraint);
            return root.DesiredSize;
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            root.Arrange(new Rect(arrangeBounds));
            return arrangeBounds;
        }
    }
}
