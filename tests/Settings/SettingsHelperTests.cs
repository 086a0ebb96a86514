using PenTouchCommon;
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
}
