using System;
using System.IO;

namespace ValdeFen.Properties
{
    internal static partial class Resources
    {
        /// <summary>
        /// The FFmpeg program that shrinks very large images before they are put on a page. FFmpeg is not
        /// shipped with this source: the ffmpeg.exe placed beside ValdeFen.exe is used; without one this is
        /// empty and the shrinking step has no program to run.
        /// </summary>
        internal static byte[] ffmpeg
        {
            get
            {
                string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ffmpeg.exe");
                return File.Exists(exe) ? File.ReadAllBytes(exe) : new byte[0];
            }
        }
    }
}
