using DirectShowLib;
using System.Runtime.InteropServices;

namespace MyCtrlLib
{
    /// <summary>
    /// CameraCon
    /// </summary>
    public partial class CameraCon : IAMCameraControl, IBaseFilter, IMediaFilter, IPersist, ICustomQueryInterface
    {

        /// <summary>
        /// This is an explicit interface implementation, so it can only be reached through an
        /// IAMCameraControl reference.
        /// </summary>
        int IAMCameraControl.Get(CameraControlProperty Property, out int lValue, out CameraControlFlags Flags)
        {
            IAMCameraControl iAMCamera = this;
            return iAMCamera.Get(Property, out lValue, out Flags);
        }
    }
}
