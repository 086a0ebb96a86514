/*
 * Exercises IniAPI.IniFile on a temp file of its own for each test, deleted in Dispose. Reading a
 * missing file, section or key gives an empty string. WriteValue replaces a key only inside its
 * own section, matching section and key names regardless of case, and adds keys that are missing.
 */
using System;
using System.IO;
using IniAPI;
using Xunit;

namespace Tests.ValdeFen
{
    /// <summary>
    /// env.ini as App reads it at start (Default/RunAsAdmin) and as the RunAsAdmin setting writes
    /// it, through IniAPI.IniFile.
    /// </summary>
    public class IniFileTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance of the class for each test, so every test gets its own file
        /// name.
        /// </summary>
        private readonly string path = Path.Combine(Path.GetTempPath(), "ValdeFenTests_" + Guid.NewGuid().ToString("N") + ".ini");

        public void Dispose()
        {
            // File.Delete does nothing when the file was never created.
            File.Delete(path);
        }

        [Fact]
        public void RunAsAdminWrittenIsReadBackAtStart()
        {
            new IniFile(path).WriteValue("Default", "RunAsAdmin", "False");

            Assert.Equal("False", new IniFile(path).ReadValue("Default", "RunAsAdmin"));
        }

        [Fact]
        public void MissingFileSectionOrKeyReadsEmpty()
        {
            IniFile ini = new IniFile(path);
            Assert.Equal("", ini.ReadValue("Default", "RunAsAdmin"));

            File.WriteAllLines(path, new[] { "[Other]", "RunAsAdmin=True", "[Default]", "Something=1" });
            // RunAsAdmin exists only under [Other], so reading it from [Default] must not fall
            // through to another section.
            Assert.Equal("", ini.ReadValue("Default", "RunAsAdmin"));
            Assert.Equal("", ini.ReadValue("Missing", "Something"));
        }

        [Fact]
        public void RewriteReplacesTheKeyOfItsSectionOnly()
        {
            // The target section is written in lower case and its key has spaces around '=', so
            // matching has to ignore case and trim.
            File.WriteAllLines(path, new[] { "; settings", "[Other]", "RunAsAdmin=True", "", "[default]", "runasadmin = True", "Keep=1" });
            IniFile ini = new IniFile(path);

            ini.WriteValue("Default", "RunAsAdmin", "False");
            ini.WriteValue("Default", "Added", "2");

            // Section lookup ignores case, so "DEFAULT" finds [default].
            Assert.Equal("False", ini.ReadValue("DEFAULT", "RunAsAdmin"));
            Assert.Equal("True", ini.ReadValue("Other", "RunAsAdmin"));
            Assert.Equal("1", ini.ReadValue("Default", "Keep"));
            Assert.Equal("2", ini.ReadValue("Default", "Added"));
            // One entry in [Other] and one, replaced, in [default].
            Assert.Equal(2, Array.FindAll(File.ReadAllLines(path), l => l.Trim().StartsWith("runasadmin", StringComparison.OrdinalIgnoreCase)).Length);
        }
    }
}
