/*
 * Decides whether a request may go on to the handler. It runs FileTypeReader and then, for the two
 * help set types, reads the file's metadata and runs a validator whose Proceed result becomes
 * Valid. None, PDF and CHM are accepted without further checks. Any exception, including one for
 * an unlisted enum value, sets Valid to false; Controller reads Valid after calling Process.
 */
using System;
using torneTec.Common.Help.HelpAbsLayerHelper.Logging;
using torneTec.Common.Help.HelpInstaller.FileHandling.Helpset;
using torneTec.Common.Help.HelpInstaller.FileHandling.Interfaces;

namespace torneTec.Common.Help.HelpInstaller.FileHandling
{
    public class HelpFileProcessor
    {
        private readonly ILogger logger;
        private readonly HelpInstallerOptions options;

        /// <summary>
        /// Holds the metadata reader of the last Process call; for master help sets the same object
        /// is cast to IMasterHelpsetMetaData, so that reader type must implement both interfaces.
        /// </summary>
        private IHelpFileMetaDataReader HelpFileMetaDataReader { get; set; }

        public bool Valid { get; private set; }

        private readonly IFileTypeReader fileTypeReader;

        public HelpFileProcessor(ILogger logger, HelpInstallerOptions options)
        {
            this.logger = logger;
            this.options = options;
            // The reader gets the same options instance, so the FileTypeEnum it writes is what the
            // switch below reads.
            fileTypeReader = new FileTypeReader(logger, options);
            Valid = false;
        }

        public void Process()
        {
            try
            {
                fileTypeReader.Read();
                if (!fileTypeReader.Valid)
                {
                    Valid = false;
                    return;
                }

                switch (options.FileTypeEnum)
                {
                    case FileTypeEnum.FileTypes.None:
                        Valid = true;
                        break;

                    case FileTypeEnum.FileTypes.MasterHelpset:
                        HelpFileMetaDataReader = new MasterHelpsetMetaDataReader(logger, options);
                        HelpFileMetaDataReader.Read();
                        if (HelpFileMetaDataReader.Valid)
                        {
                            // The master help set validator receives the metadata just read; the
                            // plain help set validator below gets only the logger and the options.
                            var validator = new MasterHelpsetProcessingValidator(
                                logger,
                                options,
                                (IMasterHelpsetMetaData)HelpFileMetaDataReader);
                            validator.Validate();
                            Valid = validator.Proceed;
                        }
                        else
                        {
                            Valid = false;
                        }

                        break;

                    case FileTypeEnum.FileTypes.Helpset:
                        HelpFileMetaDataReader = new HelpsetMetaDataReader(logger, options);
                        HelpFileMetaDataReader.Read();
                        if (HelpFileMetaDataReader.Valid)
                        {
                            var validator = new HelpsetProcessingValidator(
                                logger,
                                options);
                            validator.Validate();
                            Valid = validator.Proceed;
                        }
                        else
                        {
                            Valid = false;
                        }

                        break;

                    case FileTypeEnum.FileTypes.PDF:
                        Valid = true;
                        break;

                    case FileTypeEnum.FileTypes.CHM:
                        Valid = true;
                        break;

                    default:
                        // Thrown for any enum value not listed above; the catch turns it into
                        // Valid = false.
                        throw new ArgumentOutOfRangeException(nameof(FileTypeEnum));
                }
            }
            catch (Exception exception)
            {
                Valid = false;
                logger.Log(exception, MessageType.Error);
            }
        }
    }
}
