/*
 * Implements DirectShow filter and camera-control interfaces on CameraCon. The explicit
 * IAMCameraControl.Get sets both out values to defaults and reports that reading is unimplemented.
 */
using DirectShowLib;
using System.Runtime.InteropServices;

namespace MyCtrlLib
{
    /// <summary>
    /// CameraCon
    /// </summary>
    public partial class CameraCon : IAMCameraControl, IBaseFilter, IMediaFilter, IPersist, ICustomQueryInterface
    {

        int IAMCameraControl.Get(CameraControlProperty Property, out int lValue, out CameraControlFlags Flags)
        {
            lValue = 0;
            Flags = CameraControlFlags.None;
            return unchecked((int)0x80004001); // E_NOTIMPL
        }
    }
}
