// Stand-in for the Hancom HWP word processor's ActiveX control (HWPCONTROLLib and its Windows Forms wrapper
// AxHWPCONTROLLib). The control is part of a host program that cannot be had here, so this is a plain
// stand-in with only the members ValdeFen calls: the control can be placed on a form, and every call that
// needs the word processor fails the way an unregistered ActiveX control does (COMException 0x80040154),
// which the callers catch and report.
using System;
using System.Runtime.InteropServices;

namespace HWPCONTROLLib
{
    public interface DHwpParameterSet
    {
        void SetItem(string itemID, object value);
    }

    public interface DHwpAction
    {
        object CreateSet();
        void GetDefault(object param);
        bool Execute(object param);
    }
}

namespace AxHWPCONTROLLib
{
    public class AxHwpCtrl : System.Windows.Forms.Control
    {
        private static COMException NotInstalled()
        {
            return new COMException("The HWP control (HWPCONTROLLib.HwpCtrl) is not registered: 80040154 Class not registered.", unchecked((int)0x80040154));
        }

        public bool RegisterModule(string moduleType, object moduleData) { throw NotInstalled(); }

        public bool Open(string filename) { throw NotInstalled(); }

        public object CreateAction(string actID) { throw NotInstalled(); }

        public int PageCount { get { throw NotInstalled(); } }
    }
}
