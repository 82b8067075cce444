/*
 * Holds the persisted size of the modal message browser dialog together with the embedded
 * browser's settings, both named "ModalMessageBrowserDialog". Read and Save run the base dialog
 * settings first and then the browser settings. Copy builds a new Browser object, so the service
 * default and the dialog's own settings never share one.
 */
using torneTec.Common.MessageHandler.MessageBrowser;
using torneTec.Common.MessageHandler.Utilities;
using IConfigurationReader = torneTec.Common.Configuration.IReadSettings;
using IConfigurationWriter = torneTec.Common.Configuration.IWriteSettings;

namespace torneTec.Common.MessageHandler.BrowserDialog
{
  internal class ModalMessageBrowserDialogSettings : DialogSettings
  {
    internal ModalMessageBrowserDialogSettings() : base("ModalMessageBrowserDialog")
    {
      Browser = new MessageBrowserSettings("ModalMessageBrowserDialog");
    }


    internal MessageBrowserSettings Browser { get; private set; }


    internal override void Read(IConfigurationReader reader, string section)
    {
      base.Read(reader, section);
      Browser.Read(reader, section);
    }


    internal override void Save(IConfigurationWriter writer, string section)
    {
      base.Save(writer, section);
      Browser.Save(writer, section);
    }


    /// <summary>
    /// Creates a copy of this instance.
    /// </summary>
    internal ModalMessageBrowserDialogSettings Copy()
    {
      ModalMessageBrowserDialogSettings copy = new ModalMessageBrowserDialogSettings();
      CopyTo(copy);
      Browser.CopyTo(copy.Browser);
      return copy;
    }
  }
}
