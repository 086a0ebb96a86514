using System.Windows;

namespace ValdeFen
{
    /// <summary>The start-up splash window App keeps a reference to while the program loads.</summary>
    public class SplashScreenWindow : Window
    {
    }
}
