// Stand-in for the Extended WPF Toolkit's ButtonSpinner (namespace Microsoft.Windows.Controls):
// a content control with an up and a down button that raises Spin with the direction clicked.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;

namespace Microsoft.Windows.Controls
{
    public enum SpinDirection
    {
        Increase,
        Decrease
    }

    public class SpinEventArgs : RoutedEventArgs
    {
        public SpinDirection Direction { get; private set; }

        public SpinEventArgs(SpinDirection direction)
        {
            Direction = direction;
        }
    }

    public class ButtonSpinner : ContentControl
    {
        private const string TemplateXaml =
            "<ControlTemplate TargetType='ContentControl' xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'" +
            " xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml'>" +
            "<Border Background='{TemplateBinding Background}' BorderBrush='Gray' BorderThickness='1'>" +
            "<DockPanel>" +
            "<UniformGrid DockPanel.Dock='Right' Rows='2' Width='16'>" +
            "<RepeatButton x:Name='PART_IncreaseButton' Content='+' FontSize='8' Padding='0'/>" +
            "<RepeatButton x:Name='PART_DecreaseButton' Content='-' FontSize='8' Padding='0'/>" +
            "</UniformGrid>" +
            "<ContentPresenter VerticalAlignment='Center' Margin='4,0'/>" +
            "</DockPanel></Border></ControlTemplate>";

        private static readonly ControlTemplate DefaultTemplate = (ControlTemplate)XamlReader.Parse(TemplateXaml);

        public event EventHandler<SpinEventArgs> Spin;

        public ButtonSpinner()
        {
            Template = DefaultTemplate;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            ButtonBase up = GetTemplateChild("PART_IncreaseButton") as ButtonBase;
            ButtonBase down = GetTemplateChild("PART_DecreaseButton") as ButtonBase;
            if (up != null)
                up.Click += (s, e) => OnSpin(new SpinEventArgs(SpinDirection.Increase));
            if (down != null)
                down.Click += (s, e) => OnSpin(new SpinEventArgs(SpinDirection.Decrease));
        }

        protected virtual void OnSpin(SpinEventArgs e)
        {
            EventHandler<SpinEventArgs> handler = Spin;
            if (handler != null)
                handler(this, e);
        }
    }
}
