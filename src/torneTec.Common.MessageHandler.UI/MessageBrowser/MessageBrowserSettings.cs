/*
 * Stores the browser's tree-view choice and three nullable severity switches in a settings
 * section, on top of the columns that the base class reads and saves. Save packs the three
 * switches into one integer of hide bits, where -1 means no switch was set. Read unpacks that
 * integer, and CopyTo passes the same values to another instance.
 */
namespace torneTec.Common.MessageHandler.MessageBrowser
{
    using System;
    using Configuration;
    using Utilities;

    class MessageBrowserSettings : ColumnSettings
    {
        internal MessageBrowserSettings(String subSection)
          : base(subSection, MessageBrowserViewModel.ColumnKeys)
        { }

        internal bool? TreeViewStyle { get; set; }

        [Flags]
        enum SeverityFilterFlags
        {
            HideErrors = 0x01,
            HideWarnings = 0x02,
            HideMessages = 0x04
        }

        /// <summary>
        /// Only a non-null setting changes value. The first one turns the -1 sentinel into an empty
        /// mask, and a false setting then sets its hide bit. Example: ShowErrors true, ShowWarnings
        /// false and ShowMessages null give -1, then 0, then 0x02, so 2 is stored.
        /// </summary>
        static void AddFilterFlag(bool? setting, SeverityFilterFlags flag, ref int value)
        {
            if (setting != null)
            {
                if (value < 0)
                    value = 0;

                if (!setting.Value)
                    value |= (int)flag;
            }
        }

        internal bool? ShowErrors { get; set; }
        internal bool? ShowWarnings { get; set; }
        internal bool? ShowMessages { get; set; }

        const String TreeViewStyleName = "TreeViewStyle";
        const String SeverityFilterName = "SeverityFilter";

        internal override void Read(IReadSettings reader, String section)
        {
            base.Read(reader, section);

            section = GetSection(section);
            TreeViewStyle = UserSettings.ReadBool(reader, section, TreeViewStyleName);
            // A missing entry yields the default -1, and any negative value clears all three
            // switches to null. Otherwise a clear bit means shown, so a stored 5 restores errors
            // hidden, warnings shown and messages hidden.
            var severityFilter = reader.ReadInt32(section, SeverityFilterName, -1);
            if (severityFilter >= 0)
            {
                ShowErrors = (severityFilter & (int)SeverityFilterFlags.HideErrors) == 0;
                ShowWarnings = (severityFilter & (int)SeverityFilterFlags.HideWarnings) == 0;
                ShowMessages = (severityFilter & (int)SeverityFilterFlags.HideMessages) == 0;
            }
            else
                ShowErrors = ShowWarnings = ShowMessages = null;
        }

        internal override void Save(IWriteSettings writer, String section)
        {
            base.Save(writer, section);

            section = GetSection(section);

            UserSettings.SaveBool(writer, section, TreeViewStyleName, TreeViewStyle);

            // A null switch among set ones adds no bit, so Read later restores it as shown rather
            // than as null.
            var severityFilter = -1;
            AddFilterFlag(ShowErrors, SeverityFilterFlags.HideErrors, ref severityFilter);
            AddFilterFlag(ShowWarnings, SeverityFilterFlags.HideWarnings, ref severityFilter);
            AddFilterFlag(ShowMessages, SeverityFilterFlags.HideMessages, ref severityFilter);

            writer.WriteInt32(section, SeverityFilterName, severityFilter);
        }

        internal void CopyTo(MessageBrowserSettings settings)
        {
            base.CopyTo(settings);

            settings.TreeViewStyle = TreeViewStyle;
            settings.ShowErrors = ShowErrors;
            settings.ShowWarnings = ShowWarnings;
            settings.ShowMessages = ShowMessages;
        }
    }
}
