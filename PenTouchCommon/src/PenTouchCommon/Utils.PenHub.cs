using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;

namespace PenTouchCommon
{
    public partial class Utils
    {
        private static readonly Random random = new Random();
        /// <summary>The pen hub's strokes per page; in a class of its own so that Utils loads without WPF (tests under Mono).</summary>
        private static class PipeMem
        {
            public static readonly Dictionary<object, List<Stroke>> strokes = new Dictionary<object, List<Stroke>>();
        }

        public static void MessageBoxShow(string msg)
        {
            MessageBox.Show(msg, System.Diagnostics.Process.GetCurrentProcess().ProcessName, MessageBoxButton.OK, MessageBoxImage.Information);
        }

        public static void MessageBoxShowError(Exception e)
        {
            MessageBox.Show(e.Message + "\n" + e.StackTrace, System.Diagnostics.Process.GetCurrentProcess().ProcessName, MessageBoxButton.OK, MessageBoxImage.Error);
        }

        public static MessageBoxResult MessageBoxShowYN(string msg)
        {
            return MessageBox.Show(msg, System.Diagnostics.Process.GetCurrentProcess().ProcessName, MessageBoxButton.YesNo, MessageBoxImage.Question);
        }

        /// <summary>True when the text has a Hangul syllable or jamo.</summary>
        public static bool IsContainHangul(string s)
        {
            foreach (char c in s ?? "")
            {
                if ((c >= '\uAC00' && c <= '\uD7A3') || (c >= '\u1100' && c <= '\u11FF') || (c >= '\u3130' && c <= '\u318F'))
                    return true;
            }
            return false;
        }

        /// <summary>A random number from min up to, not including, max.</summary>
        public static int randomInt(int min, int max)
        {
            lock (random)
                return random.Next(min, max);
        }

        /// <summary>Keeps a stroke that came over the pen-hub pipe for the page page until PipeMemStrokeFlush puts it on the page's canvas.</summary>
        public static void PipeMemStrokeAdd(object page, Stroke stroke)
        {
            lock (PipeMem.strokes)
            {
                List<Stroke> list;
                if (!PipeMem.strokes.TryGetValue(page, out list))
                    PipeMem.strokes[page] = list = new List<Stroke>();
                list.Add(stroke);
            }
        }

        /// <summary>Adds the strokes kept for page to its canvas and forgets them.</summary>
        public static void PipeMemStrokeFlush(InkCanvas canvas, object page)
        {
            if (canvas == null || page == null)
                return;
            List<Stroke> list;
            lock (PipeMem.strokes)
            {
                if (!PipeMem.strokes.TryGetValue(page, out list))
                    return;
                PipeMem.strokes.Remove(page);
            }
            foreach (Stroke s in list)
                canvas.Strokes.Add(s);
        }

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
