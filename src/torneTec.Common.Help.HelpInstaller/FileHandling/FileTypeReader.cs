/*
 * Maps the extension of the help set path to a FileTypes value and stores it on the shared
 * options, both as the enum and as its name. The Add action skips the lookup and uses None. Valid
 * ends up false only when the extension is null or an exception is thrown; an unknown extension is
 * still valid, with type None. Matching is done on the lower-cased extension, so ".PDF" maps to
 * PDF.
 */
using torneTec.Common.Help.HelpAbsLayerHelper.Logging;
using torneTec.Common.Help.HelpInstaller.FileHandling.Interfaces;

namespace torneTec.Common.Help.HelpInstaller.FileHandling
{
    public class FileTypeReader : IFileTypeReader
    {
        private readonly ILogger logger;
        private readonly HelpInstallerOptions options;

        /// <summary>
        /// False until Read has run; HelpFileProcessor checks it right after calling Read.
        /// </summary>
        public bool Valid { get; private set; }

        public FileTypeReader(ILogger logger, HelpInstallerOptions options)
        {
            this.logger = logger;
            this.options = options;
            Valid = false;
        }

        public void Read()
        {
            try
            {
                // Mode add
                if (options.Action == Arguments.Action.Add)
                {
                    // HelpFileProcessor accepts None without any further reading, so Add requests
                    // pass straight through.
                    SetFileType(FileTypeEnum.FileTypes.None);
                    Valid = true;
                    return;
                }

                // Other modes
                var extension = System.IO.Path.GetExtension(options.HelpSetPath);
                // GetExtension returns null only for a null path; a path without an extension
                // gives an empty string, which falls to the default case below.
                if (extension == null)
                {
                    SetFileType(FileTypeEnum.FileTypes.None);
                    Valid = false;
                    logger.Log("File extension is null or emtpy.", MessageType.Info);
                    return;
                }

                // Example: "Guide.CHM" gives ".chm" and maps to CHM.
                extension = extension.ToLower();
                switch (extension)
                {
                    case ".cobmz":
                        SetFileType(FileTypeEnum.FileTypes.MasterHelpset);
                        break;
                    case ".cobz":
                        SetFileType(FileTypeEnum.FileTypes.Helpset);
                        break;
                    case ".pdf":
                        SetFileType(FileTypeEnum.FileTypes.PDF);
                        break;
                    case ".chm":
                        SetFileType(FileTypeEnum.FileTypes.CHM);
                        break;
                    // An unrecognised extension is logged but still leaves Valid true, with type
                    // None.
                    default:
                        logger.Log(
                            $"Unknown file type: {extension}. Using default.",
                            MessageType.Warning);
                        SetFileType(FileTypeEnum.FileTypes.None);
                        break;
                }

                Valid = true;
            }
            catch (System.Exception exception)
            {
                logger.Log(exception, MessageType.Error);
                Valid = false;
            }
        }

        private void SetFileType(FileTypeEnum.FileTypes fileType)
        {
            // Both option fields are written together so the name always matches the enum, e.g.
            // "PDF" for FileTypes.PDF.
            options.FileType = fileType.ToString();
            options.FileTypeEnum = fileType;
            logger.Log(options.FileType, MessageType.Info);
        }
    }
}
