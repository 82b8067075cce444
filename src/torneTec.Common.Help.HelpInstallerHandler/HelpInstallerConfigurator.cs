/*
 * Checks one job's installer options, together with the handler options, before the installer
 * runs. The constructor rejects null arguments. ValidateConfiguration then derives the logging
 * flags and FileType, which the installer reads, and returns whether the action may proceed,
 * logging each outcome. An exception inside validation gives false instead of propagating.
 */
using System;
using System.IO;
using torneTec.Common.Help.HelpAbsLayerHelper.Logging;
using torneTec.Common.Help.HelpInstaller;
using torneTec.Common.Help.HelpInstallerHandler.Interfaces;
using static torneTec.Common.Help.HelpInstaller.FileTypeEnum;
using Action = torneTec.Common.Help.HelpInstaller.Arguments.Action;

namespace torneTec.Common.Help.HelpInstallerHandler
{
    public class HelpInstallerConfigurator : IHelpInstallerConfigurator
    {
        private readonly ILogger logger;
        public HelpInstallerOptions HelpInstallerOptions { get; }

        public HelpInstallerHandlerOptions HelpInstallerHandlerOptions { get; }

        public HelpInstallerConfigurator(ILogger logger, HelpInstallerHandlerOptions helpInstallerHandlerOptions, HelpInstallerOptions helpInstallerOptions)
        {
            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }

            if (helpInstallerHandlerOptions == null)
            {
                throw new ArgumentNullException("helpInstallerHandlerOptions");
            }
            HelpInstallerHandlerOptions = helpInstallerHandlerOptions;

            if (helpInstallerOptions == null)
            {
                throw new ArgumentNullException("helpInstallerOptions");
            }
            HelpInstallerOptions = helpInstallerOptions;

            this.logger = logger;
        }

        /// <summary>
        /// Set only by ValidateConfiguration; it keeps its default for FinalDelete and when parsing
        /// fails.
        /// </summary>
        public FileTypes FileType { get; private set; }

        public bool EnabledLogging { get; private set; }

        /// <summary>
        /// Read by the installer's Initialize to choose between the given Cobrili log and
        /// Cobrili.log in its own folder.
        /// </summary>
        public bool EnabledCobriliLogging { get; private set; }

        public bool ValidateConfiguration()
        {

            try
            {
                // Whitespace-only paths count as not given, e.g. " " turns logging off.
                EnabledLogging = !string.IsNullOrWhiteSpace(HelpInstallerHandlerOptions.LogFile);
                EnabledCobriliLogging = !string.IsNullOrWhiteSpace(HelpInstallerOptions.CobriliLogfile);

                // FinalDelete needs neither a file type nor a path, so it succeeds before FileType
                // is parsed.
                if (HelpInstallerOptions.Action == Action.FinalDelete)
                {
                    // no further options are needed
                    logger.Log("success", MessageType.Info);
                    logger.Log("Configuration: " + this.GetConfigurationListString(), MessageType.Info);
                    return true;
                }

                // determine file type
                try
                {
                    // Enum.Parse is case-sensitive here and throws on null, empty or unknown
                    // names, all caught below.
                    FileType =
                        (FileTypes)Enum.Parse(typeof(FileTypes), HelpInstallerOptions.FileType);
                }
                catch (Exception ex)
                {
                    logger.Log(string.Format("Unable to resolve file type: {0}", ex), MessageType.Fatal);
                    FileType = default(FileTypes);
                    return false;
                }

                // Uninstall identifies helpsets by id, release and language, so no file check
                // applies; a missing release or language is only logged.
                if (HelpInstallerOptions.Action == Action.Uninstall)
                {
                    //external id and help set path are not required for install or uninstall operations
                    if (string.IsNullOrEmpty(HelpInstallerOptions.Release))
                    {
                        logger.Log("Release parameter is null or empty.", MessageType.Info);
                    }

                    if (string.IsNullOrEmpty(HelpInstallerOptions.Language))
                    {
                        logger.Log("Language parameter is null or empty.", MessageType.Info);
                    }

                    logger.Log("success", MessageType.Info);
                    logger.Log("Configuration: " + GetConfigurationListString(), MessageType.Info);
                    return true;
                }

                // Install and Repair need an existing helpset file; a missing one fails
                // validation.
                if (string.IsNullOrWhiteSpace(HelpInstallerOptions.HelpSetPath))
                {
                    logger.Log("File argument is null or empty.", MessageType.Info);
                    return false;
                }

                if (!File.Exists(HelpInstallerOptions.HelpSetPath))
                {
                    logger.Log("File does not exists at: " + HelpInstallerOptions.HelpSetPath, MessageType.Info);
                    return false;
                }

                logger.Log("success", MessageType.Info);
                logger.Log("Configuration: " + this.GetConfigurationListString(), MessageType.Info);

                return true;
            }
            catch (Exception ex)
            {
                logger.Log(string.Format("Invalid configuration: {0}", ex), MessageType.Fatal);
                return false;
            }
        }

        private string GetConfigurationListString()
        {
            // Example: Install, no overwrite, dialog shown, no Cobrili log, path p gives "action:
            // 'Install', overwritehelpset: 'False', cobriliprogressdialogshown: 'True',
            // cobrililogfile: '', helpsetpath: 'p'".
            var configurationList = string.Format("{0}: '{1}', ", "action", this.HelpInstallerOptions.Action) +
                                    string.Format("{0}: '{1}', ", "overwritehelpset", this.HelpInstallerOptions.OverwriteHelpSet) +
                                    string.Format("{0}: '{1}', ", "cobriliprogressdialogshown", this.HelpInstallerOptions.CobriliProgressDialogShown) +
                                    "cobrililogfile: '" + this.HelpInstallerOptions.CobriliLogfile + "', "  +
                                    "helpsetpath: '" + this.HelpInstallerOptions.HelpSetPath + "'";
            return configurationList;
        }
    }

}
