using System;
using System.IO;
using System.Windows;

namespace ContentsLibrary
{
    /// <summary>
    /// The application's start: it shows MainPage as the root visual. The library reads its settings from
    /// Documents\ContentsLibrary\config.txt (width, height, library URL); the shipped one is put there when none is.
    /// </summary>
    public class App : Application
    {
        [STAThread]
        public static void Main()
        {
            new App().Run();
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "ContentsLibrary");
            Directory.CreateDirectory(folder);
            if (!File.Exists(Path.Combine(folder, "config.txt")))
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config.txt"), Path.Combine(folder, "config.txt"));
            this.RootVisual = new MainPage();
        }
    }
}
