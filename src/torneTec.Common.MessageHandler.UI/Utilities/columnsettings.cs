/*
 * Keeps a display index and width for each column key given to the constructor, plus a nullable
 * filter-panel flag, and moves them to and from a settings store. Getters return null for unknown
 * keys, and setters ignore them. Read turns stored sentinels back into null: int.MinValue for the
 * index, and zero or less for the width. Save writes null as those same sentinels, so "unset"
 * stays distinct from real values across a round trip.
 */
using System.Collections.Generic;
using torneTec.Common.Configuration;

namespace torneTec.Common.MessageHandler.Utilities
{
    internal abstract class ColumnSettings : UserSettings
    {
        private class Data
        {
            internal int? Index { get; set; }
            internal int? Width { get; set; }
        }

        private const string ShowFilterPanelName = "ShowFilterPanel";

        /// <summary>
        /// The Set methods never add keys. Only CopyTo changes which keys a target instance holds.
        /// </summary>
        private readonly Dictionary<string, Data> columnData = new Dictionary<string, Data>();

        internal ColumnSettings(string subSection, string[] columnKeys)
            : base(subSection)
        {
            foreach (var key in columnKeys)
            {
                // A key repeated in columnKeys ends up as a single entry, because the indexer
                // overwrites it.
                columnData[key] = new Data();
            }
        }

        internal int? GetVisibleIndex(string key)
        {
            return columnData.TryGetValue(key, out var data) ? data.Index : null;
        }

        internal void SetVisibleIndex(string key, int index)
        {
            if (columnData.ContainsKey(key))
            {
                columnData[key].Index = index;
            }
        }

        internal int? GetWidth(string key)
        {
            return columnData.TryGetValue(key, out var data) ? data.Width : null;
        }

        internal void SetWidth(string key, int width)
        {
            if (columnData.ContainsKey(key))
            {
                columnData[key].Width = width;
            }
        }

        internal bool? ShowFilterPanel { get; set; }

        internal override void Read(IReadSettings reader, string section)
        {
            section = GetSection(section);
            ShowFilterPanel = ReadBool(reader, section, ShowFilterPanelName);
            // Each column gets its own subsection. For example, section S and key Time give
            // S\Columns\Time.
            var sectionTemplate = section + @"\Columns\{0}";
            foreach (var item in columnData)
            {
                var key = string.Format(sectionTemplate, item.Key);
                // int.MinValue is the default, so a missing entry can be told apart from every
                // stored index, including the negative ones GridViewEx uses for hidden columns (-2
                // and below).
                var index = reader.ReadInt32(key, nameof(Data.Index), int.MinValue);
                if (index > int.MinValue)
                {
                    item.Value.Index = index;
                }
                else
                {
                    item.Value.Index = null;
                }
                var width = reader.ReadInt32(key, nameof(Data.Width));
                // A width of zero or less is read as unset. This also covers the 0 that Save
                // writes for a null width.
                item.Value.Width = width > 0 ? width : (int?)null;
            }
        }

        internal override void Save(IWriteSettings writer, string section)
        {
            section = GetSection(section);
            SaveBool(writer, section, ShowFilterPanelName, ShowFilterPanel);
            foreach (var item in columnData)
            {
                var key = section + @"\Columns\" + item.Key;
                writer.WriteInt32(key, nameof(Data.Index), item.Value.Index ?? int.MinValue);
                writer.WriteInt32(key, nameof(Data.Width), item.Value.Width ?? 0);
            }
        }

        /// <summary>
        /// The target receives the same Data objects, not copies. Later SetWidth or SetVisibleIndex
        /// calls on either instance therefore show through the other. The target's previous keys
        /// are dropped.
        /// </summary>
        internal void CopyTo(ColumnSettings settings)
        {
            settings.ShowFilterPanel = ShowFilterPanel;
            settings.columnData.Clear();
            foreach (var item in columnData)
            {
                settings.columnData[item.Key] = item.Value;
            }
        }
    }
}
