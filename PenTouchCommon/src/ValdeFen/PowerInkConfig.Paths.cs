using System;
using System.IO;

namespace ValdeFen
{
    public static partial class PowerInkConfig
    {
        /// <summary>Folder of the program's executable (with no trailing separator).</summary>
        public static string AppRootPath
        {
            get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar); }
        }

        /// <summary>
        /// Folder of the program's working data (pages, tmp): the registry value DataRootPath, by
        /// default the program's folder under the user's application data, created when missing.
        /// </summary>
        public static string DataRootPath
        {
            get
            {
                string def = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ValdeFen");
                string path = Convert.ToString(ReadOrInit("DataRootPath", def));
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);
                return path;
            }
            set { Write("DataRootPath", value); }
        }

        /// <summary>Index of the chosen language in the supported cultures; -1 = the system's.</summary>
        public static int LanguageIndex
        {
            get { return Convert.ToInt32(ReadOrInit("LanguageIndex", -1)); }
            set { Write("LanguageIndex", value); }
        }

        /// <summary>Length in pixels of the underline shape pen's line (100 by default).</summary>
        public static int PointLineSize
        {
            get { return Convert.ToInt32(ReadOrInit("PointLineSize", 100)); }
            set { Write("PointLineSize", value); }
        }
    }
}
