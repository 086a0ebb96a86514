/*
 * Keeps each recorder setting as one named value under a single per-user registry key and exposes
 * it as a static property whose getter turns the stored value back into its type. Every access
 * opens the key again through CreateSubKey, so the key is created on first use and nothing is
 * cached: a write is seen by the very next read. Getters go through GetValue and then GetString,
 * GetInt or GetBool. The typed readers fall back to the default both when the name is missing and
 * when the stored text does not parse.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;

namespace powerRecorder
{
    /// <summary>
    /// The recorder's settings, one value each under HKEY_CURRENT_USER\Software\PowerRecorder.
    /// A value that was never saved reads as its default.
    /// </summary>
    public static class RegHelper
    {
        /// <summary>
        /// Path relative to HKEY_CURRENT_USER; every getter, setter and GetContainsName builds on
        /// it, so changing it moves all settings at once.
        /// </summary>
        public static string strKey = "Software\\PowerRecorder";

        private static object GetValue(string name, object defaultValue)
        {
            // CreateSubKey rather than OpenSubKey, so a first read on a new profile finds an empty
            // key and returns the default instead of a null key.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(strKey))
            {
                return key.GetValue(name, defaultValue);
            }
        }

        /// <summary>
        /// An int is stored as a number, a string as text, and a bool as its text "True" or
        /// "False", which GetBool parses back.
        /// </summary>
        private static void SetValue(string name, object value)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(strKey))
            {
                key.SetValue(name, value);
            }
        }

        /// <summary>
        /// Returns the stored text unchanged; no parsing or range check is done on string settings.
        /// </summary>
        private static string GetString(string name, string defaultValue)
        {
            return Convert.ToString(GetValue(name, defaultValue));
        }

        private static int GetInt(string name, int defaultValue)
        {
            int value;
            // Parses via text so a stored number and a stored string both work. Example: fps saved
            // as 60 gives "60" and then 60; a value "abc" fails TryParse and gives 30; a missing
            // name gives the default 30.
            return int.TryParse(Convert.ToString(GetValue(name, defaultValue)), out value) ? value : defaultValue;
        }

        private static bool GetBool(string name, bool defaultValue)
        {
            bool value;
            // A bool saved by the setter reads back as "True" or "False"; any other text, such as
            // "yes", gives the default.
            return bool.TryParse(Convert.ToString(GetValue(name, defaultValue)), out value) ? value : defaultValue;
        }

        /// <summary>Whether a value of that name was saved; names compare case-insensitively.</summary>
        public static bool GetContainsName(string name)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(strKey))
            {
                // The comparison ignores case, so "FPS" matches a value saved as "fps".
                return key.GetValueNames().Any(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase));
            }
        }

        public static string Container { get { return GetString("Container", "mp4"); } set { SetValue("Container", value); } }
        public static int fps { get { return GetInt("fps", 30); } set { SetValue("fps", value); } }
        public static int inputMargin { get { return GetInt("inputMargin", 0); } set { SetValue("inputMargin", value); } }
        public static int InputAreaId { get { return GetInt("InputAreaId", -1); } set { SetValue("InputAreaId", value); } }
        public static bool ScreenAll { get { return GetBool("ScreenAll", true); } set { SetValue("ScreenAll", value); } }
        public static int ScreenId { get { return GetInt("ScreenId", 0); } set { SetValue("ScreenId", value); } }
        public static bool CursorTrace { get { return GetBool("CursorTrace", false); } set { SetValue("CursorTrace", value); } }
        public static bool SameInputSize { get { return GetBool("SameInputSize", true); } set { SetValue("SameInputSize", value); } }
        public static bool DisplayGuideline { get { return GetBool("DisplayGuideline", true); } set { SetValue("DisplayGuideline", value); } }
        public static string InputArea { get { return GetString("InputArea", ""); } set { SetValue("InputArea", value); } }
        public static string ResizePreset { get { return GetString("ResizePreset", ""); } set { SetValue("ResizePreset", value); } }
        /// <summary>The record size; by default the primary screen's.</summary>
        public static string InputAreaWidth { get { return GetString("InputAreaWidth", "" + Screen.PrimaryScreen.Bounds.Width); } set { SetValue("InputAreaWidth", value); } }
        /// <summary>
        /// The default is recomputed on each read from the current primary screen, even when a
        /// value is saved, since the argument is built before the lookup. On a 1920 x 1080 primary
        /// screen an unsaved pair reads "1920" and "1080"; once saved, the stored text wins.
        /// </summary>
        public static string InputAreaHeight { get { return GetString("InputAreaHeight", "" + Screen.PrimaryScreen.Bounds.Height); } set { SetValue("InputAreaHeight", value); } }
        /// <summary>The output size; empty by default, so that the record size is used.</summary>
        public static string ResizeWidth { get { return GetString("ResizeWidth", ""); } set { SetValue("ResizeWidth", value); } }
        public static string ResizeHeight { get { return GetString("ResizeHeight", ""); } set { SetValue("ResizeHeight", value); } }
        public static string CodecTypeMp4 { get { return GetString("CodecTypeMp4", ""); } set { SetValue("CodecTypeMp4", value); } }
        public static string CodecTypeWmv { get { return GetString("CodecTypeWmv", ""); } set { SetValue("CodecTypeWmv", value); } }
        public static string CodecTypeAvi { get { return GetString("CodecTypeAvi", ""); } set { SetValue("CodecTypeAvi", value); } }
        /// <summary>
        /// Read as an int; a missing or unparsable value gives 100.
        /// </summary>
        public static int TbVideoQuality { get { return GetInt("TbVideoQuality", 100); } set { SetValue("TbVideoQuality", value); } }
        public static bool SoundSystem { get { return GetBool("SoundSystem", true); } set { SetValue("SoundSystem", value); } }
        public static bool SoundMicrophone { get { return GetBool("SoundMicrophone", true); } set { SetValue("SoundMicrophone", value); } }
        public static string Microphone { get { return GetString("Microphone", ""); } set { SetValue("Microphone", value); } }
        /// <summary>
        /// Unlike the other string settings, this one defaults to non-empty text.
        /// </summary>
        public static string MicrophoneInputSource { get { return GetString("MicrophoneInputSource", "Stereo Channel"); } set { SetValue("MicrophoneInputSource", value); } }
        public static bool UseWatermark { get { return GetBool("UseWatermark", false); } set { SetValue("UseWatermark", value); } }
        /// <summary>1 to 9, from the top left to the bottom right.</summary>
        public static int WatermarkLocation { get { return GetInt("WatermarkLocation", 9); } set { SetValue("WatermarkLocation", value); } }
        /// <summary>
        /// Opacity and both margins are kept as text, so callers must parse them; the defaults are
        /// "100" and "0".
        /// </summary>
        public static string WatermarkOpacity { get { return GetString("WatermarkOpacity", "100"); } set { SetValue("WatermarkOpacity", value); } }
        public static string WatermarkMargin1 { get { return GetString("WatermarkMargin1", "0"); } set { SetValue("WatermarkMargin1", value); } }
        public static string WatermarkMargin2 { get { return GetString("WatermarkMargin2", "0"); } set { SetValue("WatermarkMargin2", value); } }
        public static string watermarkFilePath { get { return GetString("watermarkFilePath", ""); } set { SetValue("watermarkFilePath", value); } }
        /// <summary>Top left of the record area, in pixels.</summary>
        public static int posX { get { return GetInt("posX", 0); } set { SetValue("posX", value); } }
        /// <summary>
        /// Like posX, read as an int that falls back to 0 when the value is missing or does not
        /// parse.
        /// </summary>
        public static int posY { get { return GetInt("posY", 0); } set { SetValue("posY", value); } }
        /// <summary>The folder the videos go to without asking; nothing in this product writes it.</summary>
        public static string Folder { get { return GetString("Folder", ""); } set { SetValue("Folder", value); } }
        /// <summary>With the folder in use: 1 writes one fixed file per container there, any other value a date-time name.</summary>
        public static int FileNameVideo { get { return GetInt("FileNameVideo", 0); } set { SetValue("FileNameVideo", value); } }
        /// <summary>
        /// Stored and read as a 32-bit number, like the other int settings; 0 when never saved.
        /// </summary>
        public static int MainHWND { get { return GetInt("MainHWND", 0); } set { SetValue("MainHWND", value); } }
    }
}
