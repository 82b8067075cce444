using torneTec.Common.Configuration;

namespace torneTec.Common.MessageHandler.Utilities
{
    /// <summary>
    /// Settings of a dialog or control, kept in the sub section of the section the host names.
    /// </summary>
    internal abstract class UserSettings
    {
        protected UserSettings(string subSection)
        {
            SubSection = subSection;
        }

        internal string SubSection { get; }

        protected string GetSection(string section)
        {
            return string.IsNullOrEmpty(section) ? SubSection : section + @"\" + SubSection;
        }

        internal abstract void Read(IReadSettings reader, string section);

        internal abstract void Save(IWriteSettings writer, string section);

        /// <summary>
        /// A flag stored as 1 or 0; absent (or any other value) is null.
        /// </summary>
        internal static bool? ReadBool(IReadSettings reader, string section, string name)
        {
            int value = reader.ReadInt32(section, name, -1);
            return value == 1 ? true : value == 0 ? false : (bool?)null;
        }

        internal static void SaveBool(IWriteSettings writer, string section, string name, bool? value)
        {
            writer.WriteInt32(section, name, value == null ? -1 : value.Value ? 1 : 0);
        }
    }
}
