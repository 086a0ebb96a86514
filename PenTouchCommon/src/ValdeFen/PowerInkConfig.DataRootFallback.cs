using System;
using System.IO;

namespace ValdeFen
{
    public static partial class PowerInkConfig
    {
        /// <summary>
        /// The data folder to fall back on when the chosen one cannot be created: the program's
        /// folder under the user's application data (the default of DataRootPath).
        /// </summary>
        public static string mDataRootPath_safe
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ValdeFen"); }
        }
    }
}
