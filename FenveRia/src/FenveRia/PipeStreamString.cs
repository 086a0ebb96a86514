/*
 * Sends and receives messages framed as a two-byte big-endian length followed by at most 65535
 * payload bytes; string payloads are UTF-16 through UnicodeEncoding. Readers take the first header
 * byte, either on a background task or inline, then the second header byte and the payload.
 * Writers emit the header and payload under ReadWriteLock. Static flags record whether a read or
 * write is in progress and whether a write has finished since the last read. When a read or write
 * starts while these flags show an overlap, MainWindow.bSavedStatic_pipeClient_IsConnected is set
 * to null and a line is logged.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using System.Windows;
using FenveRia;

namespace FenveRia
{
    /// <summary>
    /// Each instance wraps one stream, but the lock, the flags and the WriteBytes staging fields
    /// are static, so every instance works through the same shared state.
    /// </summary>
    public class PipeStreamString
    {
        public static bool isErrorAfterConn = false;
        /// <summary>
        /// Created by the first constructor call and reused afterwards; every read and write that
        /// takes a lock serialises on this one object.
        /// </summary>
        public static object ReadWriteLock = null;
        private Stream pipeStream;
        private System.Text.UnicodeEncoding streamEncoding;
        /// <summary>
        /// Staging fields filled by WriteBytes and consumed by the static SendWrite, which takes
        /// its length, stream and payload from here rather than from parameters.
        /// </summary>
        private static int static_len_hint;
        private static int static_len_data;
        private static Stream static_pipeStream;
        private static byte[] arr_start_size = new byte[2];
        private static byte[] static_outBuffer;
        public static bool isFirstConn = true;
        public delegate void QueFlushEventHandler(Queue<byte[]> q);
        public QueFlushEventHandler QueFlushEvent;
        /// <summary>
        /// Holds a first-byte read that outlived the ten-second wait. ReadString and ReadByte share
        /// it, so whichever of them runs next takes over that task.
        /// </summary>
        private Task<int> pendingFirstRead;
        public PipeStreamString(Stream p_pipeStream)
        {
            if (ReadWriteLock == null)
            {
                ReadWriteLock = new Object();
            }
            pipeStream = p_pipeStream;
            streamEncoding = new System.Text.UnicodeEncoding();
            // Instance refers to the most recently constructed wrapper.
            Instance = this;
        }
        public string ReadString()
        {
            string outString = "";
            int read = -1;

            CancellationTokenSource source = new CancellationTokenSource();

            try
            {
                CancellationToken token = source.Token;
                Func<int> _ret = () =>
                {
                    // The lock is held while ReadByte blocks, so writers on other threads wait
                    // until a byte arrives or the stream ends.
                    lock (ReadWriteLock)
                    {
                        bWrite = false;

                        // Flags a read that overlaps another read or a write, or that starts when
                        // no write has completed since the previous read.
                        if (bOnWriteBytes || bOnReadBytes || beanWrite == false)
                        {
                            MainWindow.bSavedStatic_pipeClient_IsConnected = null;
                            Console.WriteLine("delemma A");
                        }
                        beanWrite = false;
                        PipeStreamString.bOnReadBytes = true;
                        int firstByte = pipeStream.ReadByte();
                        PipeStreamString.bOnReadBytes = false;
                        return firstByte;
                    }
                };

                var task = pendingFirstRead ?? Task.Factory.StartNew(_ret, source.Token);
                pendingFirstRead = null;
                // After ten seconds the token is cancelled, but a blocked ReadByte is not
                // interrupted; read stays -1, so an empty string is returned. The next read waits
                // on that same task instead of starting another, so the byte it reads is not lost.
                if (!task.Wait(TimeSpan.FromSeconds(10)))
                {
                    pendingFirstRead = task;
                    source.Cancel();
                }
                else
                {
                    read = task.Result;
                }
                if (-1 != read)
                {
                    // The first byte is the high byte: a header of 0x01 0x2C gives 1 * 256 + 44 =
                    // 300 payload bytes.
                    int len = read * 0x100;
                    PipeStreamString.bWrite = false;
                    if (bOnWriteBytes || bOnReadBytes || beanWrite == false)
                    {
                        MainWindow.bSavedStatic_pipeClient_IsConnected = null;
                        Console.WriteLine("delemma B");
                    }
                    beanWrite = false;
                    // The second header byte is read outside ReadWriteLock, unlike the first byte
                    // and the payload.
                    PipeStreamString.bOnReadBytes = true;
                    len += pipeStream.ReadByte();
                    PipeStreamString.bOnReadBytes = false;
                    byte[] inBuffer = new byte[len];
                    lock (ReadWriteLock)
                    {
                        // Reads until len bytes arrive or the stream ends.
                        ReadFully(inBuffer, len);
                    }
                    // Decodes as UTF-16 little-endian, matching WriteString; a 300-byte payload
                    // yields a 150-character string.
                    outString = streamEncoding.GetString(inBuffer);
                }
            }
            catch (Exception a)
            {
            }
            // Any exception is swallowed and leaves outString empty, so an error looks the same to
            // the caller as a timeout or an empty message.
            return outString;
        }

        /// <summary>
        /// Loops because Read may return fewer bytes than requested. A return of zero or less ends
        /// the loop and leaves the rest of the buffer zero.
        /// </summary>
        private void ReadFully(byte[] buffer, int count)
        {
            int offset = 0;
            while (offset < count)
            {
                int n = pipeStream.Read(buffer, offset, count - offset);
                if (n <= 0)
                {
                    break;
                }
                offset += n;
            }
        }

        /// <summary>
        /// Uses the same framing and timeout handling as ReadString but returns only the first
        /// payload byte. A zero-length frame makes inBuffer[0] throw, which is caught, so 0 is
        /// returned, just as on timeout.
        /// </summary>
        public byte ReadByte()
        {
            byte rt_byte = 0;
            int read = -1;

            CancellationTokenSource source = new CancellationTokenSource();

            try
            {
                CancellationToken token = source.Token;
                Func<int> _ret = () =>
                {
                    lock (ReadWriteLock)
                    {
                        bWrite = false;

                        if (bOnWriteBytes || bOnReadBytes || beanWrite == false)
                        {
                            MainWindow.bSavedStatic_pipeClient_IsConnected = null;
                            Console.WriteLine("delemma C");
                        }
                        beanWrite = false;
                        PipeStreamString.bOnReadBytes = true;
                        int firstByte = pipeStream.ReadByte();
                        PipeStreamString.bOnReadBytes = false;
                        return firstByte;
                    }
                };

                var task = pendingFirstRead ?? Task.Factory.StartNew(_ret, source.Token);
                pendingFirstRead = null;
                if (!task.Wait(TimeSpan.FromSeconds(10)))
                {
                    pendingFirstRead = task;
                    source.Cancel();
                }
                else
                {
                    read = task.Result;
                }
                if (-1 != read)
                {
                    int len = read * 0x100;
                    PipeStreamString.bWrite = false;
                    if (bOnWriteBytes || bOnReadBytes || beanWrite == false)
                    {
                        MainWindow.bSavedStatic_pipeClient_IsConnected = null;
                        Console.WriteLine("delemma D");
                    }
                    beanWrite = false;
                    PipeStreamString.bOnReadBytes = true;
                    len += pipeStream.ReadByte();
                    PipeStreamString.bOnReadBytes = false;
                    byte[] inBuffer = new byte[len];
                    lock (ReadWriteLock)
                    {
                        ReadFully(inBuffer, len);
                    }
                    rt_byte = inBuffer[0];
                }
            }
            catch (Exception a)
            {
            }
            return rt_byte;
        }
        public int WriteString(string outString)
        {
            byte[] outBuffer = streamEncoding.GetBytes(outString);
            int len = outBuffer.Length;
            int len_hint = len;
            int rt_val;
            // The header is clamped to 65535, and only that many payload bytes are written so
            // the header matches the data sent.
            if (len_hint > UInt16.MaxValue)
            {
                len_hint = UInt16.MaxValue;
            }
            lock (ReadWriteLock)
            {
                if (bOnReadBytes || bOnWriteBytes)
                {
                    MainWindow.bSavedStatic_pipeClient_IsConnected = null;
                    Console.WriteLine("delemma E");
                }
                PipeStreamString.bOnWriteBytes = true;
                pipeStream.WriteByte((byte)(len_hint >> 8));
                pipeStream.WriteByte((byte)(len_hint & 0xff));
                pipeStream.Write(outBuffer, 0, len_hint);
                pipeStream.Flush();
                beanWrite = true;
                PipeStreamString.bOnWriteBytes = false;
            }
            // Example: "Hi" encodes to 4 bytes, so the header is 0x00 0x04 and 6 is returned.
            rt_val = len_hint + 2;
            return rt_val;
        }

        /// <summary>
        /// Set to the thread blocked on the first header byte inside ReadBytes, and cleared once
        /// that byte arrives.
        /// </summary>
        internal static Thread OnReadThread = null;
        /// <summary>
        /// Waits with no timeout and ends only when the first header byte arrives or
        /// _source_read_task is cancelled. On cancellation Wait throws OperationCanceledException,
        /// which propagates because only a finally follows. Returns null when the stream ends
        /// before a frame starts.
        /// </summary>
        public byte[] ReadBytes()
        {
            byte[] inBuffer = null;
            int read = -1;

            _source_read_task = new CancellationTokenSource();
            try
            {
                CancellationToken token = _source_read_task.Token;

                // Unlike the lambdas in ReadString and ReadByte, this one takes no lock, either
                // here or for the payload below.
                Action _ret = () =>
                {
                    OnReadThread = Thread.CurrentThread;
                    if (bOnWriteBytes || bOnReadBytes || beanWrite == false)
                    {
                        MainWindow.bSavedStatic_pipeClient_IsConnected = null;
                        Console.WriteLine("delemma F");
                    }
                    beanWrite = false;
                    PipeStreamString.bOnReadBytes = true;
                    read = pipeStream.ReadByte();
                    PipeStreamString.bOnReadBytes = false;
                    OnReadThread = null;
                };

                var task = Task.Factory.StartNew(_ret, _source_read_task.Token);
                task.Wait(token);
            }
            finally
            {
                // Cleared so that cancelling through the static field can only affect a read that
                // is still in progress.
                _source_read_task = null;
            }
            if (-1 != read)
            {
                int len = read * 0x100;
                // This check ignores beanWrite, unlike the check made before the first byte.
                if (bOnWriteBytes || bOnReadBytes)
                {
                    MainWindow.bSavedStatic_pipeClient_IsConnected = null;
                    Console.WriteLine("delemma G");
                }
                PipeStreamString.bOnReadBytes = true;
                len += pipeStream.ReadByte();
                inBuffer = new byte[len];
                ReadFully(inBuffer, len);
                PipeStreamString.bOnReadBytes = false;
            }
            return inBuffer;
        }

        /// <summary>
        /// Reads one frame on the calling thread with no lock and no timeout. Returns null once
        /// programEnd is set, when a write is marked in progress (the first byte is then never
        /// read), or when the stream has ended.
        /// </summary>
        public byte[] ReadBytes_no_inner_task()
        {
            byte[] inBuffer = null;

            if (MainWindow.programEnd == true)
            {
                return inBuffer;
            }

            int read = -1;

            if (!bOnWriteBytes)
            {
                if (bOnWriteBytes || bOnReadBytes || beanWrite == false)
                {
                    MainWindow.bSavedStatic_pipeClient_IsConnected = null;
                    Console.WriteLine("delemma H");
                }
                beanWrite = false;
                PipeStreamString.bOnReadBytes = true;
                read = pipeStream.ReadByte();
                PipeStreamString.bOnReadBytes = false;
            }

            if (-1 != read)
            {
                int len = read * 0x100;
                if (bOnWriteBytes || bOnReadBytes || beanWrite == false)
                {
                    MainWindow.bSavedStatic_pipeClient_IsConnected = null;
                    Console.WriteLine("delemma I");
                }
                beanWrite = false;
                PipeStreamString.bOnReadBytes = true;
                len += pipeStream.ReadByte();
                inBuffer = new byte[len];
                ReadFully(inBuffer, len);
                PipeStreamString.bOnReadBytes = false;
            }
            return inBuffer;
        }

        private static byte[] static_outBuffer_2 = null;
        public static bool bWrite_core = false;
        public static bool bWrite = false;
        public static int WriteCnt = 0;
        public static int WriteCnt_bef = -1;

        public static bool bOnWriteBytes = false;
        public static bool bOnReadBytes = false;
        public static PipeStreamString Instance;
        public static bool beanWrite = true;
        /// <summary>
        /// Sends at most 65535 bytes of outString plus the header through SendWrite and returns the
        /// count sent plus 2. For example, a 70000-byte array sends 65535 bytes and returns 65537.
        /// </summary>
        public int WriteBytes(byte[] outString)
        {
            byte[] outBuffer;
            int len;
            int len_hint;


            lock (ReadWriteLock)
            {
                if (bOnReadBytes || bOnWriteBytes)
                {
                    MainWindow.bSavedStatic_pipeClient_IsConnected = null;
                    Console.WriteLine("delemma K");
                }
                bOnWriteBytes = true;

                outBuffer = outString;
                len = outBuffer.Length;
                len_hint = len;
                if (len_hint > UInt16.MaxValue)
                {
                    len_hint = UInt16.MaxValue;
                }

                // Every write makes sure the connection monitor timer on MainWindow.Instance is
                // running.
                if (!MainWindow.Instance.ConnMonitorTimer.IsEnabled)
                {
                    MainWindow.Instance.ConnMonitorTimer.Start();
                }
                // Locks the caller's array while staging it. The loop pumps Windows Forms messages
                // until any earlier SendWrite has reset bWrite_core.
                lock (outString)
                {
                    static_len_hint = len_hint;
                    static_len_data = len_hint;
                    static_pipeStream = pipeStream;

                    while (bWrite_core == true)
                    {
                        Thread.SpinWait(10);
                        System.Windows.Forms.Application.DoEvents();
                    }
                    static_outBuffer = outBuffer;
                }

                SendWrite();

            }
            // Cleared after leaving ReadWriteLock, although SendWrite has already cleared it on a
            // successful write.
            PipeStreamString.bOnWriteBytes = false;
            return len_hint + 2;
        }
        /// <summary>
        /// Copies header and payload into one buffer so both go out in a single Write. An
        /// IOException is swallowed, so WriteBytes still returns len_hint + 2. bWrite_core is reset
        /// in every case, so the next WriteBytes does not spin forever.
        /// </summary>
        private static void SendWrite()
        {
            try
            {
                PipeStreamString.bWrite = true;
                bWrite_core = true;
                WriteCnt++;
                // Notes any read in progress before writing.
                if (bOnReadBytes)
                {
                    MainWindow.bSavedStatic_pipeClient_IsConnected = null;
                    Console.WriteLine("delemma L");
                    System.Windows.Forms.Application.DoEvents();
                    Thread.SpinWait(100);
                }
                bOnWriteBytes = true;
                // ThreadLack points at the writing thread while the write runs; it is cleared only
                // after a write that succeeds.
                MainWindow.ThreadLack = Thread.CurrentThread;
                lock (static_outBuffer)
                {
                    lock (ReadWriteLock)
                    {
                        arr_start_size[0] = (byte)(static_len_hint >> 8);
                        arr_start_size[1] = (byte)(static_len_hint & 0xff);
                        if (static_outBuffer_2 == null)
                        {
                            // Allocated once and reused; 65537 bytes holds a full header plus the
                            // largest payload the header can describe.
                            static_outBuffer_2 = new byte[UInt16.MaxValue + 1 + 1];
                        }
                        static_outBuffer_2[0] = arr_start_size[0];
                        static_outBuffer_2[1] = arr_start_size[1];
                        Buffer.BlockCopy(static_outBuffer, 0, static_outBuffer_2, 2, static_len_data);
                        if (PipeStreamString.bOnReadBytes)
                        {
                            MainWindow.bSavedStatic_pipeClient_IsConnected = null;
                            Console.WriteLine("delemma M");
                        }
                        // Writes static_len_data + 2 bytes, for example 302 for a 300-byte
                        // payload.
                        static_pipeStream.Write(static_outBuffer_2, 0, static_len_data + 2);
                        static_pipeStream.Flush();
                        beanWrite = true;
                    }
                }
                bOnWriteBytes = false;
                PipeStreamString.bWrite = false;
                MainWindow.ThreadLack = null;
            }
            catch (System.IO.IOException a)
            {
            }
            finally
            {
                bWrite_core = false;
            }
        }
        /// <summary>
        /// Replaced by each ReadBytes call and set to null when that call returns; cancelling it
        /// ends that call's wait.
        /// </summary>
        public static CancellationTokenSource _source_read_task;
    }
}
