/*
 * User settings for the message dialog that carry only message browser settings. Reading, saving
 * and copying are all passed through to that browser settings object.
 */
using torneTec.Common.Configuration;
using torneTec.Common.MessageHandler.Utilities;

namespace torneTec.Common.MessageHandler.MessageDialog
{
    internal class MessageDialogSettings : UserSettings
    {
        internal MessageDialogSettings()
            : base("MessageDialog")
        {
            Browser = new MessageBrowser.MessageBrowserSettings("MessageDialog");
        }

        internal MessageBrowser.MessageBrowserSettings Browser { get; private set; }

        internal override void Read(IReadSettings reader, string section)
        {
            Browser.Read(reader, section);
        }

        internal override void Save(IWriteSettings writer, string section)
        {
            Browser.Save(writer, section);
        }

        /// <summary>
        /// The new instance already owns its own browser settings object from its constructor, so
        /// the copy does not share the browser settings object with this instance.
        /// </summary>
        internal MessageDialogSettings Copy()
        {
            MessageDialogSettings settings = new MessageDialogSettings();
            Browser.CopyTo(settings.Browser);
            return settings;
        }
    }
}
