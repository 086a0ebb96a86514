// Stand-in for the OhSoft ScreenCamcoder SDK, a native Windows screen-recording library that no
// package registry serves. Only the members PowerRecorder calls are here. It does not capture or
// encode video: it lists the microphones that winmm reports (none where winmm is missing),
// checks the watermark file, and checks that a recording is asked for with a file and an area.
// The SDK's licence key cannot be verified by a stand-in, so every key counts as unlicensed: a
// recording is refused through the error callback, and the per-frame rect callback is never
// called here.
using System;
using System.Runtime.InteropServices;

namespace OhSoft.SDK.ScreenCamcoder
{
    public delegate void ErrorCallbackPtr(String ErrorMessage, IntPtr UserData);

    /// <summary>Called on the recording thread once per frame; the callee may move the area.</summary>
    public delegate void UpdateRecordRectPtr(ref RECT RecordRect, IntPtr UserData);

    public delegate void EnumRecordMicrophoneDevicesCallbackPtr(String DeviceID, String DeviceName, IntPtr UserData);

    public enum VideocCodecType
    {
        MPEG4 = 1,
        WMV2 = 2,
        OPEN_H264 = 3,
    }

    public enum MicrophoneInputSource
    {
        LeftChannel = 0,
        RightChannel = 1,
        StereoChannel = 2,
    }

    /// <summary>Watermark positions, numbered 1 to 9 from the top left to the bottom right.</summary>
    public static class WatermarkLocation
    {
        public const int WatermarkTopLeft = 1;
        public const int WatermarkTopHCenter = 2;
        public const int WatermarkTopRight = 3;
        public const int WatermarkVCenterLeft = 4;
        public const int WatermarkCenter = 5;
        public const int WatermarkVCenterRight = 6;
        public const int WatermarkBottomLeft = 7;
        public const int WatermarkBottomHCenter = 8;
        public const int WatermarkRightBottom = 9;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;

        public int X
        {
            get { return Left; }
            set { Right += value - Left; Left = value; }
        }

        public int Y
        {
            get { return Top; }
            set { Bottom += value - Top; Top = value; }
        }

        public int Width
        {
            get { return Right - Left; }
            set { Right = Left + value; }
        }

        public int Height
        {
            get { return Bottom - Top; }
            set { Bottom = Top + value; }
        }
    }

    public interface IScreenCamcoder
    {
        void EnumRecordMicrophoneDevices(EnumRecordMicrophoneDevicesCallbackPtr Callback, IntPtr UserData);
        void SetVideoCodec(string ContainerExt, VideocCodecType Codec, int Fps, int Quality);
        void SetRecordRect(RECT RecordRect, int OutputWidth, int OutputHeight, bool RecordCursor);
        void SetAudio(bool SystemSound, bool Microphone, string MicrophoneDeviceID, MicrophoneInputSource InputSource);
        void SetWatermark(string ImagePath, int Location, int Opacity, int MarginX, int MarginY);
        bool StartRecord(string FileName);
        bool PauseRecord();
        bool ResumeRecord();
        bool StopRecord();
        long GetRecordFileSize();
    }

    public class Loader
    {
        /// <summary>
        /// Creates the SDK object. The error callback receives every failure; the rect callback is
        /// for the per-frame area of a recording, which the stand-in never runs. DllDirectory null
        /// means beside the program.
        /// </summary>
        public bool LoadSDK(out IScreenCamcoder Sdk, string LicenseKey, IntPtr UserData, ErrorCallbackPtr ErrorCallback, UpdateRecordRectPtr UpdateRecordRect, string DllDirectory)
        {
            Sdk = new ScreenCamcoder(UserData, ErrorCallback);
            return true;
        }
    }

    internal class ScreenCamcoder : IScreenCamcoder
    {
        private readonly IntPtr userData;
        private readonly ErrorCallbackPtr errorCallback;
        private RECT recordRect;

        internal ScreenCamcoder(IntPtr UserData, ErrorCallbackPtr ErrorCallback)
        {
            userData = UserData;
            errorCallback = ErrorCallback;
        }

        private bool Fail(string message)
        {
            if (errorCallback != null)
            {
                errorCallback(message, userData);
            }
            return false;
        }

        public void EnumRecordMicrophoneDevices(EnumRecordMicrophoneDevicesCallbackPtr Callback, IntPtr UserData)
        {
            uint count;
            try
            {
                count = waveInGetNumDevs();
            }
            catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
            {
                return;
            }
            for (uint i = 0; i < count; i++)
            {
                WAVEINCAPS caps = new WAVEINCAPS();
                if (waveInGetDevCaps((UIntPtr)i, ref caps, (uint)Marshal.SizeOf(typeof(WAVEINCAPS))) == 0)
                {
                    Callback(i.ToString(), caps.szPname, UserData);
                }
            }
        }

        public void SetVideoCodec(string ContainerExt, VideocCodecType Codec, int Fps, int Quality)
        {
        }

        public void SetRecordRect(RECT RecordRect, int OutputWidth, int OutputHeight, bool RecordCursor)
        {
            recordRect = RecordRect;
        }

        public void SetAudio(bool SystemSound, bool Microphone, string MicrophoneDeviceID, MicrophoneInputSource InputSource)
        {
        }

        public void SetWatermark(string ImagePath, int Location, int Opacity, int MarginX, int MarginY)
        {
            if (!string.IsNullOrEmpty(ImagePath) && !System.IO.File.Exists(ImagePath))
            {
                Fail("Watermark image not found: " + ImagePath);
            }
        }

        public bool StartRecord(string FileName)
        {
            if (string.IsNullOrEmpty(FileName))
            {
                return Fail("No output file.");
            }
            if (recordRect.Width <= 0 || recordRect.Height <= 0)
            {
                return Fail("The record area is empty.");
            }
            // No key can be verified here: the stand-in stays unlicensed and records nothing.
            return Fail("ScreenCamcoder: the licence key is not valid; recording is not available.");
        }

        // No recording ever starts in the stand-in, so there is none to pause, resume or stop.
        public bool PauseRecord()
        {
            return false;
        }

        public bool ResumeRecord()
        {
            return false;
        }

        public bool StopRecord()
        {
            return false;
        }

        public long GetRecordFileSize()
        {
            return 0;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private struct WAVEINCAPS
        {
            public ushort wMid;
            public ushort wPid;
            public uint vDriverVersion;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string szPname;
            public uint dwFormats;
            public ushort wChannels;
            public ushort wReserved1;
        }

        [DllImport("winmm.dll")]
        private static extern uint waveInGetNumDevs();

        [DllImport("winmm.dll", CharSet = CharSet.Auto)]
        private static extern uint waveInGetDevCaps(UIntPtr uDeviceID, ref WAVEINCAPS pwic, uint cbwic);
    }
}
