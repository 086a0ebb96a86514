namespace MyCtrlLib
{
    /// <summary>
    /// Window system helpers of the control library.
    /// </summary>
    public static partial class WinUtil
    {
        /// <summary>The mouse cursor position in screen pixels.</summary>
        public static System.Drawing.Point GetMousePosition()
        {
            return System.Windows.Forms.Cursor.Position;
        }
    }
}
