/*
 * Sends and receives length-prefixed frames over one stream, either as UTF-16 strings or as raw
 * bytes. Every write sends the two header bytes and the payload inside ReadWriteLock and then
 * flushes, and every read takes the header and then calls ReadFully for the payload. Only
 * ReadString reads the first header byte on a worker task with a ten-second limit, and it keeps an
 * unfinished task in pendingFirstRead for its next call. The static bOnRead and bOnWrite flags are
 * shared by all instances and only print console messages when operations overlap, without
 * blocking anything. Read errors are swallowed, giving "" or null.
 */
using System;
using System.IO;
using System.IO.Pipes;
using System.Windows;

using System.Threading;
using System.Threading.Tasks;

namespace ValdeFen
{
    /// <summary>
    /// Exchanges strings and byte arrays over a stream. Each message consists of
    /// a two-byte big-endian byte count followed immediately by the data;
    /// strings are UTF-16 encoded.
    /// </summary>
    public class PipeStreamString
    {
        private readonly System.Text.UnicodeEncoding streamEncoding;
        private readonly System.IO.Stream ioStream;
        private readonly object ReadWriteLock;
        private Task<int> pendingFirstRead;

        /// <summary>
        /// Because the flags are static, an operation on one instance sees the flags set by every
        /// other instance.
        /// </summary>
        public static bool bOnRead = false;
        public static bool bOnWrite = false;
        public PipeStreamString(System.IO.Stream ioStream)
        {
            ReadWriteLock = new object();
            this.ioStream = ioStream;
            streamEncoding = new System.Text.UnicodeEncoding();
           
        }

        /// <summary>
        /// The loop is needed because a single Read may return fewer bytes than asked for. If the
        /// stream ends early, the rest of the buffer stays zero.
        /// </summary>
        private void ReadFully(byte[] buffer, int count)
        {
            int offset = 0;
            while (offset < count)
            {
                int n = ioStream.Read(buffer, offset, count - offset);
                if (n <= 0)
                    break;
                offset += n;
            }
        }

        public string ReadString()
        {
            string outString = "";
            try
            {
                int read = -1;
                var tokenSource = new CancellationTokenSource();
                CancellationToken ct = tokenSource.Token;
                // An unfinished worker left by an earlier timed-out call is reused before a new
                // one is started.
                var task = pendingFirstRead ?? Task.Factory.StartNew(() =>
                {
                    if (bOnWrite || bOnRead)
                        Console.WriteLine("delemma AA");

                    bOnRead = true;
                    lock (ReadWriteLock)
                    {
                        read = ioStream.ReadByte();
                    }

                    bOnRead = false;
                    return read;
                }, tokenSource.Token);
                pendingFirstRead = null;
                // Cancelling only marks the token; the worker may still be blocked in ReadByte,
                // and read stays -1, so "" is returned. The next call waits on that same worker
                // instead of starting another, so the byte it reads is not lost.
                if (!task.Wait(TimeSpan.FromSeconds(10))) { 
                        pendingFirstRead = task;
                        tokenSource.Cancel();
                }
                else
                {
                    read = task.Result;
                }
                if (-1 != read)
                {
                    // The first header byte is the high byte, so header bytes 0x00 0x0A give 0 *
                    // 256 + 10 = 10 payload bytes, which decode to five UTF-16 characters.
                    int len = read * 256;

                    if (bOnWrite || bOnRead)
                        Console.WriteLine("delemma bb");

                    bOnRead = true;
                    byte[] inBuffer;
                    lock (ReadWriteLock)
                    {
                        len = len + ioStream.ReadByte();
                        inBuffer = new byte[len];
                        // Reads until len bytes arrive or the stream ends.
                        ReadFully(inBuffer, len);
                    }
                    bOnRead = false;

                    // This UnicodeEncoding decodes little-endian UTF-16, so the payload bytes are
                    // read in that byte order.
                    outString = streamEncoding.GetString(inBuffer);
                }
            }
            catch (Exception)
            {

            }
            return outString;
        }

        public int WriteString(string outString)
        {
            if (bOnRead || bOnWrite)
                Console.WriteLine("delemma cc");

            bOnWrite = true;
            int len = 0;
            lock (ReadWriteLock)
            {
                // The actual data
                var outBuffer = streamEncoding.GetBytes(outString);
                // GetBytes adds no byte-order mark, so the payload is only the encoded characters.
                // For example, "Hi" gives 4 bytes, the header 0x00 0x04 and a return value of 6.
                len = outBuffer.Length;
                var outlen = len;
                // The length header saturates at 65535, and only that many bytes are written, so
                // longer payloads are cut to their header.
                if (outlen > UInt16.MaxValue)
                {
                    outlen = UInt16.MaxValue;
                }
                len = outlen;
                // The high byte goes first, matching the reads.
                ioStream.WriteByte((byte)(outlen >> 8));
                ioStream.WriteByte((byte)(outlen & 0xFF));
                ioStream.Write(outBuffer, 0, len);
                ioStream.Flush();
            }

            bOnWrite = false;

            // Return the inBytes written
            return len + 2;
        }

        public byte[] ReadBytes()
        {
            byte[] BytesString = null;
            int read = -1;
            var tokenSource = new CancellationTokenSource();
            CancellationToken ct = tokenSource.Token;
            try
            {
                if (bOnWrite || bOnRead)
                    Console.WriteLine("delemma dd");
                bOnRead = true;
                // Unlike in ReadString, the first header byte is read on the calling thread
                // outside the lock and with no timeout.
                read = ioStream.ReadByte();
                bOnRead = false;
                if (-1 != read)
                {
                    int len = read * 256;

                    if (bOnWrite || bOnRead)
                        Console.WriteLine("delemma ee");
                    bOnRead = true;
                    lock (ReadWriteLock)
                    {
                        len = len + ioStream.ReadByte();
                        // len is negative only when the first byte was 0 and the stream then
                        // ended, giving -1. In that case no buffer is made and null is returned.
                        if (-1 < len)
                        {
                            var inBuffer = new byte[len];
                            ReadFully(inBuffer, len);
                            BytesString = inBuffer;
                        }
                    }
                    bOnRead = false;
                }
            }
            catch (Exception)
            {
            }
            return BytesString;
        }

        public int WriteByte(byte p_byte)
        {
            // The byte goes out as a one-byte frame, 0x00 0x01 followed by the value, so ReadBytes
            // on the other side returns a one-element array.
            int len = 3;
            byte[] outBuffer = new byte[3];
            outBuffer[0] = 0x00;
            outBuffer[1] = 0x01;
            outBuffer[2] = p_byte;

            try
            {
                if (bOnRead || bOnWrite)
                    Console.WriteLine("delemma ff");
                bOnWrite = true;
                lock (ReadWriteLock)
                {
                    ioStream.Write(outBuffer, 0, outBuffer.Length);
                    ioStream.Flush();
                }
                bOnWrite = false;
            }
            catch (Exception)
            {
                // A failed write reports 0 bytes instead of throwing.
                len = 0;
            }
            return len;
        }


        /// <summary>
        /// Unlike WriteString and WriteByte, this method has no try block, so stream errors and a
        /// null array reach the caller.
        /// </summary>
        public int WriteBytes(byte[] outString)
        {
            byte[] outBuffer = outString;
            int len = outBuffer.Length;
            int outlen = len;
            if (outlen > UInt16.MaxValue)
            {
                outlen = UInt16.MaxValue;
            }
            len = outlen;
            if (bOnRead || bOnWrite)
                Console.WriteLine("delemma gg");
            bOnWrite = true;
            lock (ReadWriteLock)
            {
                ioStream.WriteByte((byte)(outlen >> 8));
                ioStream.WriteByte((byte)(outlen & 0xFF));
                ioStream.Write(outBuffer, 0, len);
                ioStream.Flush();
            }
            bOnWrite = false;
            return len + 2;
        }
    }
}
