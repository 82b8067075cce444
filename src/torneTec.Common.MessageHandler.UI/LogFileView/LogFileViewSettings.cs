/*
 * Extends column settings with a nullable details-panel flag, which is read and saved as a bool in
 * the resolved sub-section after the base class handles its own values, and copied along with the
 * base values.
 */
using torneTec.Common.Configuration;
using torneTec.Common.MessageHandler.Utilities;

namespace torneTec.Common.MessageHandler.LogFileView
{
	internal class LogFileViewSettings: ColumnSettings
	{
		private const string ShowDetailsPanelName = "ShowDetailsPanel";

		internal LogFileViewSettings(string subSection)
			: base(subSection, LogFileViewViewModel.ColumnKeys)
		{
		}

		internal bool? ShowDetailsPanel { get; set; }

		internal override void Read(IReadSettings reader, string section)
		{
			base.Read(reader, section);

			// The section is resolved only after the base call, so the flag is stored beside the
			// column values in the same sub-section.
			section = GetSection(section);
			ShowDetailsPanel =
				UserSettings.ReadBool(reader, section, ShowDetailsPanelName);
		}

		internal override void Save(IWriteSettings writer, string section)
		{
			base.Save(writer, section);

			section = GetSection(section);
			UserSettings.SaveBool(writer, section,
				ShowDetailsPanelName, ShowDetailsPanel);
		}

		internal void CopyTo(LogFileViewSettings settings)
		{
			base.CopyTo(settings);
			settings.ShowDetailsPanel = ShowDetailsPanel;
		}
	}
}
