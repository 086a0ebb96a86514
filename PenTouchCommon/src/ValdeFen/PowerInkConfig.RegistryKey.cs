namespace ValdeFen
{
    public static partial class PowerInkConfig
    {
        /// <summary>The program's registry key (under HKCU) that setStrkey handed over.</summary>
        internal static string StrKey
        {
            get { return strKey; }
        }
    }
}
