/*
 * Reads and writes INI values by scanning the file's lines on every call, with no caching. Reads
 * go through ReadSection, which gathers one section into a case-insensitive dictionary.
 * IniWriteValue loads all lines, edits or adds one key=value line in the first matching section,
 * and writes the whole file back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace torneTec.SetupGen.MasterSetup.Helper.IniFile
{
    /// <summary>
    /// Reads and writes values of an INI file ([section] lines, key=value lines; names ignore
    /// case).
    /// </summary>
    public static class IniFile
    {
        /// <summary>
        /// The value, or an empty string when the file, the section or the key is missing.
        /// </summary>
        public static string IniReadValue(string file, string section, string key)
        {
            string value;
            return ReadSection(file, section).TryGetValue(key, out value) ? value : string.Empty;
        }

        /// <summary>
        /// The keys of the section, in file order.
        /// </summary>
        public static IEnumerable<string> GetKeys(string file, string section)
        {
            return ReadSection(file, section).Keys;
        }

        /// <summary>
        /// Sets the value; the file is created when create is set. False when it can't be written.
        /// </summary>
        public static bool IniWriteValue(string file, bool create, string section, string key, string value)
        {
            try
            {
                if (!File.Exists(file) && !create)
                {
                    return false;
                }

                // When create is set and the file is missing, the list starts empty, so the
                // section and the key get appended below.
                var lines = File.Exists(file) ? File.ReadAllLines(file).ToList() : new List<string>();
                int start = lines.FindIndex(l => IsSection(l, section));
                if (start < 0)
                {
                    lines.Add("[" + section + "]");
                    lines.Add(key + "=" + value);
                }
                else
                {
                    // The section ends at the next header line, or at the end of the file when no
                    // header follows.
                    int end = lines.FindIndex(start + 1, l => l.Trim().StartsWith("["));
                    end = end < 0 ? lines.Count : end;
                    // Searches only the lines between the header and the end. For a header at
                    // index 2 and the next one at 6, it checks indices 3 to 5 (count 3), and the
                    // first matching key wins.
                    int at = lines.FindIndex(start + 1, end - start - 1, l => string.Equals(KeyOf(l), key, StringComparison.OrdinalIgnoreCase));
                    if (at < 0)
                    {
                        // Inserting at end puts the new key just before the next header, after any
                        // blank lines of the section.
                        lines.Insert(end, key + "=" + value);
                    }
                    else
                    {
                        lines[at] = key + "=" + value;
                    }
                }

                File.WriteAllLines(file, lines, Encoding.UTF8);
                return true;
            }
            catch (Exception)
            {
                // Any failure, such as a locked or read-only file, gives false instead of an
                // exception.
                return false;
            }
        }

        private static Dictionary<string, string> ReadSection(string file, string section)
        {
            var values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (!File.Exists(file))
            {
                return values;
            }

            bool inSection = false;
            foreach (string line in File.ReadAllLines(file))
            {
                if (line.Trim().StartsWith("["))
                {
                    // Every header resets the flag, so sections repeated under the same name are
                    // merged, and a key repeated later overwrites the earlier value.
                    inSection = IsSection(line, section);
                }
                else if (inSection && KeyOf(line) != null && !line.TrimStart().StartsWith(";"))
                {
                    // The value is everything after the first '=', trimmed: "a = b=c" gives key
                    // "a" and value "b=c".
                    values[KeyOf(line)] = line.Substring(line.IndexOf('=') + 1).Trim();
                }
            }

            return values;
        }

        private static bool IsSection(string line, string section) => string.Equals(line.Trim(), "[" + section + "]", StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Null for lines without '=' or starting with '=', so such lines are never taken as keys.
        /// </summary>
        private static string KeyOf(string line) => line.IndexOf('=') > 0 ? line.Substring(0, line.IndexOf('=')).Trim() : null;
    }
}
