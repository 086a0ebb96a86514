using System;
using System.Runtime.InteropServices;
using DirectShowLib;

namespace MyCtrlLib
{
    public partial class SampleGrabberCallback
    {
        /// <summary>
        /// Throws with the message when the HRESULT reports a failure (negative value).
        /// </summary>
        static void checkHR(int hr, string msg)
        {
            if (hr < 0)
                throw new COMException(msg, hr);
        }

        /// <summary>
        /// Creates the filter of the device of that category whose friendly name matches, or
        /// returns null when there is none.
        /// </summary>
        static IBaseFilter CreateFilterByName(string filterName, Guid category)
        {
            foreach (DsDevice device in DsDevice.GetDevicesOfCat(category))
            {
                if (device.Name == filterName)
                {
                    Guid iid = typeof(IBaseFilter).GUID;
                    object source;
                    device.Mon.BindToObject(null, null, ref iid, out source);
                    return (IBaseFilter)source;
                }
            }
            return null;
        }
    }
}
