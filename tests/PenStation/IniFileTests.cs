/*
 * Checks SimpleStreamer's IniFile on a PenStation.ini inside a fresh temp folder. GetIniFile
 * returns the same instance for the same path, values are written per section and key, and a
 * missing value reads back as the default passed in. The folder is removed afterwards, if it
 * exists.
 */
using System;
using System.IO;
using SimpleStreamer;
using Xunit;

namespace Tests.PenStation
{
    public class IniFileTests
    {
        [Fact]
        public void Values_round_trip_per_section_and_missing_ones_give_the_default()
        {
            string dir = Path.Combine(Path.GetTempPath(), "PenStationIni" + Guid.NewGuid().ToString("N"));
            // The file lies two levels inside a folder that doesn't exist yet, so the final
            // ReadAllLines succeeds only if the writes created it.
            string path = Path.Combine(dir, "PenStation", "PenStation.ini");
            try
            {
                IniFile ini = IniFile.GetIniFile(path);
                Assert.Same(ini, IniFile.GetIniFile(path));
                Assert.Equal("PEN-A", ini.ReadValue_UTF8("PEN-A", "StrPenNick", "PEN-A"));

                ini.WriteValue_UTF8("PEN-A", "StrPenNick", "김철수");
                ini.WriteValue_UTF8("PEN-B", "SortOrder", "10");
                ini.WriteValue_UTF8("PEN-A", "SortOrder", "0");
                // Rewriting StrPenNick replaces its line in place. The value itself contains '='
                // and reads back whole, so only the first '=' separates key from value.
                ini.WriteValue_UTF8("PEN-A", "StrPenNick", "철수=1");

                Assert.Equal("철수=1", ini.ReadValue_UTF8("PEN-A", "StrPenNick", ""));
                // The plain reader (used when a pen is listed) must not garble what the UTF-8 writer wrote.
                Assert.Equal("철수=1", ini.ReadValue("PEN-A", "StrPenNick", ""));
                Assert.Equal("0", ini.ReadValue_UTF8("PEN-A", "SortOrder", ""));
                Assert.Equal("10", ini.ReadValue_UTF8("PEN-B", "SortOrder", ""));
                Assert.Equal("4", ini.ReadValue_UTF8("PEN-B", "PenColorIdx", "4"));
                Assert.Equal("", ini.ReadValue_UTF8("Class_1A", "PEN-A", ""));
                // Sections and keys keep the order of their first write, with one line for each
                // key.
                Assert.Equal(new[] { "[PEN-A]", "StrPenNick=철수=1", "SortOrder=0", "[PEN-B]", "SortOrder=10" }, File.ReadAllLines(path));
            }
            finally
            {
                if (Directory.Exists(dir))
                {
                    Directory.Delete(dir, true);
                }
            }
        }
    }
}
