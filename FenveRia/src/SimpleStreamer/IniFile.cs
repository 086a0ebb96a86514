using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SimpleStreamer
{
    /// <summary>
    /// PenStation's settings file (PenStation.ini): "[section]" lines followed by "key=value" lines.
    /// One instance per path, shared through GetIniFile. The _UTF8 members read and write the file as
    /// UTF-8; ReadValue also reads a file that is not UTF-8, in the system's ANSI code page.
    /// </summary>
    public class IniFile
    {
        private static readonly Dictionary<string, IniFile> files = new Dictionary<string, IniFile>();
        private readonly string path;

        private IniFile(string path)
        {
            this.path = path;
        }

        public static IniFile GetIniFile(string path)
        {
            lock (files)
            {
                IniFile ini;
                // Instances are keyed by the exact path string.
                if (!files.TryGetValue(path, out ini))
                {
                    ini = new IniFile(path);
                    files.Add(path, ini);
                }
                return ini;
            }
        }

        public string ReadValue_UTF8(string section, string key, string defaultValue)
        {
            return Read(section, key, defaultValue, Encoding.UTF8);
        }

        public string ReadValue(string section, string key, string defaultValue)
        {
            return Read(section, key, defaultValue, null);
        }

        public void WriteValue_UTF8(string section, string key, string value)
        {
            // The lock covers the whole read-modify-write. Callers on the same path share this
            // instance through GetIniFile, so they share the lock.
            lock (this)
            {
                List<string> lines = ReadLines(Encoding.UTF8);
                int sectionAt = FindSection(lines, section);
                if (sectionAt < 0)
                {
                    // A missing section is appended at the end of the file together with the key.
                    lines.Add("[" + section + "]");
                    lines.Add(key + "=" + value);
                }
                else
                {
                    int end = sectionAt + 1;
                    while (end < lines.Count && !IsSection(lines[end]))
                    {
                        end++;
                    }
                    int keyAt = FindKey(lines, sectionAt + 1, end, key);
                    if (keyAt < 0)
                    {
                        // A new key goes after the section's last non-empty line.
                        while (end > sectionAt + 1 && lines[end - 1].Trim().Length == 0)
                        {
                            end--;
                        }
                        lines.Insert(end, key + "=" + value);
                    }
                    else
                    {
                        lines[keyAt] = key + "=" + value;
                    }
                }
                string dir = Path.GetDirectoryName(path);
                if (!string.IsNullOrEmpty(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                // The whole file is rewritten as UTF-8 without a BOM.
                File.WriteAllLines(path, lines.ToArray(), new UTF8Encoding(false));
            }
        }

        private string Read(string section, string key, string defaultValue, Encoding encoding)
        {
            lock (this)
            {
                List<string> lines = ReadLines(encoding);
                int sectionAt = FindSection(lines, section);
                if (sectionAt < 0)
                {
                    return defaultValue;
                }
                // end is the next section header or lines.Count, so the key search stays inside
                // this section.
                int end = sectionAt + 1;
                while (end < lines.Count && !IsSection(lines[end]))
                {
                    end++;
                }
                int keyAt = FindKey(lines, sectionAt + 1, end, key);
                if (keyAt < 0)
                {
                    return defaultValue;
                }
                string line = lines[keyAt];
                // The value is everything after the first '=', trimmed, so "a = b=c" reads as
                // "b=c".
                return line.Substring(line.IndexOf('=') + 1).Trim();
            }
        }

        private List<string> ReadLines(Encoding encoding)
        {
            // With no file, reads return defaultValue and a write creates the file.
            if (!File.Exists(path))
            {
                return new List<string>();
            }
            if (encoding == null)
            {
                byte[] bytes = File.ReadAllBytes(path);
                try
                {
                    // The decoded text is thrown away. The throwing decoder only tests whether
                    // every byte sequence is valid UTF-8, and the first invalid one raises
                    // DecoderFallbackException.
                    new UTF8Encoding(false, true).GetString(bytes);
                    encoding = Encoding.UTF8;
                }
                catch (DecoderFallbackException)
                {
                    encoding = Encoding.Default;
                }
            }
            return new List<string>(File.ReadAllLines(path, encoding));
        }

        private static bool IsSection(string line)
        {
            string t = line.Trim();
            return t.StartsWith("[") && t.EndsWith("]");
        }

        private static int FindSection(List<string> lines, string section)
        {
            for (int i = 0; i < lines.Count; i++)
            {
                string t = lines[i].Trim();
                // The name between the brackets is trimmed and compared ignoring case, so "[ Video
                // ]" matches "video". Only the first header with that name is ever used.
                if (IsSection(t) && string.Equals(t.Substring(1, t.Length - 2).Trim(), section, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }

        private static int FindKey(List<string> lines, int start, int end, string key)
        {
            for (int i = start; i < end; i++)
            {
                int eq = lines[i].IndexOf('=');
                // eq > 0 skips lines without '=' and lines starting with '='. Keys are trimmed and
                // compared ignoring case, and the first match in the section wins.
                if (eq > 0 && string.Equals(lines[i].Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
