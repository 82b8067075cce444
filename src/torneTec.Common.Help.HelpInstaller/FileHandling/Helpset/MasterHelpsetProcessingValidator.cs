/*
 * Decides whether a master helpset may be processed. Uninstall is refused outright, and
 * installation is allowed unless an installed master helpset has a newer version than the one
 * being installed. Validate short-circuits, so the installed-version check runs only when the
 * action check passes. The version to install and the force flag come from the
 * IMasterHelpsetMetaData passed in, so that reader's Read must have succeeded first; a null
 * Version ends in the catch and blocks.
 */
using System;
using System.IO;
using torneTec.Common.Help.HelpAbsLayerHelper.Logging;
using torneTec.Common.Help.HelpInstaller.FileHandling.Interfaces;

namespace torneTec.Common.Help.HelpInstaller.FileHandling.Helpset
{
    public class MasterHelpsetProcessingValidator
    {
        #region Constructor

        public MasterHelpsetProcessingValidator(ILogger logger, HelpInstallerOptions options, IMasterHelpsetMetaData masterHelpsetMetaData)
        {
            this.logger = logger;
            this.options = options;
            this.masterHelpsetMetaData = masterHelpsetMetaData;
        }

        #endregion

        #region Public Methods 

        public bool Proceed { get; private set; }

        public void Validate()
        {
            Proceed = ValidateAction() && ValidateInstalltion();
        }

        #endregion

        #region Privat Methods/Logic 

        private readonly ILogger logger;
        private readonly HelpInstallerOptions options;
        private readonly IMasterHelpsetMetaData masterHelpsetMetaData;

        private bool ValidateAction()
        {
            try
            {
                // Any uninstall of a master helpset is refused, whatever the release or version.
                if (options.FileTypeEnum == FileTypeEnum.FileTypes.MasterHelpset && 
                    options.Action == Arguments.Action.uninstall)
                {
                    logger.Log("Master Helpset uninstall is not allowed. Uninstall blocked.", MessageType.Info);
                    return false;
                }

                return true;

            }
            catch (System.Exception ex)
            {
                logger.Log(ex, MessageType.Error);
            }

            return false;
        }

        private bool ValidateInstalltion()
        {
            try
            {
                // The path builder supplies where the installed index and version files are
                // expected.
                var pathBuilder = new JaldeviaCobriliPathBuilder(logger);
                // No index file means nothing is installed, so there is nothing to compare
                // against.
                if (File.Exists(pathBuilder.MasterHelpsetIndexFile) == false)
                {
                    logger.Log("No Master Helpset installed. Proceed.", MessageType.Info);
                    return true;
                }

                logger.Log("Found Master Helpset index file at: " + pathBuilder.MasterHelpsetIndexFile, MessageType.Info);

                if (masterHelpsetMetaData.IgnoreVersion)
                {
                    logger.Log("Installation is forced. Proceed.", MessageType.Info);
                    return true;
                }

                MasterHelpsetVersion installedVersion;

                // The installed version is built from that file's full name, extension included,
                // or from the fallback when the file is missing.
                if (File.Exists(pathBuilder.InstalledMasterHelpsetVersionFile) == false)
                {
                    installedVersion = new MasterHelpsetVersion("2017.2.1.version");
                    logger.Log("Installed version file not found. Using fallback: 2017.2.1.version", MessageType.Warning);
                }  
                else
                {
                    installedVersion = new MasterHelpsetVersion(Path.GetFileName(pathBuilder.InstalledMasterHelpsetVersionFile));
                }

                // An empty text for the installed version lets installation proceed without
                // comparing.
                if (string.IsNullOrEmpty(installedVersion.ToString()))
                {
                    logger.Log("Installed version is null or empty. Proceed.",MessageType.Warning);
                    return true;
                }

                // Equal or newer proceeds, so reinstalling the same version is allowed; only an
                // older version is blocked.
                if (masterHelpsetMetaData.Version.IsEqualOrNewerAs(installedVersion))
                {
                    logger.Log($"Version to install '{masterHelpsetMetaData.Version}' is equal or newer than " +
                               $"installed version '{installedVersion}'. Proceed.",MessageType.Info);
                    return true;
                }
                
                logger.Log($"Version '{masterHelpsetMetaData.Version}' is older than " +
                           $"installed version '{installedVersion}'. Installation blocked.",MessageType.Warning);

                return false;

            }
            catch (System.Exception ex)
            {
                // Any exception, such as a failing path lookup or a null Version, blocks
                // processing.
                logger.Log(ex, MessageType.Error);
            }

            return false;
        }
        #endregion

    }
}
