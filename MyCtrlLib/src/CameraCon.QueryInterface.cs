using System;
using System.Runtime.InteropServices;

namespace MyCtrlLib
{
    public partial class CameraCon
    {
        /// <summary>
        /// Leaves every interface query to the runtime's own handling.
        /// </summary>
        CustomQueryInterfaceResult ICustomQueryInterface.GetInterface(ref Guid iid, out IntPtr ppv)
        {
            ppv = IntPtr.Zero;
            return CustomQueryInterfaceResult.NotHandled;
        }
    }
}
