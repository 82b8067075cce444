/*
 * Decides whether processing of a helpset may go on by running two uninstall checks against the
 * shared options and storing the combined answer in Proceed. Both checks always run, so each logs
 * its own reason, and a failure or exception in either one sets Proceed to false. The checks read
 * options as they stand when Validate is called.
 */
using torneTec.Common.Help.HelpAbsLayerHelper.Logging;

namespace torneTec.Common.Help.HelpInstaller.FileHandling.Helpset
{
    public class HelpsetProcessingValidator
    {
        #region Constructor

        public HelpsetProcessingValidator(ILogger logger, HelpInstallerOptions options)
        {
            this.logger = logger;
            this.options = options;
        }

        #endregion

        #region Public Methods 

        public bool Proceed { get; set; }

        public void Validate()
        {
            // Proceed starts true and is only ever lowered, so a later passing check can't undo an
            // earlier failure.
            Proceed = true;

            if (!ValidateUninstallArguments())
                Proceed = false;

            if (!ValidateUninstallNotNamedRelease())
                Proceed = false;
        }

        #endregion

        #region Privat Methods/Logic
        private readonly ILogger logger;
        private readonly HelpInstallerOptions options;

        private bool ValidateUninstallNotNamedRelease()
        {
            try
            {
                // Blocks only a helpset uninstall whose release equals N.N., compared ignoring
                // case under the current culture; every other combination passes.
                if (options.FileTypeEnum == FileTypeEnum.FileTypes.Helpset &&
                    options.Action == Arguments.Action.uninstall &&
                    string.Equals(options.Release, "N.N.", System.StringComparison.CurrentCultureIgnoreCase))
                {
                    logger.Log("Release is 'N.N.'. Uninstall blocked.", MessageType.Info);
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

        private bool ValidateUninstallArguments()
        {
            try
            {
                // Non-uninstall actions pass at once. For uninstall, all three values must be
                // present; they are checked in order, and only the first missing one is logged.
                if (options.Action != Arguments.Action.uninstall)
                    return true;

                if (!options.HasRelease)
                {
                    logger.Log("Missing Release value. Uninstall blocked.", MessageType.Info);
                    return false;
                }

                if (!options.HasExternalId)
                {
                    logger.Log("Missing External Id value. Uninstall blocked.", MessageType.Info);
                    return false;
                }

                if (!options.HasLanguage)
                {
                    logger.Log("Missing Language value. Uninstall blocked.", MessageType.Info);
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

        #endregion

    }
}
