using System;
using Microsoft.Win32;
using powerRecorder;
using Xunit;

namespace Tests.PowerRecorder
{
    /// <summary>
    /// The recorder's settings in the registry (Mono keeps one per user). Each test works on a
    /// key of its own and deletes it afterwards.
    /// </summary>
    [Collection("PowerRecorder registry")]
    public class RegHelperTests : IDisposable
    {
        private readonly string savedKey = RegHelper.strKey;
        private readonly string testKey = "Software\\PowerRecorderTests\\" + Guid.NewGuid().ToString("N");

        public RegHelperTests()
        {
            RegHelper.strKey = testKey;
        }

        public void Dispose()
        {
            Registry.CurrentUser.DeleteSubKeyTree(testKey, false);
            RegHelper.strKey = savedKey;
        }

        [Fact]
        public void SavedSettingsReadBackAfterRestart()
        {
            RegHelper.Container = "wmv";
            RegHelper.fps = 15;
            RegHelper.ScreenAll = false;
            RegHelper.CursorTrace = true;
            RegHelper.InputArea = "1280 x 720 HDTV";
            RegHelper.WatermarkLocation = OhSoft.SDK.ScreenCamcoder.WatermarkLocation.WatermarkCenter;
            RegHelper.posX = -1920;

            Assert.Equal("wmv", RegHelper.Container);
            Assert.Equal(15, RegHelper.fps);
            Assert.False(RegHelper.ScreenAll);
            Assert.True(RegHelper.CursorTrace);
            Assert.Equal("1280 x 720 HDTV", RegHelper.InputArea);
            Assert.Equal(5, RegHelper.WatermarkLocation);
            Assert.Equal(-1920, RegHelper.posX);
        }

        [Fact]
        public void UnsavedOrDamagedValuesGiveTheDefaultsReadProfileExpects()
        {
            // ReadProfile shows an error for a watermark location outside 1..9 and picks the
            // screen preset only for an empty area, so the first start must read these.
            Assert.Equal(9, RegHelper.WatermarkLocation);
            Assert.Equal("", RegHelper.InputArea);
            Assert.Equal(30, RegHelper.fps);
            // An output size never saved must be no number, so that the record size is used.
            Assert.Equal("", RegHelper.ResizeWidth);
            Assert.Equal("", RegHelper.ResizeHeight);

            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(testKey))
            {
                key.SetValue("fps", "fast");
                key.SetValue("ScreenAll", "maybe");
            }
            Assert.Equal(30, RegHelper.fps);
            Assert.True(RegHelper.ScreenAll);
        }

        [Fact]
        public void ContainsNameIgnoresCase()
        {
            // PowerRecorderMain_Load asks for "folder"; the value is saved as "Folder".
            Assert.False(RegHelper.GetContainsName("folder"));
            RegHelper.Folder = "/tmp";
            Assert.True(RegHelper.GetContainsName("folder"));
        }
    }

    [Collection("PowerRecorder registry")]
    public class RegHelperSrcTests
    {
        private const string LAYERS = "Software\\Microsoft\\Windows NT\\CurrentVersion\\AppCompatFlags\\Layers";

        [Fact]
        public void HighDpiFlagIsFoundOnlyAsAWholeLayerOfThatExe()
        {
            string exe = "C:\\Test\\" + Guid.NewGuid().ToString("N") + ".exe";
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(LAYERS))
            {
                try
                {
                    Assert.False(RegHelperSrc.HighDPINotApply(exe, "HIGHDPIAWARE"));
                    key.SetValue(exe, "~ RUNASADMIN HIGHDPIAWARE");
                    Assert.True(RegHelperSrc.HighDPINotApply(exe, "HIGHDPIAWARE"));
                    key.SetValue(exe, "~ NOHIGHDPIAWARENESS");
                    Assert.False(RegHelperSrc.HighDPINotApply(exe, "HIGHDPIAWARE"));
                }
                finally
                {
                    key.DeleteValue(exe, false);
                }
            }
        }
    }
}
