/*
 * Tests PipeStreamString's length-prefixed frames and how PipeServer handles lines sent over a
 * named pipe. A frame is a two-byte big-endian length followed by that many payload bytes. Strings
 * travel as UTF-16, so WriteString returns 2 plus twice the character count. ChunkedStream replays
 * recorded bytes in short reads, showing that a reader keeps reading until a frame is complete.
 * PipeServerTests drive a real server through NamedPipeClientStream, which answers each line frame
 * with the byte 1, and also call HandleMessage directly with lines that must be ignored.
 */
using System;
using System.IO;
using System.IO.Pipes;
using System.Text;
using System.Threading;
using ValdeFen;
using Xunit;

namespace Tests.PageNavi
{
    public class PipeStreamStringTests
    {
        [Fact]
        public void StringFrameRoundTrip()
        {
            MemoryStream ms = new MemoryStream();
            PipeStreamString w = new PipeStreamString(ms);
            // "Hello" is 10 bytes of UTF-16 plus the 2-byte header, so 12 is returned. The prefix
            // shows the length 0x000A with the high byte first, then 'H' as little-endian UTF-16.
            Assert.Equal(2 + 10, w.WriteString("Hello"));
            Assert.Equal(new byte[] { 0x00, 0x0A, (byte)'H', 0x00 }, ms.ToArray().AsSpanPrefix(4));
            // Rewinding the shared MemoryStream lets a new reader see the frame from its start.
            ms.Position = 0;
            Assert.Equal("Hello", new PipeStreamString(ms).ReadString());
        }

        [Fact]
        public void TooLongPayloadSaturatesTheLengthHeader()
        {
            MemoryStream ms = new MemoryStream();
            PipeStreamString p = new PipeStreamString(ms);
            string longText = new string('x', 40000);
            // 80000 bytes of UTF-16: the header says 65535 and only that many bytes are written,
            // so the frame after it still reads.
            Assert.Equal(65537, p.WriteString(longText));
            // This second frame adds 2 header bytes plus 4 bytes for "ok", which is the +6 in the
            // expected total length.
            p.WriteString("ok");
            byte[] all = ms.ToArray();
            Assert.Equal(0xFF, all[0]);
            Assert.Equal(0xFF, all[1]);
            Assert.Equal(65537 + 6, all.Length);
            ms.Position = 0;
            // The truncated first frame is read and discarded, and the next read must land exactly
            // on "ok", so exactly 65535 payload bytes were consumed.
            p.ReadString();
            Assert.Equal("ok", p.ReadString());
        }

        [Fact]
        public void FramesSurviveReadsThatReturnFewerBytes()
        {
            MemoryStream ms = new MemoryStream();
            PipeStreamString w = new PipeStreamString(ms);
            w.WriteString("Hello");
            w.WriteBytes(new byte[] { 7, 8, 9, 10, 11 });
            w.WriteString("World");
            // With chunks of 3 bytes, headers and payloads are split across reads; the 12-byte
            // "Hello" frame alone takes four Read calls.
            PipeStreamString r = new PipeStreamString(new ChunkedStream(ms.ToArray(), 3));
            Assert.Equal("Hello", r.ReadString());
            // Byte frames and string frames share one format, so they can be mixed on one stream.
            Assert.Equal(new byte[] { 7, 8, 9, 10, 11 }, r.ReadBytes());
            Assert.Equal("World", r.ReadString());
        }

        [Fact]
        public void ByteFramesAndEndOfStream()
        {
            MemoryStream ms = new MemoryStream();
            PipeStreamString p = new PipeStreamString(ms);
            // A single byte goes out as a one-byte frame, 2 header bytes plus 1, which gives 3.
            Assert.Equal(3, p.WriteByte(1));
            Assert.Equal(5, p.WriteBytes(new byte[] { 7, 8, 9 }));
            ms.Position = 0;
            Assert.Equal(new byte[] { 1 }, p.ReadBytes());
            Assert.Equal(new byte[] { 7, 8, 9 }, p.ReadBytes());
            // At the end of the stream ReadBytes returns null instead of throwing.
            Assert.Null(p.ReadBytes());
        }
    }

    /// <summary>A read-only stream that hands out at most chunk bytes a Read, as a pipe may.</summary>
    internal class ChunkedStream : MemoryStream
    {
        private readonly int chunk;
        /// <summary>
        /// Passing false to the base constructor makes the stream read-only, so it can only replay
        /// the recorded frames.
        /// </summary>
        public ChunkedStream(byte[] data, int chunk) : base(data, false) { this.chunk = chunk; }
        /// <summary>
        /// Clamping count to chunk means a single Read can return fewer bytes than were asked for,
        /// even when more remain.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count) { return base.Read(buffer, offset, Math.Min(count, chunk)); }
    }

    internal static class SpanHelp
    {
        /// <summary>
        /// Copies the first n bytes so Assert.Equal can compare a prefix. Array.Copy throws if the
        /// array holds fewer than n bytes.
        /// </summary>
        public static byte[] AsSpanPrefix(this byte[] a, int n)
        {
            byte[] r = new byte[n];
            Array.Copy(a, r, n);
            return r;
        }
    }

    public class PipeServerTests
    {
        /// <summary>Writes one PenStation line the way PenStation does (a UTF-16 byte frame) and reads the answer frame.</summary>
        private static byte[] Send(PipeStreamString client, string line)
        {
            // The line is sent as a byte frame of UTF-16 bytes, not as a string frame.
            client.WriteBytes(Encoding.Unicode.GetBytes(line));
            // Blocks until the server writes its answer frame.
            return client.ReadBytes();
        }

        [Fact]
        public void ReceivesUsersAndStrokesFromPenStation()
        {
            PipeServer server = new PipeServer();
            PipeServer.PenStroke got = null;
            ManualResetEvent strokeDone = new ManualResetEvent(false);
            // Setting strokeDone lets the test wait up to 5 seconds for the stroke instead of
            // reading got before the pen-up is handled.
            server.StrokeReceived += s => { got = s; strokeDone.Set(); };
            server.Start();
            try
            {
                // PenStation's end: the named pipe, frames of UTF-16 lines, each answered with the byte 1.
                using (NamedPipeClientStream pipe = new NamedPipeClientStream(".", PipeServer.PipeName, PipeDirection.InOut))
                {
                    pipe.Connect(5000);
                    PipeStreamString client = new PipeStreamString(pipe);
                    Assert.Equal(new byte[] { 1 }, Send(client, "USERS,1"));
                    // The user's name comes last and keeps its embedded comma, as the assertion on
                    // arr_user_name[3] shows.
                    Assert.Equal(new byte[] { 1 }, Send(client, "USER,3,20,1,0,0,1,#FFFF0000,2.5,2.5,0,Kim, Min"));
                    // D opens a stroke for tid 3, each M adds a point with its page and X, Y, and
                    // U completes the stroke and raises StrokeReceived.
                    Send(client, "D,3,100");
                    Send(client, "M,3,101,7.1.2.9,10,20");
                    Send(client, "M,3,102,7.1.2.9,11.5,21");
                    Send(client, "U,3,103");
                    Assert.True(strokeDone.WaitOne(5000));
                }
            }
            finally
            {
                server.Stop();
            }

            // The name is kept in the static arr_user_name array, indexed by tid, while the tip
            // width comes back through GetUser.
            Assert.Equal("Kim, Min", PipeServer.arr_user_name[3]);
            Assert.Equal(2.5, server.GetUser(3).TipWidth);
            Assert.Equal(3, got.Tid);
            Assert.Equal("7.1.2.9", got.Page);
            Assert.Equal(2, got.Points.Count);
            Assert.Equal(11.5, got.Points[1].X);
        }

        [Fact]
        public void StrayAndMalformedLinesAreSkipped()
        {
            PipeServer server = new PipeServer();
            int strokes = 0;
            server.StrokeReceived += s => strokes++;
            // No pipe is involved here. None of these lines may yield a stroke: a move or pen-up
            // with no pen-down, a stroke with no points, non-numeric coordinates, or an unknown
            // kind.
            server.HandleMessage("M,5,1,p,1,1");      // no pen down before
            server.HandleMessage("U,5,2");
            server.HandleMessage("D,5,3");
            server.HandleMessage("U,5,4");            // a stroke without points
            server.HandleMessage("USER,x,1");         // too short, bad tid
            server.HandleMessage("D,6,1");
            server.HandleMessage("M,6,2,p,a,b");      // bad coordinates
            server.HandleMessage("U,6,3");
            server.HandleMessage("HELLO");
            Assert.Equal(0, strokes);
            // The short USER line registers nothing, so tid 5 has no user.
            Assert.Null(server.GetUser(5));
        }
    }
}
