using System.Drawing;
using System.IO;

namespace MyCtrlLib
{
    /// <summary>
    /// Small helpers of the control library.
    /// </summary>
    public static partial class Utils
    {
        /// <summary>The path separator of file paths ("\" on Windows).</summary>
        public static readonly string SEPA = Path.DirectorySeparatorChar.ToString();

        /// <summary>The centre point of a rectangle.</summary>
        public static PointF Center(RectangleF rect)
        {
            return new PointF(rect.X + rect.Width / 2f, rect.Y + rect.Height / 2f);
        }
    }
}
