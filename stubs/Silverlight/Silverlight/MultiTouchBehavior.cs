// Stand-in for MultiTouch.Behaviors.Silverlight4 (a multi-touch behaviour library for Silverlight): moves, turns and scales
// its element with WPF's manipulation events (touch, with inertia when enabled) and moves it with a mouse drag; Move places it.
// Scales are half the element's longer side, in pixels.
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;
using System.Windows.Media;

namespace MultiTouch.Behaviors.Silverlight4
{
    public class MultiTouchBehavior : Behavior
    {
        private readonly MatrixTransform transform = new MatrixTransform();
        private Point? dragFrom;
        private Action pendingMove;

        public bool IsRotateEnabled { get; set; }
        public bool IsScaleEnabled { get; set; }
        public bool IsTranslateXEnabled { get; set; }
        public bool IsTranslateYEnabled { get; set; }
        public bool IsInertiaEnabled { get; set; }

        /// <summary>Limits of the scale a gesture may reach.</summary>
        public double MinimumScale { get; set; }
        public double MaximumScale { get; set; }

        private FrameworkElement Element => (FrameworkElement)AssociatedObject;

        private IInputElement Container => Element.Parent as IInputElement;

        protected override void OnAttached()
        {
            Element.RenderTransform = transform;
            Element.IsManipulationEnabled = true;
            Element.ManipulationStarting += OnManipulationStarting;
            Element.ManipulationDelta += OnManipulationDelta;
            Element.ManipulationInertiaStarting += OnManipulationInertiaStarting;
            Element.MouseLeftButtonDown += OnMouseLeftButtonDown;
            Element.MouseMove += OnMouseMove;
            Element.MouseLeftButtonUp += OnMouseLeftButtonUp;
            Element.SizeChanged += (s, e) => pendingMove?.Invoke();
        }

        /// <summary>
        /// Puts the element's centre at center, turned by angle degrees, and scales it so that half its longer side is scale
        /// pixels. An element not yet laid out is placed as soon as it has a size.
        /// </summary>
        public void Move(Point center, double angle, double scale)
        {
            pendingMove = () =>
            {
                double width = Element.ActualWidth, height = Element.ActualHeight;
                if (width == 0 || height == 0) return;
                pendingMove = null;
                double factor = scale / (Math.Max(width, height) / 2);
                Matrix m = Matrix.Identity;
                m.Translate(-width / 2, -height / 2);
                m.Scale(factor, factor);
                m.Rotate(angle);
                m.Translate(center.X, center.Y);
                transform.Matrix = m;
            };
            pendingMove();
        }

        private void OnManipulationStarting(object sender, ManipulationStartingEventArgs e)
        {
            e.ManipulationContainer = Container;
            e.Mode = (IsTranslateXEnabled ? ManipulationModes.TranslateX : ManipulationModes.None)
                   | (IsTranslateYEnabled ? ManipulationModes.TranslateY : ManipulationModes.None)
                   | (IsRotateEnabled ? ManipulationModes.Rotate : ManipulationModes.None)
                   | (IsScaleEnabled ? ManipulationModes.Scale : ManipulationModes.None);
            e.Handled = true;
        }

        private void OnManipulationDelta(object sender, ManipulationDeltaEventArgs e)
        {
            Matrix m = transform.Matrix;
            ManipulationDelta delta = e.DeltaManipulation;
            Point origin = e.ManipulationOrigin;
            double factor = delta.Scale.X;
            double scale = Math.Sqrt(m.M11 * m.M11 + m.M12 * m.M12) * Math.Max(Element.ActualWidth, Element.ActualHeight) / 2 * factor;
            if (scale < MinimumScale || scale > MaximumScale) factor = 1;
            m.ScaleAt(factor, factor, origin.X, origin.Y);
            m.RotateAt(delta.Rotation, origin.X, origin.Y);
            m.Translate(delta.Translation.X, delta.Translation.Y);
            transform.Matrix = m;
            e.Handled = true;
        }

        private void OnManipulationInertiaStarting(object sender, ManipulationInertiaStartingEventArgs e)
        {
            if (!IsInertiaEnabled)
            {
                e.Cancel();
                return;
            }
            // Decelerations in device-independent pixels, degrees and pixels per square millisecond.
            e.TranslationBehavior.DesiredDeceleration = 10.0 * 96.0 / (1000.0 * 1000.0);
            e.RotationBehavior.DesiredDeceleration = 720.0 / (1000.0 * 1000.0);
            e.ExpansionBehavior.DesiredDeceleration = 0.1 * 96.0 / (1000.0 * 1000.0);
            e.Handled = true;
        }

        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            dragFrom = e.GetPosition(Container);
            Element.CaptureMouse();
        }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (dragFrom == null || !Element.IsMouseCaptured) return;
            Point point = e.GetPosition(Container);
            Matrix m = transform.Matrix;
            m.Translate(IsTranslateXEnabled ? point.X - dragFrom.Value.X : 0, IsTranslateYEnabled ? point.Y - dragFrom.Value.Y : 0);
            transform.Matrix = m;
            dragFrom = point;
        }

        private void OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            dragFrom = null;
            Element.ReleaseMouseCapture();
        }
    }
}
