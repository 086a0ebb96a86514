using System;
using System.IO;
using System.Text;

namespace PenTouchCommon
{
    public partial class Utils
    {
        /// <summary>The file name of a path, after its last separator ("\\" or "/"); the path itself when it has none.</summary>
        public static string getFileName(string path)
        {
            if (path == null)
                return "";
            int pos = path.LastIndexOfAny(new[] { '\\', '/' });
            return pos < 0 ? path : path.Substring(pos + 1);
        }

        /// <summary>
        /// The sort order PenStation.exe keeps for the pen user tid, read from its settings file
        /// (%AppData%\PenStation\PenStation.ini, UTF-8): one "[pen id]" section per pen with "RowID=" and
        /// "SortOrder=", the user's tid being RowID + 1. Returns -1 when the file or the user is not there.
        /// </summary>
        public static int ReadPenStation_sort_order(int tid)
        {
            string ini = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)
                + Path.DirectorySeparatorChar + "PenStation" + Path.DirectorySeparatorChar + "PenStation.ini";
            if (!File.Exists(ini))
                return -1;

            string rowId = null, sortOrder = null;
            foreach (string raw in File.ReadAllLines(ini, Encoding.UTF8))
            {
                string line = raw.Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    int found = SortOrderOf(rowId, sortOrder, tid);
                    if (found != int.MinValue)
                        return found;
                    rowId = sortOrder = null;
                    continue;
                }
                int eq = line.IndexOf('=');
                if (eq < 0)
                    continue;
                string key = line.Substring(0, eq).Trim();
                if (key == "RowID")
                    rowId = line.Substring(eq + 1).Trim();
                else if (key == "SortOrder")
                    sortOrder = line.Substring(eq + 1).Trim();
            }
            int last = SortOrderOf(rowId, sortOrder, tid);
            return last == int.MinValue ? -1 : last;
        }

        /// <summary>The section's sort order when its RowID belongs to tid, -1 when it has none, int.MinValue for another pen.</summary>
        private static int SortOrderOf(string rowId, string sortOrder, int tid)
        {
            int row, order;
            if (rowId == null || !int.TryParse(rowId, out row) || row + 1 != tid)
                return int.MinValue;
            return int.TryParse(sortOrder, out order) ? order : -1;
        }
    }
}
