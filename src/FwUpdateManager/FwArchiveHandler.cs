/*
 * Unpacks firmware update archives (zip files) into numbered working directories under one shared
 * temp directory. It reads the archive's XML descriptor into a list of key/value dictionaries and
 * checks the archive against the connected platform: type match, checksum, 32/64-bit support,
 * minimum format and host version. It then loads an updater wrapper from the updater DLL that was
 * extracted. Init must run before ArchiveExtract, because it sets the temp directory that every
 * later path is built from. ArchiveExtract may call ZipExtract several times per archive, then
 * archive_parameters_get, which feeds each XML node through FWParamD_generate. All state is
 * static: the initialized flag, the temp directory, two wrapper caches keyed by DLL file name, and
 * the parser fields that persist between parses until Reset clears them.
 */
using CRCCalculation;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using torneTec.Common.MessageHandler;
using torneTec.Common.MessageHandler.MessageWrapper;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.FwUpdateManager.Messages;
using System.Text.RegularExpressions;
using System.Xml.XPath;

namespace torneTec.PlatformManagement.FwUpdateManager
{
    /// <summary>
    /// Every member is static, so one temp directory, one set of parser fields and one wrapper
    /// cache serve all process ids handled by the running program.
    /// </summary>
    internal static class FwArchiveHandler
    {
        /// <summary>
        /// Indicates whether the archive handler has been initialized (1) or not (0).
        /// </summary>
        internal static uint FwArchiveHandlerInitialized
        {
            get
            {
                return fwArchiveHandlerInitialized;
            }
            set
            {
                // Only Init (sets 1) and Cleanup (sets 0) write this in this class. Both compare
                // against exactly 0 or 1, so any other value would make both of them skip their
                // work.
                fwArchiveHandlerInitialized = value;
            }
        }
        #region static vars
        /// <summary>
        /// Major and minor host version. They are passed to each newly loaded updater through
        /// fw_updater_cmd_host_version_set, and they also build the version string below.
        /// </summary>
        private static uint currentFwManagerVersionMajor = 5;
        private static uint currentFwManagerVersionMinor = 0;
        /// <summary>
        /// Static field initializers run in textual order, so major and minor are already 5 and 0
        /// here and the result is "5.0". If these declarations were moved below this line, the
        /// string would be built from default zeros. It is compared with an archive's
        /// REQ_MIN_FWMANAGER_VERSION.
        /// </summary>
        private static string currentFwManagerVersion = currentFwManagerVersionMajor.ToString() + "." + currentFwManagerVersionMinor.ToString();
        private static uint fwArchiveHandlerInitialized = 0;
        /// <summary>
        /// Parser state for FWParamD_generate. 0 means the next node string is a key and 1 means it
        /// is that key's value. Because it is static, a parse that throws between a key and its
        /// value leaves it at 1 for the next parse unless Reset runs.
        /// </summary>
        private static UInt16 ValueFlag = 0;
        /// <summary>
        /// Key read on the previous key step, waiting for its value.
        /// </summary>
        private static string KeyString = "";
        /// <summary>
        /// Counter key such as "NAME_COUNT" for the current run of indexed keys "NAME[0]",
        /// "NAME[1]", and so on. It is empty when no run is open.
        /// </summary>
        private static string EnumKeyStringOld = "";
        /// <summary>
        /// Length of the current run of indexed keys. It is written into the dictionary only when a
        /// different key ends the run.
        /// </summary>
        private static uint EnumKeyFoundCount = 0;
        /// <summary>
        /// Absolute or relative path of the numbered temp directory created by Init; ArchiveExtract
        /// builds all its working directories inside it. It is empty until Init runs.
        /// </summary>
        private static string currentTempDir = string.Empty;
        private static string currentRootDir = string.Empty;

        //This object is used for caching BaseFwUpdater.
        private static Dictionary<string, IBaseFwUpdaterWrapper> assemblyCacheWrapperHandle = new Dictionary<string, IBaseFwUpdaterWrapper>();
        /// <summary>
        /// Maps the same DLL file name used as the wrapper cache key to the directory that DLL was
        /// loaded from. On a cache hit ArchiveExtract restores the process working directory to it.
        /// Entries are added only for non-default archives, and nothing in this class removes them.
        /// </summary>
        private static Dictionary<string, string> assemblyCacheDirectory = new Dictionary<string, string>();
        #endregion

        /// <summary>
        /// Resets the state of the archive description parser.
        /// </summary>
        internal static void Reset()
        {
            // archive_parameters_get does not call this itself. State from an earlier or
            // interrupted parse therefore carries into the next descriptor unless a caller resets
            // first. A leftover value flag of 1 would shift every key/value pair by one node.
            ValueFlag = 0;
            KeyString = "";
            EnumKeyStringOld = "";
            EnumKeyFoundCount = 0;
        }

        #region internal interface methods

        /// <summary>
        /// Runs its body only while not initialized, so repeated calls before Cleanup are no-ops
        /// that still return 0. Stale temp directories are removed before the new one is numbered.
        /// </summary>
        internal static uint Init(string rootDirectory)
        {
            // Example: the root holds "fwtemp_1" and "fwtemp_2". DirsWithNameDelete removes both,
            // LatestDirGet then finds none, and the new directory is "fwtemp_1". If "fwtemp_2"
            // could not be deleted, the numbering would continue and produce "fwtemp_3".
            string fwtempDirectory = "fwtemp";
            string fwtempDirectoryModified = string.Empty;

            if (FwArchiveHandlerInitialized == 0)
            {

                // Clear all folders in root dir according to naming condition
                DirsWithNameDelete(rootDirectory, fwtempDirectory);

                // check and create the temp directory (for now the temp directory is fixed)
                DirCheckCreate(rootDirectory, fwtempDirectory, out fwtempDirectoryModified);

                // The temp path is only as absolute as rootDirectory is. ArchiveExtract later
                // calls GetFullPath on paths derived from it.
                currentTempDir = Path.Combine(rootDirectory, fwtempDirectoryModified);
                currentRootDir = rootDirectory;

                // Set only after both directory steps returned. An exception from DirCheckCreate
                // leaves the flag at 0, so the next Init retries.
                FwArchiveHandlerInitialized = 1;
            }
            return 0;
        }

        /// <summary>
        /// Empties the temp directory but keeps the directory itself. The flag returns to 0 even if
        /// emptying failed, so the next Init deletes and renumbers the temp directories. The return
        /// value is always 0.
        /// </summary>
        internal static uint Cleanup()
        {
            if (FwArchiveHandlerInitialized == 1)
            {
                try
                {
                    // A null or empty path, meaning Init never set one, skips the clean step but
                    // still resets the flag.
                    if (currentTempDir != null && (!currentTempDir.Equals(string.Empty)))
                    {
                        try
                        {
                            DirClean(currentTempDir);
                        }
                        catch
                        {
                            LogFileHelper.LogFileWrite(new InfoOutputToLog("Could not clear temp directory."));
                        }
                    }
                }
                catch { }
                FwArchiveHandlerInitialized = 0;
            }
            return 0;
        }

        /// <summary>
        /// Given an archive file, extract its content into the temp directory, including a unique directory id. 
        /// unique directory id: start with fwDataDirectoryName and always the succeeding number as successor name for a directory already existent
        /// </summary>
        /// <param name="ProcessId">A unique id per client. (ConversationId)</param>
        /// <param name="archivePath">An absolute path on the server. Not neccessarily located within the server root directory. </param>
        /// <see cref="Init(string)"/>
        internal static void ArchiveExtract(
             uint ProcessId,
             Dictionary<string, string> PlatformConnectionInfo,
             string archivePath,
             string defaultArchivePath,
             out List<Dictionary<string, object>> FWParamDArray,
             out IBaseFwUpdaterWrapper updaterWrapper,
             out string fwDataDirectoryRelative,
             out string fwDataDirectoryAbsolute
             )
        {
            // Each out value is assigned early so that every return and throw path has defined
            // values. On any exception the catch at the end replaces the list and wrapper with
            // empty or null results before rethrowing.
            FWParamDArray = new List<Dictionary<string, object>>();
            string fwDataDirectoryName = string.Empty;
            string fwDataDirectoryTemp = string.Empty;
            string fwDataDirectoryNameModified = string.Empty;

            string fwDllDirectoryName = string.Empty;
            string fwDllDirectoryTemp = string.Empty;

            string scalexioPlatformType = string.Empty;
            string fwPackageFileName = string.Empty;
            uint fwPackageDLLVersion = 0;
            string archiveFileName = string.Empty;

            // Stays "0.0.0" if the descriptor has no VERSION entry. Such an archive then falls
            // below every format threshold checked later: 2.0.0, 3.0.0, 4.0.0 and 6.0.0.
            string VERSION = "0.0.0";
            string embedded_firmware_description = null;
            uint CRC32ArchiveValue = 0;
            uint CRC32ArchiveValueDescriptor = 0;
            bool descriptorCRC32Available = false;

            // Cleared at the start of every call. It is set again only when the
            // family-plus-simulator branch switches to the internal updater and the archive is not
            // the default archive.
            FwUpdateManager.CurrentInstance.SCALEXIO32BitArchiveMode = false;

            try
            {
                #region check if archive file exists
                try
                {
                    // The bare exception only routes control into the catch, which turns a missing
                    // file into the archive-specific not-found exception.
                    if (!File.Exists(archivePath))
                    {
                        throw new Exception();
                    }
                }
                catch
                {
                    LogFileHelper.LogFileWrite(new InfoOutputToLog("Could not find archive file."));
                    throw new ArcHandlingArcNotFoundException();
                }
                #endregion

                #region create dir for extracting archive
                try
                {
                    // Example: ProcessId 7 gives "fwdata_7". Old "fwdata_7_N" directories are
                    // deleted and "fwdata_7_1" is created. Each process id therefore gets its own
                    // data directory inside the shared temp directory.
                    fwDataDirectoryName = NameIdCombine(ProcessId, "fwdata");

                    //Clear all folders in root dir according to naming condition
                    DirsWithNameDelete(currentTempDir, fwDataDirectoryName);

                    //now checking for the successor name for the directory
                    try
                    {
                        // LatestDirGet lists the temp directory and throws if it no longer exists.
                        // The retry below recreates it once and numbers again from an empty
                        // directory.
                        DirCheckCreate(currentTempDir, fwDataDirectoryName, out fwDataDirectoryNameModified);
                    }
                    catch
                    {
                        System.IO.Directory.CreateDirectory(currentTempDir);
                        DirCheckCreate(currentTempDir, fwDataDirectoryName, out fwDataDirectoryNameModified);
                    }

                    fwDataDirectoryTemp = Path.Combine(currentTempDir, fwDataDirectoryNameModified);
                }
                catch
                {
                    LogFileHelper.LogFileWrite(new InfoOutputToLog("Could not create archive temp directory."));
                    throw new ArcHandlingTempDirException();
                }
                #endregion

                #region extract archive
                // Throws if no connection data is registered for this ProcessId. The outer catch
                // then logs and rethrows it.
                PlatformConnectionData fwManagerPlatformConnectionData = FwUpdateManager.CurrentInstance.Pfcds[ProcessId];
                UInt32 CRCArchiveToUpdate;
                bool archiveContainsDLL;
                bool archiveContainsDLLX64;

                // The first platform group: a named family and the test simulator. For these, the
                // archive CRC is computed while unzipping instead of from the extracted directory.
                if (CommonUtils.FwManagerPlatformTypeCheck(fwManagerPlatformConnectionData, "SCALEXIO") || CommonUtils.FwManagerPlatformTypeCheck(fwManagerPlatformConnectionData, PlatformType.TestSimulator.ToString()))
                {
                    // These receive out values that this branch does not need.
                    UInt32 dummy;
                    bool dummyBool;


                    // check if x64 zip archive is internal and to be extracted with X64 FW Mananger
                    if (1 == ZipExtract(ProcessId, 
                                        false,
                                        true,
                                        fwManagerPlatformConnectionData.fwManagerIs64BitProcess, // x64loaded
                                        false, // getbasedllFromDefaultArc
                                        archivePath,
                                        fwDataDirectoryTemp,
                                        "FIRMWARE.zip",
                                        null,
                                        out CRCArchiveToUpdate,
                                        out archiveContainsDLL,
                                        out archiveContainsDLLX64,
                                        null))
                    {
                        // ZipExtract returned 1, meaning the host is 64-bit and the archive has no
                        // root "x64.arc" entry. The updater DLL is then taken from the default
                        // archive instead of the archive being updated.
                        fwManagerPlatformConnectionData.internalBaseFwUpdaterMode = true;

                        if (!fwManagerPlatformConnectionData.defaultArchiveFlag)
                        {
                            FwUpdateManager.CurrentInstance.SCALEXIO32BitArchiveMode = true;
                        }

                        LogFileHelper.LogFileWrite(new InfoOutputToLog("Using internal update dll for SCALEXIO system."));

                        // get dll always from default archive
                        DirClean(fwDataDirectoryTemp);
                        // The archive is unpacked again with the 64-bit flag off, so its DLL
                        // entries are written too. The CRC is computed again into
                        // CRCArchiveToUpdate over the same excluded-entry rule.
                        ZipExtract(ProcessId, 
                                   false,
                                   true,
                                   false, // x64loaded
                                   false, // getbasedllFromDefaultArc
                                   archivePath,
                                   fwDataDirectoryTemp,
                                   "FIRMWARE.zip",
                                   null,
                                   out CRCArchiveToUpdate,
                                   out archiveContainsDLL,
                                   out dummyBool,
                                   null);
                        // The archive's own updater DLLs are removed so that the matching DLLs
                        // from the default archive, extracted next, are the only ones moved to the
                        // DLL directory later.
                        WildCardFilesDelete(fwDataDirectoryTemp, "*BaseFwUpdater*.dll");
                        // Include-only extraction from defaultArchivePath. Because that file name
                        // usually starts with the default-archive prefix, ZipExtract renames the
                        // family updater DLL to its X64 name as it writes it.
                        ZipExtract(ProcessId, 
                                   false,
                                   false,
                                   false, // x64loaded
                                   false, //getbasedllFromDefaultArc
                                   defaultArchivePath,
                                   fwDataDirectoryTemp,
                                   null,
                                   "*BaseFwUpdater*.dll",
                                   out dummy,
                                   out dummyBool,
                                   out dummyBool,
                                   null);
                        // The update server name is chosen by whether the archive itself is the
                        // default archive. Only the default archive gets the 64-bit server name.
                        if (Path.GetFileName(archivePath).StartsWith("SCALEXIOFwArchiveDefault"))
                        {
                            fwManagerPlatformConnectionData.updateServerName = "FwManager64Ctrl1.exe";
                        }
                        else
                        {
                            fwManagerPlatformConnectionData.updateServerName = "FwManagerCtrl1.exe";
                        }
                        // From here on the process counts as 32-bit. The later 32-bit support
                        // check therefore applies, and the x64.zip extraction near the end of the
                        // method is skipped.
                        fwManagerPlatformConnectionData.fwManagerIs64BitProcess = false; // for external dll
                    }

                    // A default archive always uses the internal updater, whether or not the probe
                    // above returned 1.
                    if (fwManagerPlatformConnectionData.defaultArchiveFlag)
                    {
                        fwManagerPlatformConnectionData.internalBaseFwUpdaterMode = true;
                    }
                }
                else // not SCALEXIO
                {
                    // Other platform types. CRCArchiveToUpdate gets a value here because the probe
                    // below runs without CRC calculation.
                    CRCArchiveToUpdate = 0;
                    bool fwArchivesAvailable;
                    UInt32 dummy;
                    // In this probe CRC is off, so every entry is written. On a 64-bit host with
                    // AlsoCopyDLLWhenNot64Bit set, DLL entries are written with a ".tmp" extension
                    // instead of ".dll".
                    bool dummyBool;



                    // check if internal and to be extracted with X64 FW Mananger - For DS1202 and DS1007
                    if (1 == ZipExtract(ProcessId, 
                                        true,
                                        false,
                                        fwManagerPlatformConnectionData.fwManagerIs64BitProcess, // x64loaded
                                        false, //getbasedllFromDefaultArc
                                        archivePath,
                                        fwDataDirectoryTemp,
                                        null,
                                        null,
                                        out CRCArchiveToUpdate,
                                        out archiveContainsDLL,
                                        out archiveContainsDLLX64,
                                        null))
                    {
                        // Only the two board types named here switch to the internal updater.
                        // Other types keep the probe's extraction as it is.
                        if (CommonUtils.FwManagerPlatformTypeCheck(fwManagerPlatformConnectionData, "DS1007") ||
                            CommonUtils.FwManagerPlatformTypeCheck(fwManagerPlatformConnectionData, "DS1202"))
                        {
                            fwManagerPlatformConnectionData.internalBaseFwUpdaterMode = true;

                            LogFileHelper.LogFileWrite(new InfoOutputToLog("Using internal update dll for DS1202 / DS1007 system."));

                            // get dll always from default archive
                            DirClean(fwDataDirectoryTemp);
                            // Clean re-extraction with no renaming, so the archive's DLLs are
                            // present under their real names. The CRC output is a placeholder that
                            // the next line overwrites.
                            ZipExtract(ProcessId, 
                                       false,
                                       false,
                                       false, // x64loaded
                                       false, //getbasedllFromDefaultArc
                                       archivePath,
                                       fwDataDirectoryTemp,
                                       null,
                                       null,
                                       out CRCArchiveToUpdate,
                                       out archiveContainsDLL,
                                       out dummyBool,
                                       null);
                            // The directory CRC is taken before the archive's own updater DLLs are
                            // deleted, so they are part of the checksum. The value is later used
                            // as CRC32ArchiveValue in internal mode.
                            CRCArchiveToUpdate = CRC32Utils.dirCRC32Calc(fwDataDirectoryTemp);
                            WildCardFilesDelete(fwDataDirectoryTemp, "*BaseFwUpdater*.dll");
                            // Only the directory of defaultArchivePath is used. The default
                            // archive read here has a fixed file name with version 1.0.0 in that
                            // directory.
                            string defaultArchive = Path.GetDirectoryName(defaultArchivePath);
                            defaultArchive = Path.Combine(defaultArchive, "SCALEXIOFwArchiveDefault" + "1.0.0" + ".arc");
                            // Both board types use the literal name "BaseFwUpdater.dll". Without a
                            // "*", ZipExtract's regex matches just names containing that text.
                            // Because the default archive name triggers reconditioning, the file
                            // is written under the board-specific X64 version-6 name.
                            string filenameWildcard = string.Empty;
                            if (CommonUtils.FwManagerPlatformTypeCheck(fwManagerPlatformConnectionData, "DS1007"))
                            {
                                filenameWildcard = "BaseFwUpdater.dll";
                            }
                            else if (CommonUtils.FwManagerPlatformTypeCheck(fwManagerPlatformConnectionData, "DS1202"))
                            {
                                filenameWildcard = "BaseFwUpdater.dll";
                            }
                            else
                            {
                                filenameWildcard = "SCALEXIOBaseFwUpdater*.dll";
                            }

                            ZipExtract(ProcessId,
                                       false,
                                       false,
                                       false, // x64loaded DS1202/DS1007 use 32 bit dll
                                       false, //getbasedllFromDefaultArc
                                       defaultArchive,
                                       fwDataDirectoryTemp,
                                       null,
                                       filenameWildcard,
                                       out dummy,
                                       out fwArchivesAvailable,
                                       out dummyBool,
                                       null);

                            // Internal mode on these boards always uses the 32-bit control server,
                            // as the comment on the ZipExtract call above notes.
                            fwManagerPlatformConnectionData.updateServerName = "FwManagerCtrl1.exe";

                            fwManagerPlatformConnectionData.fwManagerIs64BitProcess = false; // for external dll

                        }
                    }

                    // An archive with no DLL entry and no "x64.arc" entry is treated as a default
                    // archive. archiveContainsDLL comes from the last ZipExtract call on the
                    // archive itself in this branch.
                    if (!(archiveContainsDLL || archiveContainsDLLX64))
                    {
                        fwManagerPlatformConnectionData.defaultArchiveFlag = true;
                    }
                }

                // Stored for the checksum step below. That step reads it back for the first
                // platform group and for the two boards in internal mode.
                fwManagerPlatformConnectionData.CurrentArchiveCRC = CRCArchiveToUpdate;

                // Only the test simulator with a default archive reads the alternate descriptor
                // file. Every other case reads "FWArchive.xml", which ZipExtract also treats as
                // the descriptor when computing CRCs.
                if (fwManagerPlatformConnectionData.defaultArchiveFlag && CommonUtils.FwManagerPlatformTypeCheck(fwManagerPlatformConnectionData, PlatformType.TestSimulator.ToString()))
                {
                    try
                    {
                        // Any failure here, including a missing file or malformed XML, becomes a
                        // temp-directory exception after archive_parameters_get has logged the
                        // parser message.
                        archive_parameters_get(Path.Combine(fwDataDirectoryTemp, "FWArchiveDS1403.xml"), FWParamDArray, out embedded_firmware_description);
                    }
                    catch
                    {
                        LogFileHelper.LogFileWrite(new InfoOutputToLog("Could not access DS1403 description file in archive temp directory."));
                        throw new ArcHandlingTempDirException();
                    }
                }
                else
                {
                    try
                    {
                        archive_parameters_get(Path.Combine(fwDataDirectoryTemp, "FWArchive.xml"), FWParamDArray, out embedded_firmware_description);
                    }
                    catch
                    {
                        LogFileHelper.LogFileWrite(new InfoOutputToLog("Could not access description file in archive temp directory."));
                        throw new ArcHandlingTempDirException();
                    }
                }


                //This check is used for SCALEXIO test PC and simulator. 
                //Before updating, need to check the dll file matches the archive file. 
                string dllFileNameForUpdate = string.Empty;
                // Throws if the descriptor produced no groups, or possibly if the key is missing.
                // The error is swallowed, the name stays empty and the platform match check below
                // is skipped.
                try
                {
                    CommonUtils.GetDictVal(FWParamDArray[0], "UPDATE_DLL_FILENAME", out dllFileNameForUpdate);
                }
                catch
                {

                }

                // Example: platform type "ABC" accepts a DLL name "ABCBaseFwUpdater4.dll" by
                // prefix. The test simulator also accepts one other fixed prefix, and the first
                // family's prefix is accepted only with the default archive.
                if (dllFileNameForUpdate != string.Empty)
				{
                    string pfType = string.Empty;
                    bool foundMatching = false;
                    // A connection without a "PlatformType" entry leaves foundMatching false,
                    // which gives the mismatch exception.
                    if (fwManagerPlatformConnectionData.PlatformConnectionInfo.TryGetValue("PlatformType", out pfType))
                    {
                        if (dllFileNameForUpdate.StartsWith(pfType)) //SCALEXIOXXXXXX
                        {
                            foundMatching = true;
                        }
                        else if (pfType.Equals(PlatformType.TestSimulator.ToString()))
                        {
                            if (dllFileNameForUpdate.StartsWith("MABX3"))
                            {
                                foundMatching = true;
                            }
                            else if (fwManagerPlatformConnectionData.defaultArchiveFlag && dllFileNameForUpdate.StartsWith("SCALEXIO"))
                            {
                                foundMatching = true;
                            }
                        }
                    }

                    if (foundMatching == false)
                    {
                        LogFileHelper.LogFileWrite(new InfoOutputToLog("Platform type and archive type do not match."));
                        throw new ArcHandlingPlatformMismatchException();
                    }
                }
                
                CRC32ArchiveValueDescriptor = 0;
                descriptorCRC32Available = false;
                try
                {
                    CommonUtils.GetDictVal(FWParamDArray[0], "VERSION", out VERSION);
                    // Unless VERSION compares lower (-1) than 2.0.0, the descriptor must carry
                    // ARCHIVE_CHECKSUM and the checksum comparison further down is armed.
                    if (-1 != FwUpdateCmdList.VersionStringCompare(VERSION, "2.0.0", false))
                    {
                        descriptorCRC32Available = true;
                        LogFileHelper.LogFileWrite(new InfoOutputToLog("CRC consistency check enabled."));

                        try
                        {
                            string crcStr = string.Empty;
                            CommonUtils.GetDictVal(FWParamDArray[0], "ARCHIVE_CHECKSUM", out crcStr);
                            // Substring(2) drops a two-character prefix before hex parsing.
                            // Example: "0x1A2B3C4D" gives 0x1A2B3C4D. A failed parse leaves 0. A
                            // string shorter than 2 characters throws, which the catch treats as
                            // expected value 0.
                            UInt32.TryParse(crcStr.Substring(2), System.Globalization.NumberStyles.HexNumber, null, out CRC32ArchiveValueDescriptor);
                            // A descriptor carrying exactly this fixed value switches the checksum
                            // comparison off for the archive.
                            if (CRC32ArchiveValueDescriptor == 0x14011005)
                            {
                                LogFileHelper.LogFileWrite(new InfoOutputToLog("Consistency check disabled."));
                                descriptorCRC32Available = false;
                            }
                        }
                        catch
                        {
                            // Missing or unreadable checksum text keeps the comparison armed with
                            // 0 as the expected value.
                            descriptorCRC32Available = true;
                            CRC32ArchiveValueDescriptor = 0;
                        }
                    }
                    else
                    {
                        // For descriptors below 2.0.0, descriptorCRC32Available stays false, so no
                        // checksum comparison takes place for them.
                        LogFileHelper.LogFileWrite(new InfoOutputToLog("Consistency check enabled."));
                    }
                }
                catch
                {
                    // Reached when VERSION or the first group is unavailable. The comparison is
                    // armed with 0 as the expected value.
                    descriptorCRC32Available = true;
                    CRC32ArchiveValueDescriptor = 0;
                }


                CRC32ArchiveValue = 0;
                if (descriptorCRC32Available)
                {
                    try
                    {
                        // There are three sources for the computed CRC. The first platform group
                        // uses the value ZipExtract produced. The two boards in internal mode use
                        // the directory CRC stored at extraction. All others hash the extracted
                        // data directory now.
                        if (!(CommonUtils.FwManagerPlatformTypeCheck(fwManagerPlatformConnectionData, PlatformType.TestSimulator.ToString()) || CommonUtils.FwManagerPlatformTypeCheck(fwManagerPlatformConnectionData, "SCALEXIO")))
                        {
                            if (CommonUtils.FwManagerPlatformTypeCheck(fwManagerPlatformConnectionData, "DS1202") ||
                                CommonUtils.FwManagerPlatformTypeCheck(fwManagerPlatformConnectionData, "DS1007"))
                            {
                                if (fwManagerPlatformConnectionData.internalBaseFwUpdaterMode)
                                {
                                    CRC32ArchiveValue = fwManagerPlatformConnectionData.CurrentArchiveCRC;
                                }
                                else
                                {
                                    try
                                    {
                                        CRC32ArchiveValue = CRC32Utils.dirCRC32Calc(fwDataDirectoryTemp);
                                    }
                                    catch
                                    {
                                        CRC32ArchiveValue = 0;
                                    }
                                }
                            }
                            else
                            {
                                try
                                {
                                    CRC32ArchiveValue = CRC32Utils.dirCRC32Calc(fwDataDirectoryTemp);
                                }
                                catch
                                {
                                    CRC32ArchiveValue = 0;
                                }
                            }
                        }
                        else
                        {
                            CRC32ArchiveValue = fwManagerPlatformConnectionData.CurrentArchiveCRC;

                        }
                        // Zero counts as a failed calculation. The catch logs it and leaves 0, and
                        // the comparison below still runs against the descriptor value.
                        if (CRC32ArchiveValue == 0)
                        {
                            throw new Exception();
                        }
                    }
                    catch
                    {
                        LogFileHelper.LogFileWrite(new InfoOutputToLog("CRC calculation failed."));
                        CRC32ArchiveValue = 0;
                    }
                }

                // archive_parameters_get adds defaults when a group lacks these keys (x86 "TRUE",
                // x64 "FALSE"), so the first group normally has both. The Equals test is exact and
                // case-sensitive.
                object FwSupportedObj = string.Empty;
                if (FWParamDArray[0].TryGetValue("x86_PLATFORM_SUPPORT", out FwSupportedObj))
                {
                    if (FwSupportedObj.Equals("TRUE"))
                    {
                        fwManagerPlatformConnectionData.archiveSupports32Bit = true;
                        LogFileHelper.LogFileWrite(new InfoOutputToLog("Archive supports 32bit."));
                    }

                }
                FwSupportedObj = string.Empty;
                if (FWParamDArray[0].TryGetValue("x64_PLATFORM_SUPPORT", out FwSupportedObj))
                {
                    if (FwSupportedObj.Equals("TRUE"))
                    {
                        fwManagerPlatformConnectionData.archiveSupports64Bit = true;
                        LogFileHelper.LogFileWrite(new InfoOutputToLog("Archive supports 64bit."));
                    }
                }

                // The 64-bit support check applies only outside the first platform group and the
                // two boards. For those, the code above may already have fallen back to a 32-bit
                // updater.
                if (!(
                     CommonUtils.FwManagerPlatformTypeCheck(fwManagerPlatformConnectionData, "DS1202") ||
                     CommonUtils.FwManagerPlatformTypeCheck(fwManagerPlatformConnectionData, "DS1007") ||
                     CommonUtils.FwManagerPlatformTypeCheck(fwManagerPlatformConnectionData, "SCALEXIO") ||
                     CommonUtils.FwManagerPlatformTypeCheck(fwManagerPlatformConnectionData, PlatformType.TestSimulator.ToString())
                     )
                    )
                {
                    // A 64-bit process loading a non-default archive whose descriptor does not
                    // declare x64 support is rejected.
                    if (fwManagerPlatformConnectionData.fwManagerIs64BitProcess && !fwManagerPlatformConnectionData.defaultArchiveFlag && !fwManagerPlatformConnectionData.archiveSupports64Bit)
                    {
                        if (FwUpdateManager.CurrentInstance.MsgWrp != null)
                        {
                            // With a message wrapper, the user sees a dialog and the generic
                            // format exception follows. Without one, a specific exception is
                            // thrown instead. The result code is not used either way. The same
                            // pattern repeats for each later check.
                            IContext ctx1 = FwUpdateManager.CurrentInstance.MsgWrp.CreateContext(new ArchiveDoesNotSupport64Bit());
                            DialogResultCode res = ctx1.Show();

                            ctx1.Dispose();

                            throw new ArcHandlingArcFormatException();
                        }
                        else
                        {
                            throw new ArcHandlingArchiveDoesNotSupport64BitException();
                        }
                    }
                }
                // Applies to every platform, including processes switched to 32-bit by the
                // internal-updater paths above.
                if (!fwManagerPlatformConnectionData.fwManagerIs64BitProcess && !fwManagerPlatformConnectionData.archiveSupports32Bit)
                {
                    if (FwUpdateManager.CurrentInstance.MsgWrp != null)
                    {
                        IContext ctx1 = FwUpdateManager.CurrentInstance.MsgWrp.CreateContext(new ArchiveDoesNotSupport32Bit());
                        DialogResultCode res = ctx1.Show();

                        ctx1.Dispose();

                        throw new ArcHandlingArcFormatException();
                    }
                    else
                    {
                        throw new ArcHandlingArchiveDoesNotSupport32BitException();
                    }

                }

				// Both sides use the value after ZipExtract's final XOR, or the directory CRC. A
				// failed calculation (0) therefore mismatches any nonzero expected value.
				if (descriptorCRC32Available && (CRC32ArchiveValue != CRC32ArchiveValueDescriptor))
				{
					LogFileHelper.LogFileWrite(new InfoOutputToLog("Checksum mismatch detected."));
					if (FwUpdateManager.CurrentInstance.MsgWrp != null)
					{
						IContext ctx1 = FwUpdateManager.CurrentInstance.MsgWrp.CreateContext(new ArchiveConsistencyError());
						DialogResultCode res = ctx1.Show();

						ctx1.Dispose();

						throw new ArcHandlingArcFormatException();
					}
					else
					{
						throw new ArcHandlingInconsistentArchiveException();
					}
				}


                // For the first platform group, an extra connection check requires descriptor
                // format 6.0.0 or newer.
                if (CommonUtils.FwManagerPlatformTypeCheck(fwManagerPlatformConnectionData, PlatformType.TestSimulator.ToString()) || CommonUtils.FwManagerPlatformTypeCheck(fwManagerPlatformConnectionData, "SCALEXIO"))
                {
                    if (CommonUtils.FwManagerDS6001Check(fwManagerPlatformConnectionData))
                    {
                        if (-1 == FwUpdateCmdList.VersionStringCompare(VERSION, "6.0.0", false))
                        {
                            if (FwUpdateManager.CurrentInstance.MsgWrp != null)
                            {
                                IContext ctx1 = FwUpdateManager.CurrentInstance.MsgWrp.CreateContext(new ArchiveFormatOutdated());
                                DialogResultCode res = ctx1.Show();

                                ctx1.Dispose();

                                throw new ArcHandlingArcFormatException();
                            }

                            else
                            {
                                throw new ArcHandlingArchiveFormatOutdatedException();
                            }
                        }
                    }
                }

                // The two board types require descriptor format 3.0.0 or newer.
                if (CommonUtils.FwManagerPlatformTypeCheck(fwManagerPlatformConnectionData, "DS1202") || CommonUtils.FwManagerPlatformTypeCheck(fwManagerPlatformConnectionData, "DS1007"))
                {
                    if (-1 == FwUpdateCmdList.VersionStringCompare(VERSION, "3.0.0", false))
                    {
                        if (FwUpdateManager.CurrentInstance.MsgWrp != null)
                        {
                            IContext ctx1 = FwUpdateManager.CurrentInstance.MsgWrp.CreateContext(new ArchiveFormatOutdated());
                            DialogResultCode res = ctx1.Show();

                            ctx1.Dispose();

                            throw new ArcHandlingArcFormatException();
                        }
                        else
                        {
                            throw new ArcHandlingArchiveFormatOutdatedException();
                        }
                    }
                }

                // Descriptors at 4.0.0 or above mark the connection as supporting user
                // information.
                if (-1 != FwUpdateCmdList.VersionStringCompare(VERSION, "4.0.0", false))
                {                    
                    fwManagerPlatformConnectionData.archiveSupportsUserInfo = true;
                }

                // only unpack the x64 archive for FwManager ...
                if (fwManagerPlatformConnectionData.fwManagerIs64BitProcess)
                {
                    // ZipExtract wrote any root "x64.arc" entry as "x64.zip" in the data
                    // directory. Unpacking it there renames updater DLLs to X64 names, because the
                    // path ends in "x64.zip".
                    try
                    {
                        // can only unzip x64.arc, if we are already running in 64 bit process
                        bool dummyBool;
                        UInt32 dummy;
                        ZipExtract(ProcessId, 
                                   false,
                                   false,
                                   false, // x64loaded
                                   false, // getBaseDll
                                   Path.Combine(fwDataDirectoryTemp, "x64.zip"),
                                   fwDataDirectoryTemp,
                                   null,
                                   null,
                                   out dummy,
                                   out dummyBool,
                                   out dummyBool,
                                   null
                                   );

                    }
                    catch
                    {
                        // old archive formats do not contain x64.zip, this is no problem
                    }
                }
                #endregion

                #region create temp dir for dll copy
                // DirCheckCreate numbers a fresh "fwdll_N" on each call: "fwdll_1", then "fwdll_2"
                // and so on, until Init or Cleanup removes them. The DLLs moved by earlier calls
                // are not overwritten.
                try
                {

                    // extract dll file to another directory to let the locking problem do away
                    // e.g. fwdata/x64/basefwupdater.dll

                    DirCheckCreate(currentTempDir, "fwdll", out fwDllDirectoryName);
                    fwDllDirectoryTemp = Path.Combine(currentTempDir, fwDllDirectoryName);

                    // Only top-level files matching the file-system wildcard are moved. MoveTo
                    // fails if a file of the same name is already at the target, which the fresh
                    // numbered directory avoids.
                    MoveFiles(fwDataDirectoryTemp, fwDllDirectoryTemp, "*BaseFwUpdater*.dll");
                    // Absolute path of the new DLL directory, stored on the connection for use
                    // outside this method.
                    fwManagerPlatformConnectionData.DLLDirectoryAbsolute = Path.GetFullPath(fwDllDirectoryTemp);

                }
                catch
                {
                    LogFileHelper.LogFileWrite(new InfoOutputToLog("Could not create archive temp directory."));
                    throw new ArcHandlingTempDirException();
                }

                #endregion

                // The relative value is only the numbered directory name, such as "fwdata_7_1".
                // The absolute value is the full path inside the temp directory.
                fwDataDirectoryRelative = fwDataDirectoryNameModified;
                fwDataDirectoryAbsolute = fwDataDirectoryTemp;

                if (CommonUtils.FwManagerPlatformTypeCheck(fwManagerPlatformConnectionData, PlatformType.TestSimulator.ToString()) || CommonUtils.FwManagerPlatformTypeCheck(fwManagerPlatformConnectionData, "SCALEXIO"))
                {
                    // write CRC test file xml
                    string CrcTestFileName = Path.Combine(fwDataDirectoryAbsolute, "TESTFILE_Update.xml");
                    // Any earlier test file is replaced. A null description is concatenated as an
                    // empty string, giving an empty ROOT item.
                    if (File.Exists(CrcTestFileName))
                        File.Delete(CrcTestFileName);
                    string testFileDesc = "<ITEM ID=\"ROOT\"> " + embedded_firmware_description + " </ITEM>";
                    File.WriteAllText(CrcTestFileName, testFileDesc);
                }

                #region analyze fwarchive (archiveDescriptor / basefwupdater)
                updaterWrapper = null;

                // Get explicit names from archive
                fwPackageFileName = null;
                fwPackageDLLVersion = 0;
                try
                {
                    // The two board types prefer the RPC entries. If either entry is missing or
                    // its version is 0, the plain update DLL entries below are used instead.
                    if (CommonUtils.FwManagerPlatformTypeCheck(fwManagerPlatformConnectionData, "DS1007")
                        || CommonUtils.FwManagerPlatformTypeCheck(fwManagerPlatformConnectionData, "DS1202"))
                    {
                        try
                        {
                            CommonUtils.GetDictVal(FWParamDArray[0], "RPC_UPDATE_DLL_FILENAME", out fwPackageFileName);
                            CommonUtils.GetDictVal(FWParamDArray[0], "RPC_UPDATE_DLL_VERSION", out fwPackageDLLVersion);
                        }
                        catch
                        {

                        }
                    }

                    // A fallback that finds no UPDATE_DLL_FILENAME throws into the outer catch and
                    // becomes an archive format exception.
                    if (fwPackageFileName == null || fwPackageDLLVersion == 0)
                    {
                        CommonUtils.GetDictVal(FWParamDArray[0], "UPDATE_DLL_FILENAME", out fwPackageFileName);
                        CommonUtils.GetDictVal(FWParamDArray[0], "UPDATE_DLL_VERSION", out fwPackageDLLVersion);

                        //because of backwards compatibility (fwmanager 2017-a) with cUpg 
						fwManagerPlatformConnectionData.DS1007DS1202RPCArchiveAvailable = false;

					}
                    else
					{
                        //because of backwards compatibility (fwmanager 2017-a) with cUpg 
						fwManagerPlatformConnectionData.DS1007DS1202RPCArchiveAvailable = true;
					}
                    // In internal mode the descriptor's DLL name is replaced by a fixed name and
                    // version for each platform group. Otherwise the board types not named here
                    // get the second fixed board name.
                    if (fwManagerPlatformConnectionData.internalBaseFwUpdaterMode)
                    {
                        if (CommonUtils.FwManagerPlatformTypeCheck(fwManagerPlatformConnectionData, "SCALEXIO") ||
                            CommonUtils.FwManagerPlatformTypeCheck(fwManagerPlatformConnectionData, PlatformType.TestSimulator.ToString()))
                        {
                            fwPackageFileName = "SCALEXIOBaseFwUpdater4.dll";
                            fwPackageDLLVersion = 4;
                        }
                        else
                        {
                            if (CommonUtils.FwManagerPlatformTypeCheck(fwManagerPlatformConnectionData, "DS1007"))
                            {
                                fwPackageFileName = "DS1007BaseFwUpdater6.dll";
                                fwPackageDLLVersion = 6;
                            }
                            else
                            {
                                fwPackageFileName = "DS1202BaseFwUpdater6.dll";
                                fwPackageDLLVersion = 6;
                            }
                        }
                    }
                    // Example: "ABCBaseFwUpdater6.dll" becomes "ABCX64BaseFwUpdater6.dll". In
                    // internal mode this applies even though the process was switched to 32-bit.
                    // It matches the X64 names that ZipExtract gives default-archive DLLs when
                    // reconditioning.
                    if (fwManagerPlatformConnectionData.fwManagerIs64BitProcess || fwManagerPlatformConnectionData.internalBaseFwUpdaterMode)
                    {
                        fwPackageFileName = fwPackageFileName.Replace("BaseFwUpdater", "X64BaseFwUpdater");
                    }

                    // PLATFORM_TYPE and ARCHIVE_FILENAME are required. A failure here is turned
                    // into an archive format exception by the outer catch.
                    CommonUtils.GetDictVal(FWParamDArray[0], "PLATFORM_TYPE", out scalexioPlatformType);

                    CommonUtils.GetDictVal(FWParamDArray[0], "ARCHIVE_FILENAME", out archiveFileName);

                    try
                    {
                        string archive_type = string.Empty;
                        CommonUtils.GetDictVal(FWParamDArray[0], "ARCHIVE_TYPE", out archive_type);
                        // A missing ARCHIVE_TYPE is ignored. Only the exact text
                        // "GOLDEN_CODE_FIRMWARE" sets the flag.
                        if (archive_type.Equals("GOLDEN_CODE_FIRMWARE"))
                        {
                            fwManagerPlatformConnectionData.goldenCodeArchiveFlag = true;
                        }
                    }
                    catch
                    {

                    }

                    try
                    {
                        string archive_reqmin_fwmanager_version = string.Empty;
                        try
                        {
                            CommonUtils.GetDictVal(FWParamDArray[0], "REQ_MIN_FWMANAGER_VERSION", out archive_reqmin_fwmanager_version);
                        }
                        catch
                        {

                        }
                        // A comparison result of 1 means the archive requires a newer host than
                        // "5.0". Example: a required "5.1" against "5.0" rejects the archive. A
                        // missing key leaves the text empty and skips the check.
                        if ((!archive_reqmin_fwmanager_version.Equals(string.Empty)) && (1 == FwUpdateCmdList.VersionStringCompare(archive_reqmin_fwmanager_version, currentFwManagerVersion, false)))
                        {
                            if (FwUpdateManager.CurrentInstance.MsgWrp != null)
                            {
                                IContext ctx1 = FwUpdateManager.CurrentInstance.MsgWrp.CreateContext(new UnsupportedArchiveFormat());
                                DialogResultCode res = ctx1.Show();

                                ctx1.Dispose();

                                throw new ArcHandlingArcFormatException();
                            }
                            else
                            {
                                throw new ArcHandlingUnsupportedArchiveFormatException();
                            }
                        }
                    }
                    catch (ArcHandlingArcFormatException)
                    {
                        // These four specific exceptions are rethrown as new instances of the same
                        // type. Any other error in this block is swallowed.
                        throw new ArcHandlingArcFormatException();
                    }
                    catch (ArcHandlingUpdateServerCommunicationException)
                    {
                        throw new ArcHandlingUpdateServerCommunicationException();
                    }
                    catch (ArcHandlingPlatformStateUndefinedException)
                    {
                        throw new ArcHandlingPlatformStateUndefinedException();
                    }
                    catch (ArcHandlingUnsupportedArchiveFormatException)
                    {
                        throw new ArcHandlingUnsupportedArchiveFormatException();
                    }
                    catch
                    {

                    }
                }
                catch (ArcHandlingUnsupportedArchiveFormatException)
                {
                    // Only this exception type keeps its type through the outer catch. Every other
                    // failure in the naming block, including the dialog path's exception, surfaces
                    // as ArcHandlingArcFormatException.
                    throw new ArcHandlingUnsupportedArchiveFormatException();
                }
                catch
                {
                    throw new ArcHandlingArcFormatException();
                }

                try
                {
                    // The archive's actual file name must equal the descriptor's ARCHIVE_FILENAME
                    // exactly, including case. A null name throws and takes the same error path.
                    if (!archiveFileName.Equals(Path.GetFileName(archivePath)))
                    {
                        throw new Exception();
                    }
                }
                catch
                {
                    LogFileHelper.LogFileWrite(new InfoOutputToLog("Archive filename differs from archive description."));
                    throw new ArcHandlingArcFormatException();
                }
                // extract BaseFwUpdater

                IBaseFwUpdaterWrapper aiCandidate;

                // The cache is keyed by DLL file name alone. A hit reuses the wrapper loaded for
                // an earlier archive and restores the working directory where that DLL lives. The
                // DLLs just moved into the new directory are not loaded.
                if (assemblyCacheWrapperHandle.TryGetValue(fwPackageFileName, out aiCandidate))
                {
                    updaterWrapper = aiCandidate;

                    if (assemblyCacheDirectory.TryGetValue(fwPackageFileName, out fwDllDirectoryTemp))
                    {
                        System.IO.Directory.SetCurrentDirectory(fwDllDirectoryTemp);
                    }
                }
                else
                {
                    try
                    {
                        // On a miss the new DLL directory becomes the process working directory
                        // before the wrapper is created.
                        System.IO.Directory.SetCurrentDirectory(fwDllDirectoryTemp);
                        string dummy = Path.Combine(fwDllDirectoryTemp, fwPackageFileName);
                    }
                    catch
                    {
                        LogFileHelper.LogFileWrite(new InfoOutputToLog("Archive directory error."));
                        throw new ArcHandlingTempDirException();
                    }

                    try
                    {
                        // A default archive outside the first platform group gets a wrapper built
                        // from an empty path. Every other case loads the DLL file from the new
                        // directory.
                        if (fwManagerPlatformConnectionData.defaultArchiveFlag &&
                            (!CommonUtils.FwManagerPlatformTypeCheck(fwManagerPlatformConnectionData, "SCALEXIO")) && (!CommonUtils.FwManagerPlatformTypeCheck(fwManagerPlatformConnectionData, PlatformType.TestSimulator.ToString())))
                        {
                            aiCandidate = new BaseFwUpdaterWrapper(string.Empty);
                        }
                        else
                        {
                            aiCandidate = new BaseFwUpdaterWrapper(Path.Combine(fwDllDirectoryTemp, fwPackageFileName));
                        }
                    }
                    catch
                    {
                        LogFileHelper.LogFileWrite(new InfoOutputToLog("Error loading BaseFwUpdater."));

                        throw new BaseFwUpdaterLoadErrorException();

                    }

                    // Only wrappers for non-default archives are version-checked, told the host
                    // version and cached. A default-archive wrapper is created again on each call.
                    if (!fwManagerPlatformConnectionData.defaultArchiveFlag)
                    {
                        if (!aiCandidate.fw_updater_cmd_version_check_ok(fwPackageDLLVersion))
                        {
                            LogFileHelper.LogFileWrite(new InfoOutputToLog("Archive version mismatch."));
                            throw new BaseFwUpdaterVersionMismatchException();
                        }

                        // Registers the host version "5.0" with the newly loaded updater before it
                        // is cached.
                        aiCandidate.fw_updater_cmd_host_version_set(currentFwManagerVersionMajor, currentFwManagerVersionMinor);

                        // Both caches are filled together with the same key, so a later hit finds
                        // the matching directory. Add throws if the key is already present.
                        assemblyCacheWrapperHandle.Add(fwPackageFileName, aiCandidate);
                        assemblyCacheDirectory.Add(fwPackageFileName, fwDllDirectoryTemp);
                    }

                    updaterWrapper = aiCandidate;
                }

                if (!fwManagerPlatformConnectionData.defaultArchiveFlag)
                {
                    // The board type check inside the updater is skipped in internal mode, where
                    // the DLL came from the default archive rather than from this archive.
                    if (!fwManagerPlatformConnectionData.internalBaseFwUpdaterMode && !updaterWrapper.fw_updater_cmd_board_type_check_ok(PlatformConnectionInfo))
                    {
                        LogFileHelper.LogFileWrite(new InfoOutputToLog("Platform type and archive type do not match."));
                        throw new ArcHandlingPlatformMismatchException();
                    }

                    // Lets the updater fill defaults into the parameter list for this connection.
                    // The list stays shared with the caller.
                    updaterWrapper.fw_updater_cmd_archive_parameters_default_init(PlatformConnectionInfo, FWParamDArray);
                }
                #endregion
            }
            catch (System.Exception ex)
            {
                // Every failure in the method ends here. The list is replaced by an empty one, the
                // wrapper and relative path are cleared, and the exception is rethrown.
                LogFileHelper.LogFileWrite(new InfoOutputToLog("Could not extract archive."));
                FWParamDArray = new List<Dictionary<string, object>>();
                updaterWrapper = null;
                fwDataDirectoryRelative = null;

                throw ex;
            }

        }

        /// <summary>
        /// Returns 1 only for a 64-bit host (hostPfType64Bit) when the archive has no root entry
        /// named exactly "x64.arc"; otherwise it returns 0. Exclude and include names select
        /// entries. With CRC32Calculation set, the CRC runs over every selected entry's bytes,
        /// while non-relevant entries are read but not written.
        /// </summary>
        internal static uint ZipExtract(uint ProcessId, bool AlsoCopyDLLWhenNot64Bit, bool CRC32Calculation, bool hostPfType64Bit, bool getBaseDllFromDefaultArc, string ArchiveZipFile, string DestinationFolder, string ExcludeFileName, string IncludeFileName, out UInt32 CRCValue, out bool ContainsDll, out bool ContainsX64Dll, string DestinationFileName = null)
        {
            // The running CRC starts at all ones and is passed into every CountCrc call. With no
            // data hashed, the result is UInt32.MaxValue XOR the final constant.
            CRCValue = UInt32.MaxValue; //InvalidCRC

            ContainsDll = false;
            ContainsX64Dll = false;

            PlatformConnectionData thePfCD;

            uint ret = 0;
            bool BaseDllX64 = false;
            bool WithX64_ARC = false;
            bool archiveFormatReconditioning = false;
            bool archiveFormatReconditioningStd = false;
            bool archiveFormatReconditioningDS1007 = false;

            // The connection data decides which descriptor name is excluded from the checksum span
            // and which renaming rule applies.
            thePfCD = FwUpdateManager.CurrentInstance.Pfcds[ProcessId];

            string archiveLower = ArchiveZipFile.ToLower();

            // Archives whose path ends in "x64.zip" rename their updater DLLs to X64 names as they
            // are written.
            if (archiveLower.EndsWith("x64.zip"))
            {
                BaseDllX64 = true;
            }
            else
            {
                archiveLower = Path.GetFileName(archiveLower);

                // Any archive whose file name starts with the default-archive prefix has its
                // updater DLL renamed by platform. One board type gets its own X64 name, the other
                // board type another, and all remaining types the family X64 name.
                if (archiveLower.StartsWith("scalexiofwarchivedefault"))
                {
                    archiveFormatReconditioning = true;

                    if (CommonUtils.FwManagerPlatformTypeCheck(thePfCD, "DS1202"))
                    {
                        archiveFormatReconditioningStd = true;
                    }
                    else if (CommonUtils.FwManagerPlatformTypeCheck(thePfCD, "DS1007"))
                    {
                        archiveFormatReconditioningDS1007 = true;
                    }
                }

            }

            using (ZipArchive archive = ZipFile.OpenRead(ArchiveZipFile))
            {
                // loop for all files in archive
                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    // Relevance only matters when CRC is on. Without CRC every selected entry is
                    // written, relevant or not.
                    bool flag_Relevant = true;

                    //special case in not 64 bit mode, do not extract X64.arc files
                    if (hostPfType64Bit)
                    {
                        // ZipArchiveEntry.ToString returns the full entry name. On a 64-bit host,
                        // DLLs in any folder are marked irrelevant.
                        if (entry.ToString().EndsWith(".dll"))
                        {
                            flag_Relevant = false;
                        }
                    }

                    else
                    {
                        if (entry.ToString().Equals("x64.arc"))
                        {
                            flag_Relevant = false;
                        }
                    }

                    // Only a root-level entry named exactly "x64.arc" in lowercase counts for the
                    // return value and ContainsX64Dll.
                    if (entry.ToString().Equals("x64.arc"))
                    {
                        WithX64_ARC = true;
                    }

                    // entry.Name has no folder part, so nested files are written flat into
                    // DestinationFolder. Folder entries yield an empty name.
                    string fileName = Path.GetFileName(entry.Name);
                    if (fileName.EndsWith("x64.arc") || fileName.EndsWith("X64.arc"))
                    {
                        // Example: "x64.arc" is written as "x64.zip". That is the path
                        // ArchiveExtract later passes back in to unpack the 64-bit files.
                        fileName = fileName.Replace(".arc", ".zip");    // just cosmetics
                    }

                    // Set for any ".dll" entry, before and independent of the include and exclude
                    // selection.
                    if (fileName.EndsWith(".dll"))
                    {
                        ContainsDll = true;
                    }
                    
                    bool flag_FwIni = false;
                    // The default archive (except on one excluded platform type) treats the
                    // alternate descriptor as the descriptor file. Other archives use
                    // "FWArchive.xml". The flag only changes how that file's bytes enter the CRC.
                    if (thePfCD.defaultArchiveFlag && !CommonUtils.FwManagerPlatformTypeCheck(thePfCD, PlatformType.DS1401.ToString()))
                    {
                        // extract FWArchiveDS1403.xml
                        if (-1 != fileName.IndexOf("FWArchiveDS1403.xml"))
                        {
                            flag_FwIni = true;
                        }
                        else
                        {
                            flag_FwIni = false;
                        }
                    }
                    else
                    {
                        //extract FWArchive.xml
                        if (-1 != fileName.IndexOf("FWArchive.xml"))
                        {
                            flag_FwIni = true;
                        }
                        else
                        {
                            flag_FwIni = false;
                        }
                    }

                    // Normalized to empty so that the selection test below can compare it as text.
                    if (ExcludeFileName == null)
                    {
                        ExcludeFileName = string.Empty;
                    }

                    // Placeholder used when no include pattern is given. It matches only names
                    // that contain its literal text.
                    Regex regexInclude = new Regex(@"donotmatch");
                    if (IncludeFileName == null)
                    {
                        IncludeFileName = string.Empty;
                    }
                    else if (IncludeFileName.Equals(string.Empty))
                    {

                    }
                    else
                    {                            
                        // "*" becomes ".+", and the regex is unanchored with dots left unescaped.
                        // Example: "*BaseFwUpdater*.dll" matches "ABCBaseFwUpdater4.dll" but not
                        // "BaseFwUpdater.dll", since each ".+" needs at least one character.
                        regexInclude = new Regex(IncludeFileName.Replace(@"*", @".+"));
                    }


                    bool flag_Wildcard = false;
                    if (regexInclude.Matches(fileName).Count != 0)
                    {
                        flag_Wildcard = true;
                    }

                    // An entry is extracted if it has a name and either differs from a given
                    // exclude name or matches the include pattern. If both filters are empty,
                    // every entry is extracted. The exclude name itself falls to the else-branch
                    // below.
                    if (
                        (fileName != string.Empty && ((fileName != ExcludeFileName && ExcludeFileName != string.Empty) || (flag_Wildcard))) ||
                        (IncludeFileName == string.Empty && ExcludeFileName == string.Empty))
                    {
                        string fileNameFinal = string.Empty;
                        // A given DestinationFileName applies to every selected entry, so each one
                        // is written to that same path in turn.
                        if (DestinationFileName == null)
                        {
                            fileNameFinal = Path.Combine(DestinationFolder, fileName);
                        }
                        else
                        {
                            fileNameFinal = Path.Combine(DestinationFolder, DestinationFileName);
                        }


                        System.IO.FileStream streamWriter = null;

                        // With CRC on, a non-relevant entry gets no file. Its bytes are still read
                        // below so that the CRC covers it.
                        if (flag_Relevant || !CRC32Calculation)
                        {
                            // Example: on a 64-bit host with CRC off and AlsoCopyDLLWhenNot64Bit
                            // set, "ABCBaseFwUpdater.dll" is written as "ABCBaseFwUpdater.tmp".
                            if (!CRC32Calculation && fileNameFinal.EndsWith(".dll"))
                            {
                                if (hostPfType64Bit)                                        // e.g. in the past: 32 bit fwmngr is started delivering 64 bit application => copy to temp directory, bc o locking problem
                                {
                                    if (AlsoCopyDLLWhenNot64Bit)
                                    {
                                        fileNameFinal = fileNameFinal.Replace(".dll", ".tmp");
                                    }
                                }
                            }

                            string dllFileName = Path.GetFileName(fileNameFinal);

                            // Reconditioning applies to default archives only and compares names
                            // case-insensitively. Example: "basefwupdater.dll" becomes the
                            // board-specific X64 version-6 file name.
                            if (archiveFormatReconditioning)
                            {
                                if (archiveFormatReconditioningStd)
                                {
                                    if (dllFileName.ToLower().Equals("basefwupdater.dll"))
                                    {
                                        fileNameFinal = Path.Combine(Path.GetDirectoryName(fileNameFinal), "DS1202X64BaseFwUpdater6.dll");
                                    }
                                }
                                else if (archiveFormatReconditioningDS1007)
                                {
                                    if (dllFileName.ToLower().Equals("basefwupdater.dll"))
                                    {
                                        fileNameFinal = Path.Combine(Path.GetDirectoryName(fileNameFinal), "DS1007X64BaseFwUpdater6.dll");
                                    }
                                }
                                else
                                {
                                    if (dllFileName.ToLower().Equals("scalexiobasefwupdater4.dll"))
                                    {
                                        fileNameFinal = Path.Combine(Path.GetDirectoryName(fileNameFinal), "SCALEXIOX64BaseFwUpdater4.dll");
                                    }
                                }

                            }
                            else if (BaseDllX64)
                            {
                                // Example: "ABCBaseFwUpdater.dll" becomes
                                // "ABCX64BaseFwUpdater.dll". Helper DLLs whose names contain
                                // "BaseFwUpdaterAccessHelper" keep their names.
                                if (dllFileName.Contains("BaseFwUpdater") && !dllFileName.Contains("BaseFwUpdaterAccessHelper"))
                                {
                                    dllFileName = dllFileName.Replace("BaseFwUpdater", "X64BaseFwUpdater");
                                    fileNameFinal = Path.Combine(Path.GetDirectoryName(fileNameFinal), dllFileName);
                                }


                            }
                            // File.Create overwrites an existing file of the same name.
                            streamWriter = File.Create(fileNameFinal);
                        }

                        {
                            int size;
                            int bufSize = 2048;

                            using (Stream streamReader = entry.Open())
                            {
                                while (true)
                                {
                                    // Each chunk of up to 2048 bytes is copied to the file, if one
                                    // is open, and added to the running CRC.
                                    byte[] buffer = new byte[bufSize];
                                    size = streamReader.Read(buffer, 0, buffer.Length);

                                    if (size <= 0)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        if (streamWriter != null)
                                        {
                                            streamWriter.Write(buffer, 0, size);
                                        }

                                        if (CRC32Calculation)
                                        {
                                            // Ordinary entries hash every byte read. Only the
                                            // descriptor file takes the checksum-skipping path.
                                            if (!flag_FwIni)
                                            {
                                                CRCValue = CRC32Utils.CountCrc(buffer, 0, size, CRCValue);
                                            }
                                            else
                                            {
                                                // for the case that we calculate a crc of the archive the crc is filled in the archive descriptor (verification can not be done this way)

                                                int positionChecksum = CRC32Utils.patternMatch(buffer, 0, "ARCHIVE_CHECKSUM");
                                                // When "ARCHIVE_CHECKSUM" occurs in the chunk, the
                                                // bytes between that position and the "/VALUE"
                                                // position returned by patternMatch are left out of
                                                // the CRC. The checksum stored in the descriptor
                                                // therefore does not feed its own calculation.
                                                if (-1 != positionChecksum)
                                                {
                                                    CRCValue = CRC32Utils.CountCrc(buffer, 0, positionChecksum, CRCValue);
                                                    positionChecksum = CRC32Utils.patternMatch(buffer, positionChecksum, "/VALUE");
                                                    CRCValue = CRC32Utils.CountCrc(buffer, positionChecksum, size - positionChecksum, CRCValue);

                                                }
                                                else
                                                {
                                                    CRCValue = CRC32Utils.CountCrc(buffer, 0, size, CRCValue);
                                                }

                                            }
                                        }
                                    }


                                }
                            }

                            // Closed before moving to the next entry so that the file can be moved
                            // or loaded afterwards.
                            if (streamWriter != null)
                            {
                                streamWriter.Close();
                                streamWriter.Dispose();
                                streamWriter = null;
                            }
                        }
                    }
                    else if (fileName == ExcludeFileName && ExcludeFileName != string.Empty)
                    {
                        // An excluded entry is copied in shortened form: only its first chunk (up
                        // to 2048 bytes), followed by 4 bytes of its stream length.
                        using (System.IO.FileStream streamWriter = File.Create(Path.Combine(DestinationFolder, fileName)))
                        {
                            int size;
                            int bufSize = 2048;
                            byte[] buffer = new byte[bufSize];

                            using (Stream streamReader = entry.Open())
                            {
                                size = streamReader.Read(buffer, 0, buffer.Length);
                                // An empty first read leaves the foreach, so no later entries of
                                // the archive are processed or hashed.
                                if (size <= 0)
                                    break;
                                streamWriter.Write(buffer, 0, size);
                                if (CRC32Calculation)
                                {
                                    CRCValue = CRC32Utils.CountCrc(buffer, 0, size, CRCValue);
                                }


                                // The low 4 bytes of the length are written least significant
                                // first. Example: a length of 0x00012345 is written as 45 23 01
                                // 00.
                                byte[] data = new byte[4];
                                Int64 l = streamReader.Length;
                                data[0] = (byte)(l & 0xff);
                                data[1] = (byte)((l >> 8) & 0xff);
                                data[2] = (byte)((l >> 16) & 0xff);
                                data[3] = (byte)((l >> 24) & 0xff);

                                streamWriter.Write(data, 0, 4);

                                if (CRC32Calculation)
                                {
                                    CRCValue = CRC32Utils.CountCrc(data, 0, 4, CRCValue);
                                }
                            }
                        }
                    }
                } // end for file iteration

            } // end for call file iteration loop

            // Callers compare or store only this final XORed value, so any descriptor checksum
            // must have been made with the same step.
            CRCValue = CRCValue ^ 0x12345678;   // legacy


            //special case in not 64 bit mode, do not extract X64.arc files
            if ((hostPfType64Bit) && (!WithX64_ARC))
            {
                ret = 1;
            }

            // "Contains an x64 DLL" here means only that a root "x64.arc" entry was seen.
            ContainsX64Dll = WithX64_ARC;

            return ret;
        }

        #endregion

        #region directory methods

        /// <summary>
        /// Determines if a directory within a root directory exists.
        /// </summary>
        /// <param name="rootDirectory"></param>
        /// <param name="directory"></param>
        /// <returns></returns>
        private static bool DirExists(string rootDirectory, string directory)
        {
            return Directory.Exists(Path.Combine(rootDirectory, directory));
        }

        /// <summary>
        /// Determines if a directory exists.
        /// </summary>
        /// <param name="directory"></param>
        /// <returns></returns>
        private static bool DirExists(string directory)
        {
            return Directory.Exists(directory);
        }

        /// <summary>
        /// Creates a directory within the rootDirectory.
        /// </summary>
        /// <param name="rootDirectory"></param>
        /// <param name="directory"></param>
        /// <returns></returns>
        private static uint DirCreate(string rootDirectory, string directory)
        {
            return DirCreate(Path.Combine(rootDirectory, directory));
        }

        /// <summary>
        /// Creates a directory, if it does not already exist.
        /// </summary>
        /// <param name="directory"></param>
        /// <returns>1: failure</returns>
        private static uint DirCreate(string directory)
        {
            // Returns 1 when CreateDirectory throws. An existing directory is not an error.
            uint ret = 0;

            try
            {
                Directory.CreateDirectory(directory);
            }
            catch
            {
                ret = 1;
            }

            return ret;
        }

        /// <summary>
        /// Cleans a directory within the rootDirectory.
        /// </summary>
        /// <param name="rootDirectory"></param>
        /// <param name="directory"></param>
        /// <returns></returns>
        private static uint DirClean(string rootDirectory, string directory)
        {
            return DirClean(Path.Combine(rootDirectory, directory));
        }


        /// <summary>
        /// Delete all matching files by wildcard in path
        /// </summary>
        /// <param name="Directory">The directory to clean.</param>
        /// <returns></returns>
        internal static uint WildCardFilesDelete(string Directory, string FileName)
        {
            // Uses file-system wildcards, where "*" also matches zero characters. Unlike
            // ZipExtract's regex, "*BaseFwUpdater*.dll" here also deletes "BaseFwUpdater.dll". It
            // searches the top level only, throws if the directory is missing, and always returns
            // 0.
            DirectoryInfo directoryInfo = new DirectoryInfo(Directory);

            foreach (var file in directoryInfo.EnumerateFiles(FileName))
            {
                file.Delete();
            }

            return 0;
        }
        /// <summary>
        /// Deletes the content of a directory
        /// </summary>
        /// <param name="directory">The directory to clean.</param>
        internal static uint DirClean(string directory)
        {
            // Empties the directory but keeps it. Read-only flags are cleared first so that files
            // and subtrees can be deleted. Each failure sets the result to 1 while the remaining
            // items are still tried. No exception leaves this method.
            uint ret = 0;

            try
            {
                System.IO.DirectoryInfo oDirInfo = new System.IO.DirectoryInfo(directory);

                try
                {
                    foreach (System.IO.FileInfo fiFile in oDirInfo.GetFiles())
                    {
                        // remove the file
                        try
                        {
                            fiFile.IsReadOnly = false;
                            fiFile.Delete();
                        }
                        catch
                        {
                            ret = 1;
                        }
                    }
                    // process subdirectories - delete them recursively
                    foreach (System.IO.DirectoryInfo diSubDir in oDirInfo.GetDirectories())
                    {
                        // delete the directory
                        try
                        {
                            ClearReadOnly(diSubDir);
                            diSubDir.Delete(true);
                        }
                        catch
                        {
                            ret = 1;
                        }
                    }
                }
                catch
                {
                    ret = 1;
                }
            }
            catch
            {
                ret = 1;
            }

            return ret;
        }

        /// <summary>
        /// Sets every directory and file in the subtree, including the start directory, to Normal
        /// attributes. This also clears read-only and hidden flags. A null argument does nothing.
        /// </summary>
        private static void ClearReadOnly(DirectoryInfo parentDirectory)
        {
            if (parentDirectory != null)
            {
                parentDirectory.Attributes = FileAttributes.Normal;


                foreach (FileInfo fi in parentDirectory.GetFiles())
                {
                    fi.Attributes = FileAttributes.Normal;
                }

                foreach (DirectoryInfo di in parentDirectory.GetDirectories())
                {
                    ClearReadOnly(di);
                }
            }
        }
        /// <summary>
        /// Retrieves a list of all subdirectories within a directory.
        /// </summary>
        /// <param name="rootDirectory"></param>
        /// <param name="directory"></param>
        /// <param name="dirList"></param>
        /// <returns></returns>
        private static uint DirListGet(string rootDirectory, string directory, out List<string> dirList)
        {
            return DirListGet(Path.Combine(rootDirectory, directory), out dirList);
        }

        /// <summary>
        /// Retrieves a list of all subdirectories within a directory.
        /// </summary>
        /// <param name="directory"></param>
        /// <param name="dirList"></param>
        /// <returns></returns>
        private static uint DirListGet(string directory, out List<string> dirList)
        {
            // Returns full paths of the immediate subdirectories. GetDirectories throws if the
            // directory is missing, and ArchiveExtract relies on that to recreate the temp
            // directory.
            dirList = new List<string>();
            int i;
            string[] result = Directory.GetDirectories(directory);

            for (i = 0; i < result.Length; i++)
            {
                dirList.Add(result[i]);
            }

            return 0;
        }

        /// <summary>
        /// Creates a directory, if it does not already exist. If it exists,
        /// the method returns the successor, e.g. "2" if the directoryName was "1".
        /// successfull explanation at the identification with the id  
        /// </summary>
        /// <param name="rootDirectory">Path to the root directory containing the new directory.</param>
        /// <param name="directoryName">The name of the new directory.</param>
        /// <param name="realizedDirectory">the name of the created directory</param>
        /// <returns></returns>
        private static uint DirCheckCreate(string rootDirectory, string directoryName, out string realizedDirectory)
        {
            // Creates "name_1" when no numbered directory exists. Otherwise it creates the
            // successor of the highest number. Example: "fwdata_7_1" and "fwdata_7_3" exist, so
            // "fwdata_7_4" is created. realizedDirectory is a name only, not a path.
            realizedDirectory = string.Empty;
            string latestDirectory;
            LatestDirGet(rootDirectory, directoryName, out latestDirectory);


            if (latestDirectory.Equals(string.Empty))
            {
                realizedDirectory = directoryName + "_1";
            }
            else
            {
                string successorDirectoryName;
                DirSuccessornameGet(latestDirectory, out successorDirectoryName);
                realizedDirectory = successorDirectoryName;
            }

            Directory.CreateDirectory(Path.Combine(rootDirectory, realizedDirectory));

            return 0;
        }

        /// <summary>
        /// Deletes all directories having a name like "directoryName_[#]". 
        /// </summary>
        /// <param name="rootDirectory"></param>
        /// <param name="directoryName"></param>
        /// <returns></returns>
        private static uint DirsWithNameDelete(string rootDirectory, string directoryName)
        {
            int i;
            uint ret = 0;
            // directoryName is inserted into the pattern unescaped and matched against full paths,
            // unanchored at the start. "[0-9]*" also lets "name_" with no digits match. The first
            // failed deletion ends the loop and the method returns 1.
            Regex regex = new Regex(directoryName + "_(?<test>[0-9]*)+$");
            try
            {
                string[] result = Directory.GetDirectories(rootDirectory);
                for (i = 0; i < result.Length; i++)
                {
                    Match m = regex.Match(result[i]);
                    if (m.Success)
                    {
                        DirClean(result[i]);
                        // Directory.Delete without recursion succeeds only if DirClean emptied the
                        // directory.
                        Directory.Delete(result[i]);
                    }
                }
            }
            catch
            {
                ret = 1;
            }


            return ret;
        }

        /// <summary>
        /// Retrieves the directory with the highest name like "directoryName_[#]".
        /// </summary>
        /// <param name="rootDirectory"></param>
        /// <param name="directoryName"></param>
        /// <param name="latestDirectoryName"></param>
        /// <returns></returns>
        private static uint LatestDirGet(string rootDirectory, string directoryName,
                                              out string latestDirectoryName)
        {
            int i;
            List<string> dirCandidates;
            List<uint> numServerIds = new List<uint>();
            latestDirectoryName = string.Empty;

            DirListGet(rootDirectory, out dirCandidates);
            // Needs at least one digit after the underscore. Numbers are compared as integers, so
            // "_10" outranks "_9". A number above UInt32.MaxValue makes Convert throw.
            Regex regex = new Regex(directoryName + "_(?<test>[0-9]+)$");
            for (i = 0; i < dirCandidates.Count; i++)
            {
                Match m = regex.Match(dirCandidates[i]);
                if (m.Success)
                {
                    numServerIds.Add(Convert.ToUInt32(m.Groups["test"].Value));
                }
            }

            numServerIds.Sort();

            if (numServerIds.Count != 0)
            {
                // Rebuilt from directoryName plus the highest number, so the result is a name
                // rather than the matched path.
                latestDirectoryName = directoryName + "_" + numServerIds[numServerIds.Count - 1].ToString();
            }
            return 0;
        }

        /// <summary>
        /// Returns the successor of a {directoryName_#} by retrieving the number + 1.
        /// </summary>
        /// <param name="directoryName"></param>
        /// <param name="successorDirectoryName"></param>
        /// <returns></returns>
        private static uint DirSuccessornameGet(string directoryName, out string successorDirectoryName)
        {
            successorDirectoryName = string.Empty;
            // The greedy first group takes everything up to the last underscore. Example:
            // "fwdata_7_3" splits into "fwdata_7" and "3", giving "fwdata_7_4". An input that does
            // not match yields an empty string.
            Regex regex = new Regex("(?<match1>^.+)_(?<match2>[0-9]+)$");
            Match m = regex.Match(directoryName);


            if (m.Success)
            {
                string matchValue;
                string matchValue1;
                uint suc;

                matchValue = m.Groups["match2"].Value;
                matchValue1 = m.Groups["match1"].Value;

                suc = Convert.ToUInt32(matchValue);
                suc = suc + 1;
                successorDirectoryName = matchValue1 + "_" + suc.ToString();

            }
            return 0;
        }

        private static string NameIdCombine(uint ProcessId, string directoryName)
        {
            // Example: "fwdata" with ProcessId 7 gives "fwdata_7".
            return directoryName + "_" + ProcessId.ToString();
        }


        private static void MoveFiles(string src, string dest, string searchPattern)
        {
            System.IO.DirectoryInfo SourceDir = new System.IO.DirectoryInfo(src);
            System.IO.DirectoryInfo DestDir = new System.IO.DirectoryInfo(dest);

            // File-system wildcard on the top level only, so DLLs in subfolders of the data
            // directory stay where they are.
            System.IO.FileInfo[] FilesToMove = SourceDir.GetFiles(searchPattern);

            // Move the files from the source folder to the temporary directory.
            foreach (System.IO.FileInfo FileToMove in FilesToMove)
            {
                // The target path is joined with a backslash. MoveTo throws if a file of that name
                // already exists there.
                FileToMove.MoveTo(DestDir.FullName + "\\" + FileToMove.Name);
            }
        }

        #endregion

        #region archive description methods
        /// <summary>
        /// Each child of the document element becomes one dictionary in FWParamDArray. Its nodes,
        /// their children and grandchildren are fed in order through FWParamD_generate, alternating
        /// key and value. Parsing stops when a node string contains the embedded section marker.
        /// Any failure is logged with its message and rethrown.
        /// </summary>
        private static void archive_parameters_get(string ArchiveFileName, List<Dictionary<string, object>> FWParamDArray, out string EmbeddedFirmwareDescription)
        {
            uint nodecount = 0;
            EmbeddedFirmwareDescription = null;
            try
            {
                XPathDocument xPathDoc = new XPathDocument(ArchiveFileName);
                XPathNavigator navi = xPathDoc.CreateNavigator();
                // move to the beginning of the xml document
                navi.MoveToRoot();
                // move to a child node
                navi.MoveToFirstChild();
                // The first move reaches the document element and the second reaches its first
                // group.
                navi.MoveToFirstChild();

                do
                {
                    Dictionary<string, object> curNodeValues = new Dictionary<string, object>();

                    // Enters the group. The matching MoveToParent near the end of the outer loop
                    // returns to it before moving to the next group.
                    navi.MoveToFirstChild();


                    object dummy;
                    do
                    {
                        string fileNameString = XMLFileString_get(navi);

                        if (fileNameString.Contains("SCALEXIO_ARCHIVE_SECTION"))
                        {
                            // The inner XML of this node is kept as the embedded description. The
                            // break ends this group, and the group's partial dictionary is not
                            // added.
                            EmbeddedFirmwareDescription = navi.InnerXml.ToString();
                            break;
                        }
                        FWParamD_generate(fileNameString, curNodeValues);

                        // For a node shaped like <PARAM ID="VERSION"><VALUE>2.0.0</VALUE></PARAM>,
                        // the PARAM node gives the key "VERSION". The loop then skips the VALUE
                        // element itself and passes its text "2.0.0" as the value.
                        if (navi.MoveToFirstChild())
                        {
                            do
                            {
                                if (navi.MoveToFirstChild())
                                {
                                    do
                                    {
                                        FWParamD_generate(XMLFileString_get(navi), curNodeValues);
                                    } while (navi.MoveToNext());
                                    navi.MoveToParent();
                                }
                            } while (navi.MoveToNext());
                            navi.MoveToParent();
                        }
                    } while (navi.MoveToNext());

                    if (EmbeddedFirmwareDescription != null)
                    {
                        break;
                    }

                    // Groups without explicit bit-width entries are taken as 32-bit only: x86
                    // "TRUE" and x64 "FALSE".
                    if (!curNodeValues.TryGetValue("x86_PLATFORM_SUPPORT", out dummy))
                    {
                        curNodeValues.Add("x86_PLATFORM_SUPPORT", "TRUE");
                    }
                    if (!curNodeValues.TryGetValue("x64_PLATFORM_SUPPORT", out dummy))
                    {
                        curNodeValues.Add("x64_PLATFORM_SUPPORT", "FALSE");
                    }

                    FWParamDArray.Add(curNodeValues);
                    nodecount++;
                    navi.MoveToParent();

                } while (navi.MoveToNext());
            }
            catch (Exception e)
            {
                string exceptionMsg = string.Empty; 

                try
                {
                    exceptionMsg = e.Message;
                }
                catch
                {
                }


                if (exceptionMsg != string.Empty)
                {
                    exceptionMsg = "Exception message: " + exceptionMsg;
                }

                LogFileHelper.LogFileWrite(new InfoOutputToLog("Error evaluating archive description file." + exceptionMsg));
                // Rethrown after logging, so the caller can map it to its own exception.
                throw e;
            }
        }



        /// <summary>
        /// supplemental array_int_parameters_set
        /// </summary>
        /// <param name="XMLFileString"></param>
        /// <param name="FWParamD"></param>
        private static void FWParamD_generate(string XMLFileString, Dictionary<string, object> FWParamD)
        {
            // Strings alternate between key (flag 0) and value (flag 1). Only values are added
            // under the stored key. Dictionary.Add throws on a duplicate key, which fails the
            // whole parse.
            if (ValueFlag == 0)
            {
                ValueFlag = 1;
                KeyString = XMLFileString;

                if (XMLFileString.Contains('[') && XMLFileString.Contains(']'))
                {


                    // Indexed keys count toward "NAME_COUNT". Example: keys A[0], A[1], then B.
                    // A[0] opens the run "A_COUNT" with 1, A[1] raises it to 2, and B adds A_COUNT
                    // = 2 as a uint, not a string.
                    string str = XMLFileString.Split('[')[0] + "_COUNT";

                    // A different indexed name closes the previous run first, so runs of two
                    // indexed names next to each other each get their own count.
                    if (str != EnumKeyStringOld)
                    {
                        if (EnumKeyFoundCount != 0)
                        {
                            FWParamD.Add(EnumKeyStringOld, EnumKeyFoundCount);
                        }
                        EnumKeyFoundCount = 0;
                    }
                    EnumKeyStringOld = str;
                    EnumKeyFoundCount = EnumKeyFoundCount + 1;
                }
                else
                {
                    // A plain key flushes any open run. A run still open when the group ends is
                    // written later, into whichever dictionary the next key goes to.
                    if (EnumKeyFoundCount != 0)
                    {
                        FWParamD.Add(EnumKeyStringOld, EnumKeyFoundCount);
                    }
                    EnumKeyFoundCount = 0;
                    EnumKeyStringOld = "";
                }

            }
            else
            {
                FWParamD.Add(KeyString, XMLFileString);
                ValueFlag = 0;
            }

        }

        /// <summary>
        /// Elements give "&lt;name attr=value ... &gt;" or "&lt;name&gt;", and text nodes give
        /// their value. Other node kinds give an empty string. The navigator is always returned to
        /// the element after reading attributes.
        /// </summary>
        private static string XMLFileString_get(XPathNavigator navi)
        {
            string str = "";
            switch (navi.NodeType)
            {
                case XPathNodeType.Element:
                    {
                        if (navi.HasAttributes)
                        {
                            str = "<" + navi.Name + " ";

                            navi.MoveToFirstAttribute();
                            do
                            {
                                str = str + navi.Name + "=" + navi.Value + " ";
                            } while (navi.MoveToNextAttribute());
                            str = str + ">";
                            navi.MoveToParent();
                        }
                        else
                        {
                            str = str + "<" + navi.Name + ">";
                        }

                    }
                    break;
                case XPathNodeType.Text:
                    {
                        str = str + navi.Value;
                    }
                    break;
            }

            // Example: "<PARAM ID=VERSION >" loses its prefix to become "VERSION >", and splitting
            // on the space leaves the key "VERSION".
            if (str.Contains("<PARAM ID="))
            {
                str = str.Replace("<PARAM ID=", "").Split(' ')[0];
            }

            return str;
        }

        #endregion

    }
}
