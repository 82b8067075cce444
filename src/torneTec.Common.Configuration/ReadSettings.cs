/*
 * ReadSettings and ReadSettingsGlobal read text from the shared SettingsStore of the user file or
 * the common file, parse it with the invariant culture, and fall back to the caller's default.
 * WriteSettings sets values in the same user store as invariant text and writes the file only on
 * Save. Because a store is loaded just once per path and process, a file changed by another
 * process after that is not seen.
 */
using System;
using System.Globalization;
using System.IO;

namespace torneTec.Common.Configuration
{
    /// <summary>
    /// Reads the user settings file (Settings.xml in the product's application settings folder).
    /// </summary>
    public class ReadSettings : IReadSettings
    {
        /// <summary>
        /// Used by the readers and by WriteSettings alike, so both resolve the same file and
        /// therefore the same cached store.
        /// </summary>
        internal const string SettingsFileName = "Settings.xml";

        private readonly SettingsStore store;

        /// <summary>
        /// Reads the user settings of the entry assembly's product.
        /// </summary>
        public ReadSettings()
            : this(new EnvironmentAccessor())
        {
        }

        public ReadSettings(IEnvironmentAccessor accessor)
            : this(Path.Combine(accessor.ApplicationSettingsPath, SettingsFileName))
        {
        }

        /// <summary>
        /// Opening the store loads the file, but only the first time this full path is opened in
        /// the process.
        /// </summary>
        internal ReadSettings(string fileName)
        {
            store = SettingsStore.Open(fileName);
        }

        /// <summary>
        /// The store returns null when the section or name is absent, which gives the default. Text
        /// that does not parse also gives the default. For example, "abc" throws FormatException,
        /// "4294967296" read as UInt32 throws OverflowException, and an empty string read as Int32
        /// throws FormatException; all three return defaultValue.
        /// </summary>
        private T Read<T>(string section, string name, T defaultValue, Func<string, T> parse)
        {
            string text = store.Get(section, name);
            if (text == null)
            {
                return defaultValue;
            }
            try
            {
                return parse(text);
            }
            catch (FormatException)
            {
                return defaultValue;
            }
            catch (OverflowException)
            {
                return defaultValue;
            }
        }

        public Int32 ReadInt32(string section, string name, Int32 defaultValue = 0)
        {
            // With the invariant culture the same text parses identically on every machine. The
            // integer parsers reject group separators, so "1,000" returns the default.
            return Read(section, name, defaultValue, s => Int32.Parse(s, CultureInfo.InvariantCulture));
        }

        public Int64 ReadInt64(string section, string name, Int64 defaultValue = 0)
        {
            return Read(section, name, defaultValue, s => Int64.Parse(s, CultureInfo.InvariantCulture));
        }

        public UInt32 ReadUInt32(string section, string name, UInt32 defaultValue = 0)
        {
            return Read(section, name, defaultValue, s => UInt32.Parse(s, CultureInfo.InvariantCulture));
        }

        public UInt64 ReadUInt64(string section, string name, UInt64 defaultValue = 0)
        {
            return Read(section, name, defaultValue, s => UInt64.Parse(s, CultureInfo.InvariantCulture));
        }

        public float ReadFloat32(string section, string name, float defaultValue = 0)
        {
            // float.Parse and double.Parse also accept group separators here, so "1,000.5" reads
            // as 1000.5.
            return Read(section, name, defaultValue, s => float.Parse(s, CultureInfo.InvariantCulture));
        }

        public double ReadFloat64(string section, string name, double defaultValue = 0)
        {
            return Read(section, name, defaultValue, s => double.Parse(s, CultureInfo.InvariantCulture));
        }

        public string ReadString(string section, string name, string defaultValue = null)
        {
            // Stored text comes back even when it is empty; only an absent entry gives the
            // default. A null written through WriteString reads back as the default in this
            // process, but once saved and reloaded it reads as "".
            return Read(section, name, defaultValue, s => s);
        }
    }

    /// <summary>
    /// Reads the global settings file (Settings.xml in the product's common application settings folder).
    /// </summary>
    public class ReadSettingsGlobal : ReadSettings, IReadSettingsGlobal
    {
        /// <summary>
        /// Uses a different file, and therefore a different store, than the user ReadSettings.
        /// Values are not merged between the two.
        /// </summary>
        public ReadSettingsGlobal(IEnvironmentAccessor accessor)
            : base(Path.Combine(accessor.CommonApplicationSettingsPath, SettingsFileName))
        {
        }
    }

    /// <summary>
    /// Writes the user settings file that <see cref="ReadSettings"/> reads; readers of the process see a
    /// written value at once, the file gets it on <see cref="Save"/>.
    /// </summary>
    public class WriteSettings : IWriteSettings
    {
        private readonly SettingsStore store;

        public WriteSettings()
            : this(new EnvironmentAccessor())
        {
        }

        public WriteSettings(IEnvironmentAccessor accessor)
        {
            // The same store instance that a ReadSettings built from this accessor reads.
            store = SettingsStore.Open(Path.Combine(accessor.ApplicationSettingsPath, ReadSettings.SettingsFileName));
        }

        public void Save()
        {
            // Writes every value in the store, including those set by other writers of the same
            // file.
            store.Save();
        }

        public void WriteInt32(string section, string name, Int32 value)
        {
            store.Set(section, name, value.ToString(CultureInfo.InvariantCulture));
        }

        public void WriteInt64(string section, string name, Int64 value)
        {
            store.Set(section, name, value.ToString(CultureInfo.InvariantCulture));
        }

        public void WriteUInt32(string section, string name, UInt32 value)
        {
            store.Set(section, name, value.ToString(CultureInfo.InvariantCulture));
        }

        public void WriteUInt64(string section, string name, UInt64 value)
        {
            store.Set(section, name, value.ToString(CultureInfo.InvariantCulture));
        }

        public void WriteFloat32(string section, string name, float value)
        {
            // "R" round-trips, so ReadFloat32 gets back the identical float. For example, 0.1f is
            // written as "0.1".
            store.Set(section, name, value.ToString("R", CultureInfo.InvariantCulture));
        }

        public void WriteFloat64(string section, string name, double value)
        {
            store.Set(section, name, value.ToString("R", CultureInfo.InvariantCulture));
        }

        public void WriteString(string section, string name, string value)
        {
            store.Set(section, name, value);
        }
    }
}
