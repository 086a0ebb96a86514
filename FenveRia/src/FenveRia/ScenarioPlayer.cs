using System;
using System.IO;
using System.Threading;

namespace FenveRia
{
    /// <summary>
    /// Reads a scenario recorded by BTClientAPController (lines "D,serial,time",
    /// "M,serial,time,page,x,y" and "U,serial,time") and plays it into pen-down, move and pen-up
    /// handlers, keeping the time between events (EventTime in milliseconds).
    /// </summary>
    public class ScenarioPlayer
    {
        public delegate void PenHandler(string PenSerial, long EventTime);
        public delegate void MoveHandler(string PenSerial, long EventTime, string Page, long AppX, long AppY);

        /// <summary>
        /// Splits one scenario line; false for an empty line or one of another form.
        /// </summary>
        public static bool TryParse(string line, out char kind, out string serial, out long time, out string page, out long x, out long y)
        {
            kind = ' ';
            serial = null;
            time = 0;
            page = null;
            x = 0;
            y = 0;
            if (line == null)
            {
                return false;
            }
            string[] f = line.Trim().Split(',');
            if (f.Length < 3 || f[0].Length != 1 || f[1].Length == 0 || !long.TryParse(f[2], out time))
            {
                return false;
            }
            kind = f[0][0];
            serial = f[1];
            switch (kind)
            {
                case 'D':
                case 'U':
                    return f.Length == 3;
                case 'M':
                    page = f.Length == 6 ? f[3] : null;
                    return f.Length == 6 && long.TryParse(f[4], out x) && long.TryParse(f[5], out y);
                default:
                    return false;
            }
        }

        /// <summary>
        /// Plays every well-formed line in order; returns the number of events played. Playing stops
        /// early when stop returns true. sleep receives the pause before each event.
        /// </summary>
        public static int Play(TextReader reader, PenHandler down, MoveHandler move, PenHandler up, Func<bool> stop, Action<int> sleep)
        {
            int played = 0;
            long lastTime = -1;
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                char kind;
                string serial, page;
                long time, x, y;
                if (!TryParse(line, out kind, out serial, out time, out page, out x, out y))
                {
                    continue;
                }
                if (stop != null && stop())
                {
                    break;
                }
                if (0 <= lastTime && lastTime < time)
                {
                    sleep((int)Math.Min(time - lastTime, int.MaxValue));
                }
                lastTime = time;
                switch (kind)
                {
                    case 'D':
                        down(serial, time);
                        break;
                    case 'M':
                        move(serial, time, page, x, y);
                        break;
                    default:
                        up(serial, time);
                        break;
                }
                played++;
            }
            return played;
        }

        /// <summary>
        /// Plays a scenario file on a background thread, in real time.
        /// </summary>
        public static Thread PlayFile(string path, PenHandler down, MoveHandler move, PenHandler up, Func<bool> stop)
        {
            Thread t = new Thread(() =>
            {
                using (StreamReader reader = new StreamReader(path))
                {
                    Play(reader, down, move, up, stop, Thread.Sleep);
                }
            });
            t.IsBackground = true;
            t.Start();
            return t;
        }
    }
}
