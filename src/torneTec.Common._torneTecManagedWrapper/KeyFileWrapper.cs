using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace torneTec.Common._torneTecManagedWrapper
{
    /// <summary>
    /// The key list of keys.dsp files: each line of such a file is one installation key,
    /// <c>product;version;CD version;CD build number</c> (empty lines and lines starting with '#' are skipped).
    /// Files loaded one after another are merged (a key that is already in the list stays once); the list is
    /// saved as one file. The methods return 0 on success; an unreadable file or a malformed line throws.
    /// No licence is checked here.
    /// </summary>
    public class KeyFileWrapper
    {
        private readonly List<string[]> keys = new List<string[]>();

        public int MWClearKeyList()
        {
            this.keys.Clear();
            return 0;
        }

        public int MWLoadKeyFile(string file)
        {
            var loaded = new List<string[]>();
            int lineNumber = 0;
            foreach (string line in File.ReadAllLines(file))
            {
                lineNumber++;
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#", StringComparison.Ordinal))
                {
                    continue;
                }
                string[] fields = line.Split(';').Select(field => field.Trim()).ToArray();
                if (fields.Length != 4 || fields[0].Length == 0 || !int.TryParse(fields[3], out int _))
                {
                    throw new InvalidDataException($"'{file}', line {lineNumber}: no key (product;version;CD version;CD build number).");
                }
                loaded.Add(fields);
            }
            foreach (string[] key in loaded)
            {
                if (!this.keys.Any(known => known.SequenceEqual(key, StringComparer.OrdinalIgnoreCase)))
                {
                    this.keys.Add(key);
                }
            }
            return 0;
        }

        public int MWSaveKeyFileEx(string file)
        {
            File.WriteAllLines(file, this.keys.Select(key => string.Join(";", key)));
            return 0;
        }

        public int MWGetKeyCount()
        {
            return this.keys.Count;
        }

        public int MWGetKeyProduct(int index, out string value)
        {
            return this.Get(index, 0, out value);
        }

        public int MWGetKeyVersion(int index, out string value)
        {
            return this.Get(index, 1, out value);
        }

        public int MWGetKeyCDVersion(int index, out string value)
        {
            return this.Get(index, 2, out value);
        }

        public int MWGetKeyCDBuildNo(int index, ref int value)
        {
            int result = this.Get(index, 3, out string text);
            if (result == 0)
            {
                value = int.Parse(text);
            }
            return result;
        }

        private int Get(int index, int field, out string value)
        {
            value = null;
            if (index < 0 || index >= this.keys.Count)
            {
                return -1;
            }
            value = this.keys[index][field];
            return 0;
        }
    }
}
