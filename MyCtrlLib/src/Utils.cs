using System.Drawing;

namespace MyCtrlLib
{
    /// <summary>
    /// Small helpers of the control library, beside those of PenTouchCommon.Utils (SEPA, …).
    /// </summary>
    public class Utils : PenTouchCommon.Utils
    {
        /// <summary>The centre point of a rectangle.</summary>
        public static PointF Center(RectangleF rect)
        {
            return new PointF(rect.X + rect.Width / 2f, rect.Y + rect.Height / 2f);
        }
    }
}
