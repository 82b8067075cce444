/*
 * Turns a command into the XML text of a HelpRequest, which HelpViewer sends to the viewer
 * process. CreateSerializedXmlHelpRequest maps the command type to a request command name and
 * copies the command's target fields, including those set by HelpMappingErrorResolver. It then
 * serializes the result with XmlSerializer, and on failure it logs the error and returns null.
 */
namespace torneTec.Common.Help.HelpAbsLayerHandler
{
    using System;
    using System.IO;
    using System.Xml.Serialization;

    using torneTec.Common.Help.HelpAbsLayerHandler.Interfaces;
    using torneTec.Common.Help.HelpAbsLayerHelper;
    using torneTec.Common.Help.HelpAbsLayerHelper.Logging;

    public class HelpRequestXmlSerializer : IHelpRequestXmlSerializer
    {
        public HelpRequestXmlSerializer(ILogger logger)
        {
            this.Logger = logger;
        }

        private ILogger Logger { get; }

        public string CreateSerializedXmlHelpRequest(ICommand command)
        {
            try
            {
                using (StringWriter writer = new StringWriter())
                {
                    XmlSerializer requestSerializer = new XmlSerializer(typeof(HelpRequest));
                    HelpRequest helpRequest = new HelpRequest();
                    // OpenMedia is sent as Open, and any other command type leaves CommandName as
                    // the new HelpRequest set it.
                    switch (command.CommandType)
                    {
                        case CommandType.Open:
                            helpRequest.CommandName = HelpRequest.CommandNames.Open;
                            break;
                        case CommandType.OpenMedia:
                            helpRequest.CommandName = HelpRequest.CommandNames.Open;
                            break;
                        case CommandType.SearchTopic:
                            helpRequest.CommandName = HelpRequest.CommandNames.Search;
                            break;
                        case CommandType.Close:
                            helpRequest.CommandName = HelpRequest.CommandNames.Close;
                            break;
                    }

                    helpRequest.Caller = command.Caller;
                    helpRequest.InternalHelpDeskType = command.InternalHelpDeskType;
                    helpRequest.TopicTitle = command.Context;
                    helpRequest.DocId = command.HelpDocId;
                    helpRequest.ShowNavigator = command.ShowNavigator;
                    helpRequest.SearchText = command.SearchText;
                    helpRequest.FilePath = command.HelpFilePath;
                    helpRequest.TopicTitle = command.HelpTopicTitle;
                    helpRequest.MasterHelpsetId = command.MasterHelpsetId;
                    helpRequest.HelpsetId = command.HelpsetId;
                    helpRequest.ExternalId = command.ExternalId;
                    helpRequest.Anchor = command.Anchor;
                    // bool.ToString gives True or False, so the request carries the lower-case
                    // text true or false.
                    helpRequest.OpenInNewWindow = command.OpenInNewWindow.ToString().ToLower();
                    helpRequest.Release = command.Release;
                    helpRequest.Language = command.Language;

                    // StringWriter reports UTF-16 as its encoding, so the serialized XML
                    // declaration states utf-16.
                    requestSerializer.Serialize(writer, helpRequest);
                    return writer.ToString();
                }
            }
            catch (Exception ex)
            {
                this.Logger.Log(ex, MessageType.Error);
            }

            // Reached only after an exception, so callers must handle a null request.
            return null;
        }
    }
}
