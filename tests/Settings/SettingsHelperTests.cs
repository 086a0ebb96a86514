using System;
using Microsoft.Win32;
using PenTouchCommon;
using ValdeFen;
using Xunit;

namespace Tests.Settings
{
    // The saved passwords of the settings window (mail, FTP, EDMS, OtherNote) are kept AES-encrypted under Data.authCode.
    public class SettingsHelperTests
    {
        [Fact]
        public void SavedPasswordRoundTripsOnlyUnderItsKey()
        {
            string stored = UtilCrypto.EncryptStringAES("pässword 1", "a");
            Assert.NotEqual("pässword 1", stored);
            Assert.Equal("pässword 1", UtilCrypto.DecryptStringAES(stored, "a"));
            Assert.Equal("", UtilCrypto.DecryptStringAES(stored, "b"));
        }
    }

    /// <summary>
    /// The WebRTC settings the A03 menu's button reads from RegHelperCom, kept by the settings
    /// window: they hold from the program's start, before the window has been opened. Shares the
    /// collection of the other tests that move PowerInkConfig's key.
    /// </summary>
    [Collection("PenTouchCommon COM port")]
    public class WebRTCSettingsTests : IDisposable
    {
        private readonly string testKey = "Software\\ValdeFenTests\\" + Guid.NewGuid().ToString("N");

        public WebRTCSettingsTests()
        {
            PowerInkConfig.setStrkey(testKey);
        }

        public void Dispose()
        {
            Registry.CurrentUser.DeleteSubKeyTree(testKey, false);
        }

        [Fact]
        public void WebRTCAddressAndBrowserAreTheKeptSettings()
        {
            using (RegistryKey rk = Registry.CurrentUser.CreateSubKey(testKey))
            {
                rk.SetValue("UserWebRTC_URL", "https://meeting.invalid/room");
                rk.SetValue("WebRTCBrowserPath", @"C:\Browser\browser.exe");
            }

            RegHelperCom com = RegHelperCom.Instance;
            Assert.Equal("https://meeting.invalid/room", com.UserWebRTC_URL);
            Assert.Equal(@"C:\Browser\browser.exe", com.WebRTCBrowserPath);
        }
    }
}
