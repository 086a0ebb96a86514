// Stand-in for DirectShowLib, the .NET wrapper of the Windows DirectShow capture API (a device API; the
// package is not served). Only the members MyCtrlLib's CameraCon and SampleGrabberCallback call, as plain
// interfaces and types: no device is found here, so a capture graph has no camera to connect.
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace DirectShowLib
{
    public interface IPersist { }
    public interface IMediaFilter : IPersist { }
    public interface IBaseFilter : IMediaFilter { }
    public interface IPin { }

    public enum CameraControlProperty { Pan = 0, Tilt, Roll, Zoom, Exposure, Iris, Focus }

    [Flags]
    public enum CameraControlFlags { None = 0, Auto = 1, Manual = 2 }

    public interface IAMCameraControl
    {
        int Get(CameraControlProperty Property, out int lValue, out CameraControlFlags Flags);
    }

    public interface IMediaSample
    {
        int GetPointer(out IntPtr ppBuffer);
        int GetActualDataLength();
    }

    public interface ISampleGrabberCB
    {
        int SampleCB(double SampleTime, IMediaSample pSample);
        int BufferCB(double SampleTime, IntPtr pBuffer, int BufferLen);
    }

    public interface ISampleGrabber
    {
        int SetCallback(ISampleGrabberCB pCallback, int WhichMethodToCallback);
    }

    public interface IGraphBuilder
    {
        int AddFilter(IBaseFilter pFilter, string pName);
        int ConnectDirect(IPin ppinOut, IPin ppinIn, AMMediaType pmt);
    }

    public interface IAMStreamConfig
    {
        int SetFormat(AMMediaType pmt);
    }

    public interface ICaptureGraphBuilder2
    {
        int SetFiltergraph(IGraphBuilder pfg);
        int RenderStream(Guid? PinCategory, Guid? MediaType, object pSource, IBaseFilter pfCompressor, IBaseFilter pfRenderer);
    }

    /// <summary>Builds capture graphs on the graph handed to SetFiltergraph.</summary>
    public class CaptureGraphBuilder2 : ICaptureGraphBuilder2
    {
        IGraphBuilder graph;
        const int E_UNEXPECTED = unchecked((int)0x8000FFFF);
        const int E_POINTER = unchecked((int)0x80004003);

        public int SetFiltergraph(IGraphBuilder pfg)
        {
            if (pfg == null) return E_POINTER;
            graph = pfg;
            return 0;
        }

        /// <summary>Adds the renderer after the source; fails without a graph or source.</summary>
        public int RenderStream(Guid? PinCategory, Guid? MediaType, object pSource, IBaseFilter pfCompressor, IBaseFilter pfRenderer)
        {
            if (graph == null) return E_UNEXPECTED;
            if (pSource == null) return E_POINTER;
            return pfRenderer != null ? graph.AddFilter(pfRenderer, "Renderer") : 0;
        }
    }

    [StructLayout(LayoutKind.Sequential)]
    public class AMMediaType
    {
        public Guid majorType;
        public Guid subType;
        [MarshalAs(UnmanagedType.Bool)] public bool fixedSizeSamples;
        [MarshalAs(UnmanagedType.Bool)] public bool temporalCompression;
        public int sampleSize;
        public Guid formatType;
        public IntPtr unkPtr;
        public int formatSize;
        public IntPtr formatPtr;
    }

    /// <summary>Windows media type GUIDs (uuids.h).</summary>
    public static class MediaType
    {
        public static readonly Guid Video = new Guid("73646976-0000-0010-8000-00AA00389B71");
    }

    public static class MediaSubType
    {
        public static readonly Guid YUY2 = new Guid("32595559-0000-0010-8000-00AA00389B71");
    }

    public static class FormatType
    {
        public static readonly Guid VideoInfo = new Guid("05589F80-C356-11CE-BF01-00AA0055595A");
    }

    /// <summary>The Win32 RECT.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct DsRect
    {
        public int left, top, right, bottom;
    }

    /// <summary>The Win32 BITMAPINFOHEADER (40 bytes).</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct BitmapInfoHeader
    {
        public int Size;
        public int Width;
        public int Height;
        public short Planes;
        public short BitCount;
        public int Compression;
        public int ImageSize;
        public int XPelsPerMeter;
        public int YPelsPerMeter;
        public int ClrUsed;
        public int ClrImportant;
    }

    /// <summary>The DirectShow VIDEOINFOHEADER (88 bytes).</summary>
    [StructLayout(LayoutKind.Sequential)]
    public class VideoInfoHeader
    {
        public DsRect SrcRect;
        public DsRect TargetRect;
        public int BitRate;
        public int BitErrorRate;
        public long AvgTimePerFrame;
        public BitmapInfoHeader BmiHeader;
    }

    /// <summary>A capture device of one category.</summary>
    public class DsDevice
    {
        public DsDevice(IMoniker mon, string name) { Mon = mon; Name = name; }
        public IMoniker Mon { get; private set; }
        public string Name { get; private set; }

        /// <summary>No DirectShow device enumerator here: no category has a device.</summary>
        public static DsDevice[] GetDevicesOfCat(Guid FilterCategory)
        {
            return new DsDevice[0];
        }
    }

    public static class DsUtils
    {
        /// <summary>Frees the format block of a media type and clears it.</summary>
        public static void FreeAMMediaType(AMMediaType mediaType)
        {
            if (mediaType == null) return;
            if (mediaType.formatPtr != IntPtr.Zero) Marshal.FreeCoTaskMem(mediaType.formatPtr);
            mediaType.formatPtr = IntPtr.Zero;
            mediaType.formatSize = 0;
            if (mediaType.unkPtr != IntPtr.Zero) Marshal.Release(mediaType.unkPtr);
            mediaType.unkPtr = IntPtr.Zero;
        }
    }
}
