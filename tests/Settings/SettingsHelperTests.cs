using System.Collections;
using PenTouchCommon;
using Xunit;

namespace Tests.Settings
{
    // The helpers behind the settings window's saved passwords, web-service replies and usage report.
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

        [Theory]
        [InlineData("not base64 !")]
        [InlineData("")]
        [InlineData("AAAA")]
        public void DecryptingDamagedTextGivesEmpty(string text)
        {
            Assert.Equal("", UtilCrypto.DecryptStringAES(text, "a"));
        }

        [Fact]
        public void ServiceReplyDecodesToTablesAndLists()
        {
            bool ok = false;
            object o = JSON.JsonDecode(" {\"response_flag\":\"SUCCESS\",\"res\":{\"user_id\":\"kim\",\"user_tokenlife\":\"2\","
                + "\"user_photo\":[{\"book_name\":\"B \\u00e9\\n\",\"wr_id\":12},true,null,-1.5e1]}} ", ref ok);
            Assert.True(ok);
            Hashtable res = (Hashtable)((Hashtable)o)["res"];
            Assert.Equal("SUCCESS", ((Hashtable)o)["response_flag"]);
            Assert.Equal("kim", res["user_id"]);
            ArrayList photos = (ArrayList)res["user_photo"];
            Assert.Equal(4, photos.Count);
            Assert.Equal("B \u00e9\n", ((Hashtable)photos[0])["book_name"]);
            Assert.Equal("12", ((Hashtable)photos[0])["wr_id"].ToString());
            Assert.Equal(true, photos[1]);
            Assert.Null(photos[2]);
            Assert.Equal(-15.0, photos[3]);

            ok = false;
            Assert.Empty((ArrayList)JSON.JsonDecode("[]", ref ok));
            Assert.True(ok);
        }

        [Theory]
        [InlineData("")]
        [InlineData("{\"a\":1")]
        [InlineData("{\"a\" 1}")]
        [InlineData("[1,2]x")]
        [InlineData("\"open")]
        [InlineData("<html>error</html>")]
        public void MalformedReplySetsTheFlagFalse(string text)
        {
            bool ok = true;
            Assert.Null(JSON.JsonDecode(text, ref ok));
            Assert.False(ok);
        }

        [Fact]
        public void HashIsTheMd5OfTheText()
        {
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", CGUIDMake.GetHash("abc"));
            Assert.NotEqual(CGUIDMake.GetHash("4Hx202403151030"), CGUIDMake.GetHash("4Hx202403151040"));
        }
    }
}
