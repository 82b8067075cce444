/*
 * Sends a failed help request to error help content when the command reports mapping errors.
 * Resolve reads the command's error flags and help desk type and writes new target fields back
 * onto the same command. For HxS these are a help file path and name under an Online subfolder.
 * For HtmlHelp they are fixed helpset ids plus a topic id chosen for each error. Each outcome is
 * logged, and a command without errors, or of any other help desk type, is left unchanged.
 */
namespace torneTec.Common.Help.HelpAbsLayerHandler
{
    using System.IO;

    using torneTec.Common.Help.HelpAbsLayerHandler.Interfaces;
    using static torneTec.Common.Help.HelpAbsLayerHelper.Enums;
    using torneTec.Common.Help.HelpAbsLayerHelper.Logging;

    public class HelpMappingErrorResolver : IHelpMappingErrorResolver
    {
        public HelpMappingErrorResolver(ILogger logger, ICommand command)
        {
            this.Logger = logger;
            this.Command = command;
        }

        private ILogger Logger { get; }

        private ICommand Command { get; }

        /// <summary>
        /// The error flags are tested in an else-if chain, so when several are set only the first
        /// match counts. The two branches test them in different orders: HxS checks
        /// ProductVersionNotUnique before VersionNotFound, and HtmlHelp checks them the other way
        /// round.
        /// </summary>
        public void Resolve()
        {
            if (this.Command.HasErrors() == false)
            {
                return;
            }

            const string masterHelpsetId = "torneTecHelp";
            const string helpsetId = "torneTecHelpMessages";

            // Each error kind maps to its own topic id, and the matching string is passed on
            // unchanged as the command's ExternalId.
            const string topic404NotFoundProductFound = "Topic_6a598d35-541f-40a3-bf1c-fba77760fb0d_--_";
            const string topic404NotFoundVersionNotFound = "Topic_ae4d10a7-81b7-4fa8-aa4b-26b731590554_--_";
            const string topic404NotFoundDomainNotFound = "Topic_50aeb617-dacb-40ea-b4d9-870e230ec307_--_";
            const string topic404NotFoundProductNameNotFound = "Topic_98554c0a-f76a-4465-bbec-fe123cc8ae58_--_";
            const string topic404NotFoundProductVersionNotUnique = "Topic_3d4efbcd-f9ac-42c0-bc58-8c8b43f5276a_--_";

            const string helpFileName = "torneTecHelpDesk.chm";

            switch (this.Command.InternalHelpDeskType)
            {
                case InternalHelpDeskType.HxS:
                    // Appends to whatever HelpLocation already holds, so C:\Help becomes
                    // C:\Help\Online, and every file path below is built from that new value.
                    this.Command.HelpLocation = Path.Combine(this.Command.HelpLocation, "Online");
                    if (this.Command.ErrorProductFound)
                    {
                        this.Command.HelpFilePath = Path.Combine(this.Command.HelpLocation, helpFileName);
                        this.Command.HelpFileName = helpFileName;
                    }
                    else if (this.Command.ErrorProductVersionNotUnique)
                    {
                        this.Command.HelpFilePath = Path.Combine(this.Command.HelpLocation, helpFileName);
                        this.Command.HelpFileName = helpFileName;
                    }
                    else if (this.Command.ErrorVersionNotFound)
                    {
                        this.Command.HelpFilePath = Path.Combine(this.Command.HelpLocation, helpFileName);
                        this.Command.HelpFileName = helpFileName;
                    }
                    else if (this.Command.ErrorDomainNotFound)
                    {
                        this.Command.HelpFilePath = Path.Combine(this.Command.HelpLocation, helpFileName);
                        this.Command.HelpFileName = helpFileName;
                    }
                    else if (this.Command.ErrorSoftwareIdNotFound)
                    {
                        this.Command.HelpFilePath = Path.Combine(this.Command.HelpLocation, this.Command.HelpFileName);
                        this.Command.HelpFileName = this.Command.HelpFileName;
                    }

                    // If no flag matched, HelpFilePath and HelpFileName keep their incoming values
                    // and those are what get logged, although HelpLocation has already gained the
                    // Online folder.
                    this.Logger.Log("HelpFilePath: " + this.Command.HelpFilePath, MessageType.Info);
                    this.Logger.Log("HelpFileName: " + this.Command.HelpFileName, MessageType.Info);
                    break;
                case InternalHelpDeskType.HtmlHelp:
                    // The helpset ids are set for every HtmlHelp error, even when none of the
                    // flags below matches; in that case ExternalId keeps its incoming value.
                    this.Command.MasterHelpsetId = masterHelpsetId;
                    this.Command.HelpsetId = helpsetId;
                    if (this.Command.ErrorProductFound)
                    {
                        this.Command.ExternalId = topic404NotFoundProductFound;
                    }
                    else if (this.Command.ErrorVersionNotFound)
                    {
                        this.Command.ExternalId = topic404NotFoundVersionNotFound;
                    }
                    else if (this.Command.ErrorProductVersionNotUnique)
                    {
                        this.Command.ExternalId = topic404NotFoundProductVersionNotUnique;
                    }
                    else if (this.Command.ErrorDomainNotFound)
                    {
                        this.Command.ExternalId = topic404NotFoundDomainNotFound;
                    }
                    else if (this.Command.ErrorSoftwareIdNotFound)
                    {
                        this.Command.ExternalId = topic404NotFoundProductNameNotFound;
                    }

                    this.Logger.Log("Master Helpset Id: " + this.Command.MasterHelpsetId, MessageType.Info);
                    this.Logger.Log("Helpset Id: " + this.Command.HelpsetId, MessageType.Info);
                    this.Logger.Log("External Id: " + this.Command.ExternalId, MessageType.Info);
                    break;
            }
        }
    }
}
