using System;
using System.Windows;

namespace PenTouchCommon
{
    /// <summary>
    /// Carries the uClass message numbers between the main program and the edition menus. The
    /// number travels as the sender of the event.
    /// </summary>
    public class EventCommon
    {
        public static EventCommon Instance { get; } = new EventCommon();

        /// <summary>A message from the main program to the menus (the first-commit menus subscribe; nothing in this build raises it: the uClass agent side is not here).</summary>
        public event EventHandler<RoutedEventArgs> Main_to_A01;

        /// <summary>A message from a menu to the main program.</summary>
        public event EventHandler<RoutedEventArgs> A01_to_Main;

        public void toMain(int msg)
        {
            EventHandler<RoutedEventArgs> handler = A01_to_Main;
            if (handler != null)
                handler(msg, new RoutedEventArgs());
        }
    }
}
