/*
 * Reads metadata from a master helpset zip archive: the release, whether installation is forced,
 * and the help content version. Unlike the plain helpset reader, Read always runs all three
 * readers, ignores any values already on the options, and overwrites options.Release. The version
 * and force flag stay on this object, exposed through IMasterHelpsetMetaData, so a processing
 * validator can compare them with an installed version. The archive's entry list is loaded once on
 * first use and cached. Valid is true only if all three readers succeeded.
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
    public class MasterHelpsetMetaDataReader : IHelpFileMetaDataReader, IMasterHelpsetMetaData
    {
        #region Constructor

        public MasterHelpsetMetaDataReader(ILogger logger, HelpInstallerOptions options)
        {
            this.logger = logger;
            this.options = options;
            Valid = false;
        }

        #endregion

        #region IHelpFileMetaDataReader

        public bool Valid { get; private set; }

        /// <summary>
        /// Each reader runs regardless of the others' results; a failed ReadVersion leaves Version
        /// as it was.
        /// </summary>
        public void Read()
        {
            var success1 = ReadRelease();
            var success2 = ReadIgnoreVersionFile();
            var success3 = ReadVersion();
            Valid = success1 & success2 & success3;
        }    
        #endregion

        #region IMasterHelpsetMetaData

        public MasterHelpsetVersion Version { get; set; }

        public bool IgnoreVersion { get; set; }

        #endregion

        #region Logic

        private IEnumerable<ZipArchiveEntry> helpsetArchiveFileList;
        private IEnumerable<ZipArchiveEntry> HelpsetArchiveFileList
        {
            get
            {
                if (helpsetArchiveFileList != null)
                    return helpsetArchiveFileList;

                // A missing file throws here, and the calling reader's catch turns it into a false
                // result.
                if (File.Exists(options.HelpSetPath) == false)
                    throw new FileNotFoundException("HelpSetPath");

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
                // Same rule as for helpsets: the first entry with the exact extension .release
                // names the release, e.g. R5.release gives R5. A missing or empty name falls back
                // to the built-in default.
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
                    release = "RLS2017-B";
                    logger.Log("Release value is empty. Using default: " + release, MessageType.Warning);
                }

                options.Release = release;
                logger.Log(options.Release, MessageType.Info);
                return true;
            }
            catch (InvalidDataException ex)
            {
                logger.Log("Unable to read Master Helpset: " + ex.Message, MessageType.Error);
            }
            catch (Exception e)
            {
                logger.Log(e, MessageType.Error);
            }

            return false;
        }

        private bool ReadIgnoreVersionFile()
        {
            try
            {
                // Only an entry whose name is exactly ignoreversion, with no extension and in this
                // letter case, forces installation; its contents are never read.
                var ignoreVersionFile = HelpsetArchiveFileList.FirstOrDefault(f => string.Equals(f.Name, "ignoreversion"));

                if (ignoreVersionFile != null)
                {
                    logger.Log("Forcing Master Helpset installation.", MessageType.Info);
                    IgnoreVersion = true;
                }
                else
                    IgnoreVersion = false;

                return true;
            }
            catch (InvalidDataException ex)
            {
                logger.Log("Unable to read Master Helpset: " + ex.Message, MessageType.Error);
            }
            catch (Exception e)
            {
                logger.Log(e, MessageType.Error);
            }

            return false;
        }

        private bool ReadVersion()
        {
            try
            {
                string special;
                // Looks for the first entry whose full path starts with resources in any case and
                // whose extension is exactly .version, e.g. Resources/3.1.0.version gives 3.1.0.
                var versionFile = HelpsetArchiveFileList.FirstOrDefault(e =>
                    e.FullName.ToLower().StartsWith("resources") &&
                    Path.GetExtension(e.FullName) == ".version");

                if (versionFile == null)
                {
                    // The fallback string keeps its .version suffix, while a value taken from the
                    // archive has it stripped; both go to MasterHelpsetVersion as they are.
                    special = "2017.2.1.version";
                    logger.Log("No version file. Using default: " + special, MessageType.Warning);
                }
                else
                {
                    special = Path.GetFileNameWithoutExtension(versionFile.Name);
                }

                if (string.IsNullOrEmpty(special))
                {
                    special = "2017.2.1.version"; 
                    logger.Log("Version value is null or empty. Using default: " + special, MessageType.Warning);
                }

                var version = new MasterHelpsetVersion(special);

                // A value that MasterHelpsetVersion rejects is replaced by the fallback rather
                // than failing, so a bad version name still leaves Valid true.
                if (version.Validate())
                {
                    Version = version;
                }
                else
                {
                    special = "2017.2.1.version";
                    logger.Log("Unable to read version value. Using fallback: " + special, MessageType.Warning);
                    Version = new MasterHelpsetVersion(special);
                }

                logger.Log(Version.ToString(), MessageType.Info);

                return true;
            }
            catch (InvalidDataException ex)
            {
                logger.Log("Unable to read Master Helpset: " + ex.Message, MessageType.Error);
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
