using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Threading;

namespace Localization
{
    /// <summary>Gives the text (or other value) for a key in the current culture.</summary>
    public interface ILocalizationProvider
    {
        object GetValue(string key);
    }

    /// <summary>
    /// Reads values from the .resources of an assembly (e.g. "LocaleDic.LangLib" in LocaleDic),
    /// in LocalizationManager.CurrentCulture, falling back to the neutral resources.
    /// </summary>
    public class ResourceFileProvider : ILocalizationProvider
    {
        private readonly ResourceManager resourceManager;

        public ResourceFileProvider(string baseName, Assembly assembly)
        {
            resourceManager = new ResourceManager(baseName, assembly);
        }

        public object GetValue(string key)
        {
            return resourceManager.GetObject(key, LocalizationManager.CurrentCulture);
        }
    }

    /// <summary>
    /// The program's language: the provider of texts, the cultures offered (in the order App adds
    /// them: their index is the saved language index) and the current one.
    /// </summary>
    public static class LocalizationManager
    {
        private static CultureInfo currentCulture = CultureInfo.CurrentUICulture;

        public static ILocalizationProvider LocalizationProvider { get; set; }

        public static List<CultureInfo> SupportedCultures { get; } = new List<CultureInfo>();

        /// <summary>Setting it also makes it the UI culture of the calling (UI) thread.</summary>
        public static CultureInfo CurrentCulture
        {
            get { return currentCulture; }
            set
            {
                currentCulture = value;
                Thread.CurrentThread.CurrentUICulture = value;
            }
        }
    }
}
