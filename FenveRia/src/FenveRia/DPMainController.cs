namespace FenveRia
{
    /// <summary>
    /// The pen engine's codes as PenStation hands them on: pen type, pen tip type and error code.
    /// The Bluetooth gateway path (BTClientAPController) passes its own fixed values of each.
    /// </summary>
    public class DPMainController
    {
        public enum DP_PenType : byte
        {
        }

        public enum DP_PenTipType : byte
        {
        }

        public enum DP_PenErrorCode : int
        {
        }
    }
}
