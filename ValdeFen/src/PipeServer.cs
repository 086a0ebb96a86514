using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Text;
using System.Threading;

namespace ValdeFen
{
    /// <summary>
    /// ValdeFen's end of the pipe PenStation.exe writes to ("PenStationPipe"). Every frame is a
    /// PipeStreamString byte frame holding a UTF-16 line, answered with the one-byte frame 1:
    /// "USERS,count", "USER,tid,order,write,manager,raise,connected,colour,tip width,tip height,highlighter,nickname",
    /// and the strokes of the pens allowed to write, "D,tid,time", "M,tid,time,page,x,y", "U,tid,time".
    /// The pen users' nicknames are kept by tid (arr_user_name), the pages the pens write on are numbered
    /// in the order they first appear (getPageNo), and each finished stroke is handed on through StrokeReceived.
    /// </summary>
    public class PipeServer
    {
        public const string PipeName = "PenStationPipe";

        /// <summary>The nickname of each pen user, indexed by tid; grows as users arrive.</summary>
        public static string[] arr_user_name = new string[0];

        private static readonly Dictionary<ulong, int> pageNumbers = new Dictionary<ulong, int>();

        /// <summary>One pen user as the last USER line described it.</summary>
        public class PenUser
        {
            public int Tid;
            public string Color;
            public double TipWidth;
            public double TipHeight;
            public bool IsHighlighter;
            public string NickName;
        }

        /// <summary>A finished stroke of one pen on one page: the points as PenStation sent them.</summary>
        public class PenStroke
        {
            public int Tid;
            public string Page;
            public List<(double X, double Y)> Points = new List<(double X, double Y)>();
        }

        public static PipeServer Instance;

        public event Action<PenStroke> StrokeReceived;

        private readonly Dictionary<int, PenUser> users = new Dictionary<int, PenUser>();
        private readonly Dictionary<int, PenStroke> openStrokes = new Dictionary<int, PenStroke>();
        private Thread listenThread;
        private volatile bool stopping;
        private NamedPipeServerStream currentPipe;

        /// <summary>
        /// The number of the pen page pgsq: pages are numbered 1, 2, ... in the order they are first asked
        /// for or written on.
        /// </summary>
        public static int getPageNo(ulong pgsq)
        {
            lock (pageNumbers)
            {
                int no;
                if (!pageNumbers.TryGetValue(pgsq, out no))
                {
                    no = pageNumbers.Count + 1;
                    pageNumbers[pgsq] = no;
                }
                return no;
            }
        }

        /// <summary>
        /// The page sequence (pgsq) of a pen page address as PenStation sends it: the number itself when it is
        /// one, else a stable 64-bit hash of the address (never 0, which means "no pen page").
        /// </summary>
        public static ulong PageSequenceOf(string page)
        {
            ulong n;
            if (ulong.TryParse(page, out n) && n != 0)
                return n;
            ulong hash = 14695981039346656037UL;
            foreach (char c in page ?? "")
            {
                hash ^= c;
                hash *= 1099511628211UL;
            }
            return hash == 0 ? 1 : hash;
        }

        public PenUser GetUser(int tid)
        {
            lock (users)
            {
                PenUser u;
                return users.TryGetValue(tid, out u) ? u : null;
            }
        }

        /// <summary>Listens on the named pipe in the background, one PenStation at a time, until Stop.</summary>
        public void Start()
        {
            if (listenThread != null)
                return;
            stopping = false;
            listenThread = new Thread(Listen) { IsBackground = true, Name = "PipeServer" };
            listenThread.Start();
        }

        public void Stop()
        {
            stopping = true;
            NamedPipeServerStream pipe = currentPipe;
            if (pipe != null)
                pipe.Dispose();
            listenThread = null;
        }

        private void Listen()
        {
            while (!stopping)
            {
                try
                {
                    using (NamedPipeServerStream pipe = new NamedPipeServerStream(PipeName, PipeDirection.InOut, 1))
                    {
                        currentPipe = pipe;
                        pipe.WaitForConnection();
                        Serve(pipe);
                    }
                }
                catch (Exception e)
                {
                    if (stopping)
                        return;
                    Console.Error.WriteLine("PipeServer: " + e.Message);
                    Thread.Sleep(1000);
                }
                finally
                {
                    currentPipe = null;
                }
            }
        }

        /// <summary>Reads frames from one connected PenStation until the stream ends, answering each with 1.</summary>
        public void Serve(Stream stream)
        {
            PipeStreamString pipeString = new PipeStreamString(stream);
            while (!stopping)
            {
                byte[] frame = pipeString.ReadBytes();
                if (frame == null)
                    return;
                HandleMessage(Encoding.Unicode.GetString(frame));
                if (pipeString.WriteByte(1) == 0)
                    return;
            }
        }

        /// <summary>Applies one line from PenStation. Lines of an unknown kind or with bad numbers are skipped.</summary>
        public void HandleMessage(string line)
        {
            string[] f = line.Split(new[] { ',' }, 12);
            switch (f[0])
            {
                case "USERS":
                    break;
                case "USER":
                    if (f.Length == 12)
                        HandleUser(f);
                    break;
                case "D":
                    if (f.Length >= 3)
                        PenDown(f);
                    break;
                case "M":
                    if (f.Length >= 6)
                        PenMove(f);
                    break;
                case "U":
                    if (f.Length >= 3)
                        PenUp(f);
                    break;
            }
        }

        private void HandleUser(string[] f)
        {
            int tid, order;
            double tipW, tipH;
            if (!int.TryParse(f[1], out tid) || tid < 0 || !int.TryParse(f[2], out order))
                return;
            double.TryParse(f[8], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out tipW);
            double.TryParse(f[9], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out tipH);
            PenUser u = new PenUser
            {
                Tid = tid,
                Color = f[7],
                TipWidth = tipW,
                TipHeight = tipH,
                IsHighlighter = f[10] == "1",
                NickName = f[11]
            };
            lock (users)
            {
                users[tid] = u;
                if (arr_user_name.Length <= tid)
                {
                    string[] grown = arr_user_name;
                    Array.Resize(ref grown, tid + 1);
                    arr_user_name = grown;
                }
                arr_user_name[tid] = u.NickName;
            }
        }

        private void PenDown(string[] f)
        {
            int tid;
            ulong time;
            if (!int.TryParse(f[1], out tid) || !ulong.TryParse(f[2], out time))
                return;
            lock (openStrokes)
                openStrokes[tid] = new PenStroke { Tid = tid };
        }

        private void PenMove(string[] f)
        {
            int tid;
            double x, y;
            if (!int.TryParse(f[1], out tid)
                || !double.TryParse(f[4], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out x)
                || !double.TryParse(f[5], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out y))
                return;
            lock (openStrokes)
            {
                PenStroke s;
                if (!openStrokes.TryGetValue(tid, out s))
                    return;
                s.Page = f[3];
                s.Points.Add((x, y));
            }
        }

        private void PenUp(string[] f)
        {
            int tid;
            ulong time;
            if (!int.TryParse(f[1], out tid) || !ulong.TryParse(f[2], out time))
                return;
            PenStroke s;
            lock (openStrokes)
            {
                if (!openStrokes.TryGetValue(tid, out s))
                    return;
                openStrokes.Remove(tid);
            }
            if (s.Points.Count == 0)
                return;
            Action<PenStroke> h = StrokeReceived;
            if (h != null)
                h(s);
        }
    }
}
