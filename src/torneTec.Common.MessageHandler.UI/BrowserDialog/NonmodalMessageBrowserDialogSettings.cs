/*
 * Extends the dialog size settings with the nonmodal window's Left and Top position and the
 * browser settings. Positions are stored as 32-bit integers, and int.MinValue marks an unset
 * value: a missing key reads back as null, and a null value is written as int.MinValue.
 */
using torneTec.Common.MessageHandler.MessageBrowser;
using torneTec.Common.MessageHandler.Utilities;
using System;
using IConfigurationReader = torneTec.Common.Configuration.IReadSettings;
using IConfigurationWriter = torneTec.Common.Configuration.IWriteSettings;

namespace torneTec.Common.MessageHandler.BrowserDialog
{
  internal class NonmodalMessageBrowserDialogSettings : DialogSettings
  {
    private const string LeftName = "Left";
    private const string TopName = "Top";


    internal double? Left { get; set; }


    internal double? Top { get; set; }


    internal MessageBrowserSettings Browser { get; private set; }


    internal NonmodalMessageBrowserDialogSettings()
      : base("NonmodalMessageBrowserDialog")
    {
      Browser = new MessageBrowserSettings("NonmodalMessageBrowserDialog");
    }


    internal override void Read(IConfigurationReader reader, string section)
    {
      base.Read(reader, section);
      Browser.Read(reader, section);

      section = GetSection(section);

      // A stored 250 yields Left = 250.0, while an absent key returns the default int.MinValue and
      // leaves Left null.
      int value = reader.ReadInt32(section, LeftName, int.MinValue);
      if (value != int.MinValue)
        Left = value;
      else
        Left = null;

      value = reader.ReadInt32(section, TopName, int.MinValue);
      if (value != int.MinValue)
        Top = value;
      else
        Top = null;
    }


    internal override void Save(IConfigurationWriter writer, string section)
    {
      base.Save(writer, section);
      Browser.Save(writer, section);

      section = GetSection(section);

      // Convert.ToInt32 rounds to the nearest integer with midpoints to even, so 120.5 is saved as
      // 120 and 121.5 as 122. A double outside the int range throws OverflowException.
      int value = Left.HasValue ? Convert.ToInt32(Left.Value) : int.MinValue;
      writer.WriteInt32(section, LeftName, value);
      value = Top.HasValue ? Convert.ToInt32(Top.Value) : int.MinValue;
      writer.WriteInt32(section, TopName, value);
    }


    /// <summary>
    /// Creates a copy of this instance.
    /// </summary>
    internal NonmodalMessageBrowserDialogSettings Copy()
    {
      NonmodalMessageBrowserDialogSettings copy
        = new NonmodalMessageBrowserDialogSettings();

      // The base CopyTo covers only the shared dialog settings, so the position has to be copied
      // explicitly.
      CopyTo(copy);
      Browser.CopyTo(copy.Browser);
      copy.Left = Left;
      copy.Top = Top;
      return copy;
    }
  }
}
