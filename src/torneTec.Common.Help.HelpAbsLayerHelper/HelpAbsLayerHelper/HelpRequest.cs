using System.Xml.Serialization;

namespace torneTec.Common.Help.HelpAbsLayerHelper
{
  /// <summary>
  /// The root name and namespace must match what the sending and receiving processes serialize.
  /// </summary>
  [XmlRoot("HelpRequest", Namespace = "http://www.tornetec.com", IsNullable = false)]
  public class HelpRequest
  {
    public HelpRequest()
    {
    }

    /// <summary>
    /// Gets or sets the associated internal help viewer.
    /// </summary>
    public Enums.InternalHelpDeskType InternalHelpDeskType { get; set; }

    /// <summary>
    /// Gets or sets the caller.
    /// </summary>
    public string Caller { get; set; }

    /// <summary>
    /// Gets or sets the command name.
    /// </summary>
    public CommandNames CommandName { get; set; }

    /// <summary>
    /// Gets or sets the docId.
    /// </summary>
    public string DocId { get; set; }

    /// <summary>
    /// Gets or sets the file path.
    /// </summary>
    public string FilePath { get; set; }

    /// <summary>
    /// Gets or sets the showNavigator flag.
    /// </summary>
    public bool? ShowNavigator { get; set; }

    /// <summary>
    /// Gets or sets the top title.
    /// </summary>
    public string TopicTitle { get; set; }

    /// <summary>
    /// Gets or sets the search text.
    /// </summary>
    public string SearchText { get; set; }

    /// <summary>
    /// Gets or sets the master help set identifier.
    /// </summary>
    public string MasterHelpsetId { get; set; }

    /// <summary>
    /// Gets or sets the help set identifier.
    /// </summary>
    public string HelpsetId { get; set; }

    /// <summary>
    /// Gets or sets the external identifier.
    /// </summary>
    public string ExternalId { get; set; }

    /// <summary>
    /// Gets or sets the anchor.
    /// </summary>
    public string Anchor { get; set; }

    /// <summary>
    /// Gets or sets the open in new new window property.
    /// </summary>
    public string OpenInNewWindow { get; set; }

    /// <summary>
    /// Gets the release.
    /// </summary>
    public string Release { get; set; }

    /// <summary>
    /// Gets or sets the language.
    /// </summary>
    public string Language { get; set; }

    /// <summary>
    /// HelpRequest command names
    /// </summary>
    public enum CommandNames
    {
      /// <summary>
      /// Open command name.
      /// </summary>
      [XmlEnum("OPEN")]
      Open,

      /// <summary>
      /// Open media file command name.
      /// </summary>
      [XmlEnum("OPENMEDIA")]
      OpenMedia,

      /// <summary>
      /// Help search request command name.
      /// </summary>
      [XmlEnum("SEARCH")]
      Search,

      /// <summary>
      /// Closing help window request command name.
      /// </summary>
      [XmlEnum("CLOSE")]
      Close,

      ProcessUrl = Open,

      DisplayHelpTopic = Open,

      CloseDocument = Close
    }
  }
}
