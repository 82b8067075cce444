/*
 * Fills in the release, external id and language for a helpset on the shared HelpInstallerOptions.
 * Each value comes from the name of a marker entry inside the helpset zip archive, but only when
 * the options don't already carry it. Read decides per value whether to look in the archive, and
 * each reader writes its result into options and returns a success flag. The archive's entry list
 * is loaded once, on first need, and cached, so when all three values are already set the archive
 * is never opened. Valid is true only if every reader that ran succeeded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using torneTec.Common.Help.HelpAbsLayerHelper.Logging;
using torneTec.Common.Help.HelpInstaller.FileHandling.Interfaces;

namespace torneTec.Common.Help.HelpInstaller.FileHandling.Helpset
{
    public class HelpsetMetaDataReader : IHelpFileMetaDataReader
    {
        #region Constructor

        public HelpsetMetaDataReader(ILogger logger, HelpInstallerOptions options)
        {
            this.logger = logger;
            this.options = options;
            // Stays false until Read has run and every needed value was found or defaulted.
            Valid = false;
        }

        #endregion

        #region IHelpFileMetaDataReader

        public bool Valid { get; private set; }

        /// <summary>
        /// A value supplied in the options is never overwritten. Each reader's result is stored
        /// before they are combined, so all needed readers run even if an earlier one failed.
        /// </summary>
        public void Read()
        {
            bool success;

            if (options.HasRelease)
                success = true;
            else
                success = ReadRelease();

            bool success2;
            if (options.HasExternalId)
                success2 = true;
            else
                success2 = ReadExternalId();

            bool success3;
            if (options.HasLanguage)
                success3 = true;
            else
                success3 = ReadLanguage();

            Valid = success & success2 & success3;
        }

        #endregion

        #region Logic

        /// <summary>
        /// Cache for the archive's entry list; null until the first getter call.
        /// </summary>
        private IEnumerable<ZipArchiveEntry> helpsetArchiveFileList;
        private IEnumerable<ZipArchiveEntry> HelpsetArchiveFileList
        {
            get
            {
                if (helpsetArchiveFileList != null)
                    return helpsetArchiveFileList;

                // This throws rather than returning an empty list; each reader's general catch
                // logs it and returns false.
                if (File.Exists(options.HelpSetPath) == false)
                    throw new FileNotFoundException("HelpSetPath");

                // The archive is disposed right after its entries are copied into a list, so later
                // lookups touch only the cached entry objects.
                using (var helpsetArchive = ZipFile.OpenRead(options.HelpSetPath))
                {
                    //Open the Helpset archive and get file list
                    helpsetArchiveFileList = helpsetArchive.Entries.ToList();
                }

                return helpsetArchiveFileList;
            }
        }

        private readonly ILogger logger;

        private readonly HelpInstallerOptions options;

        private bool ReadRelease()
        {
            try
            {
                string release;
                // Takes the first entry whose extension is exactly .release, compared ordinally
                // and so case-sensitively. The release is that entry's name minus the extension,
                // e.g. an entry A1.release gives A1.
                var releaseFile = HelpsetArchiveFileList.FirstOrDefault(e =>
                    string.Equals(Path.GetExtension(e.Name), ".release"));

                //No *.release file... fallback to default release
                if (releaseFile == null)
                {
                    release = "RLS2017-B";
                    logger.Log("No release file. Using default: " + release, MessageType.Warning);
                }
                else
                {
                    release = Path.GetFileNameWithoutExtension(releaseFile.Name);
                }

                //No release value... fallback to default release
                if (string.IsNullOrEmpty(release))
                {
                    // An entry named just .release yields an empty name and lands here.
                    release = "RLS2017-B";
                    logger.Log("Release value is empty. Using default: " + release, MessageType.Warning);
                }

                // The result reaches the rest of the installer only through the shared options
                // object; the method itself returns just a success flag.
                options.Release = release;
                logger.Log(options.Release, MessageType.Info);
                return true;
            }
            catch (InvalidDataException ex)
            {
                // InvalidDataException comes from a file that isn't a readable zip archive. It and
                // any other exception, including the FileNotFoundException from the entry list,
                // make the method return false.
                logger.Log("Unable to read Helpset: " + ex.Message, MessageType.Error);
            }
            catch (Exception e)
            {
                logger.Log(e, MessageType.Error);
            }

            return false;
        }

        private bool ReadExternalId()
        {
            try
            {
                // The fallback is the helpset file name without its extension, e.g. a path ending
                // in MyHelp.zip gives MyHelp.
                var fallbackId = Path.GetFileNameWithoutExtension(options.HelpSetPath);
                string externalId;
                var idFile = HelpsetArchiveFileList.FirstOrDefault(e =>
                    String.Equals(Path.GetExtension(e.Name), ".externalid"));

                if (idFile == null)
                {
                    logger.Log("No external id file. Using fallback: " + fallbackId, MessageType.Warning);
                    externalId = fallbackId;
                }
                else
                {
                    externalId = Path.GetFileNameWithoutExtension(idFile.Name);
                }

                // Unlike the release check, a whitespace-only name is also replaced here.
                if (string.IsNullOrWhiteSpace(externalId))
                {
                    logger.Log("External id value is null or empty. Using fallback: " + fallbackId, MessageType.Warning);
                    externalId = fallbackId;
                }

                options.ExternalId = externalId;
                logger.Log(options.ExternalId, MessageType.Info);
                return true;
            }
            catch (InvalidDataException ex)
            {
                logger.Log("Unable to read Helpset: " + ex.Message, MessageType.Error);
            }
            catch (Exception e)
            {
                logger.Log(e, MessageType.Error);
            }

            return false;
        }

        private bool ReadLanguage()
        {
            try
            {
                string language;
                var languageFile = HelpsetArchiveFileList.FirstOrDefault(e =>
                    string.Equals(Path.GetExtension(e.Name), ".language"));

                if (languageFile == null)
                {
                    language = "en-us";
                    logger.Log("No language file. Using default: en-us", MessageType.Warning);
                    // Without a language entry the default is en-us, switched to ja-jp when the
                    // helpset path contains jpn in any letter case.
                    if (options.HelpSetPath.ToLower().Contains("jpn"))
                    {
                        language = "ja-jp";
                    }
                }
                else
                {
                    language = Path.GetFileNameWithoutExtension(languageFile.Name);
                }

                if (string.IsNullOrEmpty(language))
                {
                    // Reached when an entry is named just .language; the same en-us or ja-jp rule
                    // applies.
                    language = "en-us";
                    logger.Log("Language value is null or empty. Using default: en-us", MessageType.Warning);
                    if (options.HelpSetPath.ToLower().Contains("jpn"))
                    {
                        language = "ja-jp";
                    }
                }

                options.Language = language;
                logger.Log(options.Language, MessageType.Info);
                return true;
            }
            catch (InvalidDataException ex)
            {
                logger.Log("Unable to read Helpset: " + ex.Message, MessageType.Error);
            }
            catch (Exception e)
            {
                logger.Log(e, MessageType.Error);
            }

            return false;
        }
        #endregion
    }
}
