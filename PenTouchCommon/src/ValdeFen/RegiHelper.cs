namespace ValdeFen
{
    /// <summary>
    /// Settings of the screen board (MyScreenBoardControl), kept in the registry under
    /// PowerInkConfig's key: its pen width and the background image of each colour tab ("" = none).
    /// </summary>
    public partial class RegiHelper
    {
        /// <summary>
        /// The instance holds no state. Every property access reads or writes the registry.
        /// </summary>
        public static RegiHelper Instance { get; } = new RegiHelper();

        public int PenWidthS
        {
            // The first read stores 3.
            get { return System.Convert.ToInt32(PowerInkConfig.ReadOrInit("PenWidthS", 3)); }
            set { PowerInkConfig.Write("PenWidthS", value); }
        }

        /// <summary>
        /// A null is written as "", so an image name set here reads back as "" rather than null.
        /// </summary>
        public string ScreenBoardPurple { get { return Image("ScreenBoardPurple"); } set { PowerInkConfig.Write("ScreenBoardPurple", value ?? ""); } }
        public string ScreenBoardCobaltBlue { get { return Image("ScreenBoardCobaltBlue"); } set { PowerInkConfig.Write("ScreenBoardCobaltBlue", value ?? ""); } }
        public string ScreenBoardBlue { get { return Image("ScreenBoardBlue"); } set { PowerInkConfig.Write("ScreenBoardBlue", value ?? ""); } }
        public string ScreenBoardGreen { get { return Image("ScreenBoardGreen"); } set { PowerInkConfig.Write("ScreenBoardGreen", value ?? ""); } }
        public string ScreenBoardYellow { get { return Image("ScreenBoardYellow"); } set { PowerInkConfig.Write("ScreenBoardYellow", value ?? ""); } }
        public string ScreenBoardOrange { get { return Image("ScreenBoardOrange"); } set { PowerInkConfig.Write("ScreenBoardOrange", value ?? ""); } }

        static string Image(string name)
        {
            // The cast assumes a string value. A non-string value stored under the same name makes
            // it throw InvalidCastException.
            return (string)PowerInkConfig.ReadOrInit(name, "");
        }
    }
}
