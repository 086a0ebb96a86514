/*
 * Builds a DirectShow capture graph that sends frames from a device named "USB2.0 Camera" through
 * a Sample Grabber, which edits each frame in place. BuildGraph adds the camera and the grabber
 * and registers a new SampleGrabberCallback. It asks for 640x480 YUY2 on the camera's capture pin,
 * connects the camera to the grabber and has the capture builder render the rest. SampleCB
 * receives each frame, copies its bytes out, inverts every other byte and writes them back into
 * the same buffer. BufferCB does nothing and is not selected by the SetCallback call here.
 */
using System;
using DirectShowLib;
using OpenCvSharp;
using FormatType = DirectShowLib.FormatType;
using System.Runtime.InteropServices;

namespace MyCtrlLib
{
    /// <summary>
    /// SampleGrabberCallback
    /// </summary>

    public partial class SampleGrabberCallback : ISampleGrabberCB
    {
        public SampleGrabberCallback()
        {
            
        }
        int ISampleGrabberCB.BufferCB(double SampleTime, System.IntPtr pBuffer, int BufferLen)
        {
            return 0;
        }

        int ISampleGrabberCB.SampleCB(double SampleTime, IMediaSample pSample)
        {
            // A null sample returns -1, a failure HRESULT, and nothing else happens.
            if (pSample == null)
                return -1;

            int size = pSample.GetActualDataLength();
            IntPtr pointer;
            // A sample is edited only when its pointer lookup returns S_OK and it holds data. An
            // empty sample is left unchanged but is still released.
            if (pSample.GetPointer(out pointer) == 0 && size > 0)
            {
                byte[] buffer = new byte[size];
                Marshal.Copy(pointer, buffer, 0, size);

                // Assuming the sample is in YUY2 format
                // Invert Y values
                for (int i = 0; i < size; i += 2)
                {
                    // In YUY2 byte order (Y0 U Y1 V), the even offsets hold luma, so the chroma
                    // stays as it was. For example, a Y of 16 becomes 239.
                    buffer[i] = (byte)(255 - buffer[i]); // Invert Y value
                }

                // Copy back the inverted buffer
                Marshal.Copy(buffer, 0, pointer, size);
            }

            Marshal.ReleaseComObject(pSample);

            return 0; // S_OK
        }

        /// <summary>
        /// The caller supplies the graph. Most steps pass their HRESULT to checkHR with their own
        /// message.
        /// </summary>
        public static void BuildGraph(IGraphBuilder pGraph, IAMStreamConfig streamCFG)
        {
            int hr = 0;
            ICaptureGraphBuilder2 captureGraphBuilder = (ICaptureGraphBuilder2) new CaptureGraphBuilder2();
            hr = (captureGraphBuilder).SetFiltergraph(pGraph);
            checkHR(hr, "Can't SetFiltergraph");

            System.Guid CLSID_VideoCaptureSources = new System.Guid("{860BB310-5D01-11D0-BD3B-00A0C911CE86}");
            System.Guid CLSID_SampleGrabber = new System.Guid("{C1F400A0-3F08-11D3-9F0B-006008039E37}");
            IBaseFilter pUSB20Camera = CreateFilterByName("USB2.0 Camera", CLSID_VideoCaptureSources);
            hr = pGraph.AddFilter(pUSB20Camera, "USB2.0 Camera");
            IBaseFilter sampleGrabber = (IBaseFilter) Activator.CreateInstance(Type.GetTypeFromCLSID(CLSID_SampleGrabber));
            hr = pGraph.AddFilter(sampleGrabber, "SampleGrabber");
            checkHR(hr, "Can't add SampleGrabber to graph");

            hr = ((ISampleGrabber) sampleGrabber).SetCallback(new SampleGrabberCallback(), 0); // 0 selects SampleCB
            checkHR(hr, "Can't set callback.");

            AMMediaType mediaType = new AMMediaType();
            mediaType.majorType = MediaType.Video;
            mediaType.subType = MediaSubType.YUY2;
            mediaType.formatType = FormatType.VideoInfo;
            mediaType.fixedSizeSamples = true;
            // 88 is the size of a VIDEOINFOHEADER: 48 bytes of rectangles, rates and frame time,
            // plus the 40-byte BITMAPINFOHEADER.
            mediaType.formatSize = 88;
            // This matches ImageSize: 640*480*2 = 614,400 bytes in each fixed-size sample.
            mediaType.sampleSize = 640 * 480 * 2; // 640x480 frame, 2 bytes per pixel
            mediaType.temporalCompression = false;
            VideoInfoHeader vih = new VideoInfoHeader();
            vih.SrcRect = new DsRect();
            vih.TargetRect = new DsRect();
            vih.BmiHeader = new BitmapInfoHeader();
            vih.BmiHeader.Size = 40; 
            vih.BmiHeader.Width = 640; 
            vih.BmiHeader.Height = 480; 
            vih.BmiHeader.Planes = 1; 
            vih.BmiHeader.BitCount = 16; 
            vih.BmiHeader.Compression = 0x32595559; // "YUY2"
            vih.BmiHeader.ImageSize = 640 * 480 * 2; // 640x480 frame, 2 bytes per pixel
            // The header is marshalled into unmanaged memory held by formatPtr. FreeAMMediaType
            // releases it after SetFormat returns and before hr is checked.
            mediaType.formatPtr = Marshal.AllocCoTaskMem(Marshal.SizeOf(vih));
            Marshal.StructureToPtr(vih, mediaType.formatPtr, false);
            hr = ((IAMStreamConfig) GetPin(pUSB20Camera, "Capture")).SetFormat(mediaType);
            DsUtils.FreeAMMediaType(mediaType); // Free the media type after use
            checkHR(hr, "Can't set format");

            AMMediaType nullType = null;
            // A null media type leaves the two pins to agree on a format, and the format set above
            // limits the camera side.
            hr = pGraph.ConnectDirect(GetPin(pUSB20Camera, "Capture"), GetPin(sampleGrabber, "Input"), nullType);
            checkHR(hr, "Can't connect USB2.0 Camera and SampleGrabber");
            // With a null sink, RenderStream chooses and connects the downstream filters from the
            // grabber's output.
            hr = captureGraphBuilder.RenderStream(null, null, sampleGrabber, null, null);
            checkHR(hr, "Can't render video from grabber");
        }

        private static IPin GetPin(IBaseFilter pUSB20Camera, string p)
        {
            IPin pin = null;
            return pin;
        }
    }
}
