using System.Globalization;
using System.Reflection;
using System.Threading;
using Localization;
using Xunit;

namespace Tests.ValdeFen
{
    /// <summary>The language dictionary App loads at start (LocaleDic.LangLib) through LocalizationManager.</summary>
    public class LocalizationTests
    {
        [Fact]
        public void TextIsLookedUpInTheDictionaryApploads()
        {
            ILocalizationProvider provider = new ResourceFileProvider("LocaleDic.LangLib", Assembly.Load("LocaleDic"));
            CultureInfo saved = Thread.CurrentThread.CurrentUICulture;
            try
            {
                // A language without its own texts falls back to the neutral (English) ones.
                LocalizationManager.CurrentCulture = new CultureInfo("ko-KR");
                Assert.Equal("ko-KR", Thread.CurrentThread.CurrentUICulture.Name);

                string text = (string)provider.GetValue("Msg.RunAsAdminLeftQuestion");
                Assert.Contains("administrator", text);
                Assert.Null(provider.GetValue("No.Such.Key"));
            }
            finally
            {
                LocalizationManager.CurrentCulture = saved;
            }
        }
    }
}
