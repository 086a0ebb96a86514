using System.Collections.Generic;
using System.Xml.Linq;

namespace ValdeFen
{
    public static partial class CNativeWIN32
    {
        /// <summary>The attributes of an XML element (the properties of an SVG element).</summary>
        public static IEnumerable<XAttribute> ToP(XElement element)
        {
            return element.Attributes();
        }
    }
}
