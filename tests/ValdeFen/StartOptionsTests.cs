using System;
using System.IO;
using PenTouchCommon;
using Xunit;

namespace Tests.ValdeFen
{
    /// <summary>
    /// The command line ValdeFen.exe starts with (App.Args, read by the main window into Cmd).
    /// Cmd is shared state, so this runs in the collection of the other tests that read it.
    /// </summary>
    [Collection("PenTouchCommon COM port")]
    public class StartOptionsTests : IDisposable
    {
        private readonly string file = Path.GetTempFileName();

        public void Dispose()
        {
            File.Delete(file);
            Cmd.CmdOpen = "";
            Cmd.firstBoardMode = MYBOARD_MODE.DESKTOP;
            Cmd.useFirstDoc = false;
            Cmd.CmdLog = false;
            Cmd.CmdNoUpdate = false;
        }

        [Fact]
        public void OptionsSetTheStartState()
        {
            // App.Args holds the arguments only: the first one is read too.
            Cmd.Parse(new[] { "\"" + file + "\"", "/mode:Board", "/firstdoc", "/LOG", "/noupdate", "/runas:true" });

            Assert.Equal(file, Cmd.CmdOpen);
            Assert.Equal(MYBOARD_MODE.BOARD, Cmd.firstBoardMode);
            Assert.True(Cmd.useFirstDoc);
            Assert.True(Cmd.CmdLog);
            Assert.True(Cmd.CmdNoUpdate);
        }

        [Fact]
        public void UnknownValuesOtherModesAndMissingFilesChangeNothing()
        {
            Cmd.Parse(new[] { "/mode:sideways", "/mode:7", "/mode:HLINE_MODE", Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) });

            Assert.Equal("", Cmd.CmdOpen);
            Assert.Equal(MYBOARD_MODE.DESKTOP, Cmd.firstBoardMode);
        }
    }
}
