using global::ValdeFen;
using Xunit;

namespace Tests.ValdeFen
{
    /// <summary>
    /// Values the board works with: the packed background colour of the undo items, and the
    /// numbers read from settings and whiteboard files.
    /// </summary>
    public class BoardValueTests
    {
        [Fact]
        public void BackgroundColorsAreEqualByValueAndType()
        {
            // unchecked lets an ARGB literal above int.MaxValue become a negative int.
            DrawBackgroundColor blue = new DrawBackgroundColor(unchecked((int)0xFF1E90FF));

            Assert.True(blue.equals(new DrawBackgroundColor(unchecked((int)0xFF1E90FF))));
            Assert.Equal(blue.GetHashCode(), new DrawBackgroundColor(unchecked((int)0xFF1E90FF)).GetHashCode());
            // Only the alpha byte differs (0x80 against 0xFF), and that is enough to make the
            // colours unequal.
            Assert.False(blue.equals(new DrawBackgroundColor(unchecked((int)0x801E90FF))));
            Assert.False(blue.equals(null));
            // A string with the same text is still not equal, because equals also checks the type.
            Assert.False(blue.equals("0xFF1E90FF"));

            blue.setBackgroundColor(0);
            Assert.Equal(0, blue.getBackgroundColor());
        }

        [Fact]
        public void NumbersAreReadWithAPointWhateverTheCulture()
        {
            System.Globalization.CultureInfo saved = System.Threading.Thread.CurrentThread.CurrentCulture;
            try
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                // In de-DE the comma is the decimal separator, so reading "1.5" as 1.5 shows an
                // invariant parse. The surrounding spaces in " -2 " are also accepted.
                Assert.Equal(1.5, PenTouchCommon.Utils.ToDouble("1.5", 0));
                Assert.Equal(-2, PenTouchCommon.Utils.ToDouble(" -2 ", 0));
                // Text that can't be parsed, and null, give back the default passed as the second
                // argument.
                Assert.Equal(7, PenTouchCommon.Utils.ToDouble("abc", 7));
                Assert.Equal(7, PenTouchCommon.Utils.ToDouble(null, 7));

                // Sizes in SVG/IWB files carry a unit.
                Assert.Equal(12.5, CNativeWIN32.ToDouble("12.5px", 10));
                // A unit with no number in front falls back to the default.
                Assert.Equal(10, CNativeWIN32.ToDouble("px", 10));
                Assert.Equal(10, CNativeWIN32.ToDouble("", 10));
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = saved;
            }
        }

        [Fact]
        public void CrashLogListsProcessesLargestFirst()
        {
            System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string> { "5|a", "120|b", "x|c", "17|d" };

            // Entries sort by the number before '|' from largest to smallest, and "x", which has
            // no number, is expected last.
            list.Sort(PenTouchCommon.Utils.SortNumberDesending);

            Assert.Equal(new[] { "120|b", "17|d", "5|a", "x|c" }, list);
        }
    }
}
