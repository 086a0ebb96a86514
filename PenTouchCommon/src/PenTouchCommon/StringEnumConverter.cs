using System.Collections.Generic;

namespace PenTouchCommon
{
    /// <summary>
    /// Maps string codes to enumEraserThickness values. A code that was never added converts to
    /// -1, which is no member.
    /// </summary>
    public class StringEnumConverter
    {
        private readonly Dictionary<string, int> map = new Dictionary<string, int>();

        public void add(string key, int value)
        {
            map[key] = value;
        }

        public enumEraserThickness Convert(string key)
        {
            int value;
            if (key != null && map.TryGetValue(key, out value))
                return (enumEraserThickness)value;
            return (enumEraserThickness)(-1);
        }
    }
}
