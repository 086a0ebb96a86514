using System.Windows.Media;

namespace ValdeFen
{
    /// <summary>
    /// Settings of the control library: the seven recent custom colours of ColorPickerCtrl, kept in
    /// the registry under PowerInkConfig's key as "#AARRGGBB" text. An unset colour is white.
    /// </summary>
    public partial class RegiHelperCtrl
    {
        public static RegiHelperCtrl Instance { get; } = new RegiHelperCtrl();

        public Color RegColor1 { get { return Get("RegColor1"); } set { Set("RegColor1", value); } }
        public Color RegColor2 { get { return Get("RegColor2"); } set { Set("RegColor2", value); } }
        public Color RegColor3 { get { return Get("RegColor3"); } set { Set("RegColor3", value); } }
        public Color RegColor4 { get { return Get("RegColor4"); } set { Set("RegColor4", value); } }
        public Color RegColor5 { get { return Get("RegColor5"); } set { Set("RegColor5", value); } }
        public Color RegColor6 { get { return Get("RegColor6"); } set { Set("RegColor6", value); } }
        public Color RegColor7 { get { return Get("RegColor7"); } set { Set("RegColor7", value); } }

        /// <summary>
        /// A stored text that is not a colour gives white.
        /// </summary>
        static Color Get(string name)
        {
            string text = (string)PowerInkConfig.ReadOrInit(name, Colors.White.ToString());
            try
            {
                return (Color)ColorConverter.ConvertFromString(text);
            }
            catch (System.FormatException)
            {
                return Colors.White;
            }
        }

        static void Set(string name, Color value)
        {
            PowerInkConfig.Write(name, value.ToString());
        }
    }
}
