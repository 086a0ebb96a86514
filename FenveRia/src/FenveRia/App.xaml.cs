using System.Windows;

namespace FenveRia
{
    /// <summary>
    /// PenStation.exe: opens MainWindow, the pen-hub station.
    /// </summary>
    public partial class App : Application
    {
    }
}
