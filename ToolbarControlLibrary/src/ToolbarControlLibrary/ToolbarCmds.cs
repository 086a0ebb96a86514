/*
 * Defines the routed commands used by the toolbar, each with a keyboard gesture, so any element
 * with a matching CommandBinding handles them whether a button or a key triggers them. The
 * gestures are F10, F1 and F2 for the first three commands and Alt plus 1, 2 or 3 for the pens.
 * The third KeyGesture argument is only display text.
 */
using System.Windows.Input;
using System.Windows.Media;

namespace ToolbarControlLibrary
{
    public static class ToolbarCmds
    {
        /// <summary>
        /// Text and name are both the member name, and typeof(ToolbarCmds) is given as the owner
        /// type.
        /// </summary>
        public static RoutedUICommand EditingMode = new RoutedUICommand("EditingMode", "EditingMode", typeof(ToolbarCmds),
                                                    new InputGestureCollection(new[] { new KeyGesture(Key.F10, ModifierKeys.None, "Editing Mode") }));

        public static RoutedUICommand CaptureDesktop = new RoutedUICommand("CaptureDesktop", "CaptureDesktop", typeof(ToolbarCmds),
                                                    new InputGestureCollection(new[] { new KeyGesture(Key.F1, ModifierKeys.None, "Capture Desktop") }));

        public static RoutedUICommand NewBoardLayer = new RoutedUICommand("NewBoardLayer", "NewBoardLayer", typeof(ToolbarCmds),
                                                    new InputGestureCollection(new[] { new KeyGesture(Key.F2, ModifierKeys.None, "New Board") }));

        public static RoutedUICommand SelectPen1 = new RoutedUICommand("SelectPen1", "SelectPen1", typeof(ToolbarCmds),
                                     new InputGestureCollection(new[] { new KeyGesture(Key.D1, ModifierKeys.Alt, "Pen 1") }));

        public static RoutedUICommand SelectPen2 = new RoutedUICommand("SelectPen2", "SelectPen2", typeof(ToolbarCmds),
                                             new InputGestureCollection(new[] { new KeyGesture(Key.D2, ModifierKeys.Alt, "Pen 2") }));

        public static RoutedUICommand SelectPen3 = new RoutedUICommand("SelectPen3", "SelectPen3", typeof(ToolbarCmds),
                                             new InputGestureCollection(new[] { new KeyGesture(Key.D3, ModifierKeys.Alt, "Pen 3") }));

        /// <summary>
        /// These are mutable static fields, so the whole process reads and writes one shared pair
        /// of default colors.
        /// </summary>
        public static Color BackgroundColor = Colors.White;
        public static Color ForgroundColor = Colors.Black;

        public static RoutedUICommand NewRect;
    }
}
