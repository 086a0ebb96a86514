/*
 * Holds one device's serial, id, connection direction, last X/Y position and down flag; the
 * constructor starts each device at (0,0) with down false.
 */
using System;

namespace SimpleStreamer
{
    public class PGDevice
    {
        PenHubPenList.ENUM_CON_DIR ConDir;
        public int penid;
        public String deviceSerial;
        public int currentX;
        public int currentY;
        public bool down;
        public PGDevice(String deviceSerial, String pen_type, int _pid, PenHubPenList.ENUM_CON_DIR condir)
        {
            this.deviceSerial = deviceSerial;
            currentX = 0;
            currentY = 0;
            down = false;
            penid = _pid;
            ConDir = condir;
        }
    }
}
