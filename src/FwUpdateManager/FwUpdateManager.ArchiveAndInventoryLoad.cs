/*
 * Opens a firmware archive for one process entry in Pfcds and loads the platform inventory from
 * it. The entry's PlatformConnectionData is shared by all three methods.
 * FwUpdateManagerCmdListArchiveAndInventoryLoad resets that entry's per-run flags and fetches
 * connection info. It then picks an archive file in one of three ways: from the installed-archive
 * lookup, from the executable's default archive, or from the caller's path. It extracts that
 * archive through FwArchiveHandler, reads archive-wide keys, and loads the inventory and a new
 * command list. FwUpdateManagerCmdListReset runs at the end of a successful load to mark every
 * update command PENDING again. FwUpdateManagerCmdUpdateDurationGet sums expected durations stored
 * on the same entry and flags totals of 40 or more.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

using CommonUtils = torneTec.PlatformManagement.FwUpdateManager.CommonUtils;
using LogFileHelper = torneTec.PlatformManagement.FwUpdateManager.LogFileHelper;

#endregion

namespace torneTec.PlatformManagement.FwUpdateManager
{
    /// <summary>
    /// Main implementation of FwUpdateManager.
    /// </summary>
    public partial class FwUpdateManager : IFwUpdateManager, IDisposable, IFwUpdateManagerCmdTool
    {
        /// <summary>
        /// Opens a firmware file and gets platform inventory information.
        /// </summary>
        /// <remarks>If either ParentPlatform or Platform are set then the current inventory is loaded from the platform.
        /// If no platform object is given then PlatformTypeName will be used to build offline inventory.</remarks>
        /// <param name="ProcessId">Identifier to identify entry in database. Used for multithreading.</param>
        /// <param name="ParentPlatform">The parent platform object, which has an active platform connection.</param>
        /// <param name="Platform">The platform object, which is going to be updated.</param>
        /// <param name="FwArchiveFilename">The absolute path to firmware arc file. NULL = default firmware</param>
        /// <param name="InventoryMode">Defines how the inventory information is loaded. 0: Only load from the firmware; 1: Only get from platform; 2: Get  from platform if available (otherwise from arc)</param>
        /// <param name="SelectedArchiveFilename">Returns the absolute path to the opened firmware archive.</param>
        /// <param name="PlatformTypeName">If platform object is not given then this parameter contains the FwManager platform type string.</param>
        /// <returns>True if the inventory is incomplete, otherwise false.</returns>
        public bool FwUpdateManagerCmdListArchiveAndInventoryLoad(
            uint ProcessId,
            torneTec.InterfaceDefinitions.PlatformManagement.IPlatformObject ParentPlatform,
            torneTec.InterfaceDefinitions.PlatformManagement.IPlatformObjectBase Platform,
            string FwArchiveFilename,
            uint InventoryMode,
            out string SelectedArchiveFilename,
            string PlatformTypeName)
    {
        // Entry for ProcessId in Pfcds; every flag, path and result below is written through this
        // variable.
        PlatformConnectionData currentPlatformData;
        // Filled by ArchiveExtract; its element 0 holds the archive-wide keys read later (RPC
        // server dll, property count, reboot wait duration).
        List<Dictionary<string, object>> FWDataDArray;
        // Set from PlatformTypeName, or overwritten by TryGetValue on the connection info, which
        // leaves null when the "PlatformType" key is missing.
        string activePlatformType = string.Empty;
        string oldPDirAbsolute;
        string oldPDirRelative;
        // This is the return value, and only the application-stop check below sets it to true;
        // currentPlatformData.InventoryIncomplete is a separate flag.
        bool inventoryIncomplete;
        // Stays null unless connection info is fetched in this call; the later application-stop
        // check is gated on it being non-null.
        Dictionary<string, string> platformConnectionInfoData = null;
        IBaseFwUpdaterWrapper baseFwUpdater;
        // Most catch handlers store the exception here rather than throwing, so the method has a
        // single throw point after logging.
        Exception savedException = null;
        inventoryIncomplete = false;
        SelectedArchiveFilename = String.Empty;
        currentPlatformData = Pfcds[ProcessId];


        /* determine whether the Firmware Manager shall do a scan after start of the application (=0) */
        /* or whether the Firmware Manager expects user actions (=1,2 or 3) */

            if ((ParentPlatform == null) && (Platform == null))
            {
                // Only a call with no platform objects and no archive name switches to the default
                // execution mode; an empty string counts the same as null here.
                if ((FwArchiveFilename == null) || (FwArchiveFilename == String.Empty))
                {
                    // globalExecutionMode is only ever set here, never reset; in default mode a
                    // smart-API platform with no archive for the active release becomes a hard
                    // error further down.
                    globalExecutionMode = FwUpdateManagerExecutionMode.EXTARCMODE_DEFAULT;
                }
            }

            // The handler is reset whether or not the load below runs.
            FwArchiveHandler.Reset();
            LogFileHelper.LogFileWrite(new torneTec.PlatformManagement.FwUpdateManager.Messages.InfoOutputToLog("Reading firmware archive and getting platform inventory information start ..."));
            // The whole load runs only when this check returns false; otherwise the else branch
            // just re-enables access and returns false.
            if (!FwManagerInstanceCheck(false,MsgWrp))
            {
            // Known exception types are each logged with their own message, and some are collapsed
            // to ArcHandlingCommonException. Any other exception is logged and rethrown at once as
            // ArcHandlingCommonException.
            try
            {
                /* activate access */
                currentPlatformData.ParentPlatform = ParentPlatform;
                // Access is enabled before anything can fail, so it stays true even when the load
                // ends in an exception.
                currentPlatformData.PlatformAccessAllowed = true;
                /* initialize */
                currentPlatformData.GuiToolUpdateSequenceStarted1stTime = false;
                currentPlatformData.updateSequenceStarted = false;
                currentPlatformData.UpdateSequenceFailed = false;
                currentPlatformData.ErrorOccurredDuringSilentUpdate = false;
                currentPlatformData.DosToolSilentMode = false;
                currentPlatformData.InventoryIncomplete = false;
                currentPlatformData.goldenCodeArchiveFlag = false;
                currentPlatformData.defaultArchiveFlag = false;
                currentPlatformData.SmartIfPlatformDisablePlatformReboot = false;
                currentPlatformData.SmartIfPlatformScriptRebootTriggered = false;
                currentPlatformData.mabxIOModuleInGoldenCodeDueToPLDErrorFlag = false;
                currentPlatformData.customFirmwarePresent = false;
                currentPlatformData.customFirmwarePreserve = false;
                currentPlatformData.mabxIOModuleInGoldenCodeFlag = false;
                currentPlatformData.mabxBaseBoardInGoldenCodeFlag = false;
                currentPlatformData.BootFirmwareCorrupt = false;
                // Default reboot wait; it may be replaced later by UPDATE_CMD_REBOOT_WAIT_DURATION
                // from the archive.
                currentPlatformData.SCALEXIORebootWaitDuration = 10;
                currentPlatformData.SCALEXIORebootWaitTerminate = false;
                currentPlatformData.SCALEXIOIgnoreNewVersionCheck = false;
                currentPlatformData.SCALEXIOHwcIdErrorElementName = null;
                currentPlatformData.ReservedPlatformArchivePartlySupported = false;
                currentPlatformData.ReservedPlatformArchivePartlySupportedFlag = false;
                currentPlatformData.SCALEXIORebootWaitTimeoutDisable = false;
                currentPlatformData.SCALEXIOUpdateSequenceFailed = false;
                currentPlatformData.SCALEXIOUpdateSequenceSkippedCompletely = false;
                currentPlatformData.SCALEXIOUpdateTransferAdditionalFirmwareFilesSkipped = false;
                currentPlatformData.SCALEXIORebootWaitTimeoutOccurred = false;
                currentPlatformData.CurrentArchiveCRC = 0;
                currentPlatformData.EscapeCharaterImDataAvailable = true;
                currentPlatformData.DS1007DS1202RPCArchiveAvailable = false;
                currentPlatformData.RPCServerDLLFileName = string.Empty;
                currentPlatformData.CurrentFwUpdateElementProgressOld = 9999;
                currentPlatformData.CurrentFwUpdateElement = null;
                currentPlatformData.SelectedUpdateCommandParameter = string.Empty;
                currentPlatformData.FirstStatusGetCall = 0;
                currentPlatformData.FirstUpdateServerStartCall = 0;
                currentPlatformData.InventoryConsistencyError = false;
                currentPlatformData.archiveSupportsUserInfo = false;
                currentPlatformData.internalBaseFwUpdaterMode = false;
                // The platform object is stored with the resets; the load below reads connection
                // data through this entry.
                currentPlatformData.Platform = Platform;
                currentPlatformData.archiveSupports32Bit = false;
                currentPlatformData.archiveSupports64Bit = false;
                currentPlatformData.GUIUpdateCancelFlag = false;

                /* prepare structure for userInfo messages */
                currentPlatformData.CurrentProgressStates = new Dictionary<int, uint>();
                currentPlatformData.notSupportedHardwareUserInfoMessages = new List<string>();
                

                /* Determine whether we run as 64bit process or 32bit on a 64 bit Operating System */
                if (Environment.Is64BitProcess)
                {
                    currentPlatformData.fwManagerIs64BitProcess = true;
                    currentPlatformData.updateServerName = "FwManager64Ctrl1.exe";
                    LogFileHelper.LogFileWrite(new torneTec.PlatformManagement.FwUpdateManager.Messages.InfoOutputToLog("Firmware Manager is executed as 64bit process."));
                }
                else
                {
                    currentPlatformData.fwManagerIs64BitProcess = false;
                    currentPlatformData.updateServerName = "FwManagerCtrl1.exe";
                    LogFileHelper.LogFileWrite(new torneTec.PlatformManagement.FwUpdateManager.Messages.InfoOutputToLog("Firmware Manager is executed as 32bit process."));
                }

                // Any exception while getting connection info is replaced by
                // PfHandlingPfAccessException. When neither Platform nor PlatformTypeName is
                // given, PlatformConnectionInfo is not assigned here.
                try
                {
                    /* host/channel/platform type/dll file name */
                    if (Platform != null)
                    {
                        // With a platform object the type name is ignored and null is passed, so
                        // the connection info comes from the live platform.
                        FwUpdateManagerConnectionInfoGet(ParentPlatform, Platform, out platformConnectionInfoData, null);
                        currentPlatformData.PlatformConnectionInfo = platformConnectionInfoData;
                    }
                    else
                    {
                        if (PlatformTypeName != null)
                        {
                            // Offline case: connection info is built from the type name alone, and
                            // that name becomes the active platform type.
                            FwUpdateManagerConnectionInfoGet(ParentPlatform, null, out platformConnectionInfoData, PlatformTypeName);
                            currentPlatformData.PlatformConnectionInfo = platformConnectionInfoData;
                            activePlatformType = PlatformTypeName;
                        }
        }
                }
                catch
                {
                    throw new PfHandlingPfAccessException();
                }

                /* Check if archive is specified: null => use default archive */
                if ((FwArchiveFilename == null) && (currentPlatformData.PlatformConnectionInfo != null))
                {
                    // Out targets for the installed-archive lookup; the lookup may leave
                    // activeFwArchiveDescription null when no matching archive exists.
                    SortedDictionary<string, SortedDictionary<string, Dictionary<string, string>>> archiveDescriptions
                        = new SortedDictionary<string, SortedDictionary<string, Dictionary<string, string>>>();
                    Dictionary<string, string> activeFwArchiveDescription = new Dictionary<string, string>();
                    Boolean releaseNotSupported = false;
                    String activeRelease = String.Empty;

                    /* Figure out default archive */
                    if (currentPlatformData.PlatformConnectionInfo.TryGetValue("PlatformType", out activePlatformType))
                    {
                        /* Non verify version case */
                        FwUpdateManagerInstalledArchivesInfoGet(CommonUtils.FwManagerPlatformTypeStringToPlatformTypeConvert(activePlatformType), out archiveDescriptions, out activeFwArchiveDescription, out releaseNotSupported, out activeRelease);

                        /* retry for archive for update, if check archive version no found */
                        if (activeFwArchiveDescription == null && CommonUtils.SmartAPIUpdatePlatformCheck(currentPlatformData) && InventoryMode == 3)
                        {
                            FwUpdateManagerInstalledArchivesInfoGet(CommonUtils.FwManagerPlatformTypeStringToPlatformTypeConvert(activePlatformType), true, out archiveDescriptions, out activeFwArchiveDescription, out releaseNotSupported, out activeRelease);
                        }

                        // Both ROOT_DIRECTORY and FILENAME must be present. For example, root
                        // "Archives" and file "A.arc" give "Archives\A.arc" on Windows. Otherwise
                        // FwArchiveFilename stays null.
                        if (activeFwArchiveDescription != null && 
                            activeFwArchiveDescription.TryGetValue("ROOT_DIRECTORY", out string ROOT_DIRECTORY) &&
                            activeFwArchiveDescription.TryGetValue("FILENAME", out string FILENAME))
                        {
                            FwArchiveFilename = Path.Combine((string)ROOT_DIRECTORY, (string)FILENAME);
                        }
                    }

                    // activeRelease is only changed by the lookup; an empty value means no active
                    // release was reported.
                    if (activeRelease != string.Empty)
                    {
                        LogFileHelper.LogFileWrite(new torneTec.PlatformManagement.FwUpdateManager.Messages.InfoOutputToLog("Active torneTec release: " + activeRelease));
                    }
                    else
                    {
                        LogFileHelper.LogFileWrite(new torneTec.PlatformManagement.FwUpdateManager.Messages.InfoOutputToLog("Active release not defined."));
                    }

                    // Fatal only for a smart-API platform in default execution mode, with no
                    // archive found and InventoryMode not 3. A release flagged unsupported gives
                    // NotSupported; otherwise an empty release gives NotSpecified; otherwise
                    // ArchiveNotFound.
                    if (CommonUtils.SmartAPIUpdatePlatformCheck(activePlatformType) && FwArchiveFilename == null && globalExecutionMode == FwUpdateManagerExecutionMode.EXTARCMODE_DEFAULT && InventoryMode != 3)
                    {
                        if (releaseNotSupported)
                        {
                            LogFileHelper.LogFileWrite(new torneTec.PlatformManagement.FwUpdateManager.Messages.InfoOutputToLog("Current active release is not supported by Firmware Manager."));
                            throw new ArcHandlingActiveReleaseNotSupportedException();
                        }
                        else
                        {
                            if (activeRelease == String.Empty)
                            {
                                throw new ArcHandlingActiveReleaseNotSpecifiedException();
                            }
                            else
                            {
                                LogFileHelper.LogFileWrite(new torneTec.PlatformManagement.FwUpdateManager.Messages.InfoOutputToLog("Could not find archive belonging to the active release (" + activeRelease + ")"));
                                throw new ArcHandlingActiveReleaseArchiveNotFoundException();
                            }
                        }
                    }

                    /* Use default or selected archive */
                    if (FwArchiveFilename == null)
                    {
                        LogFileHelper.LogFileWrite(new torneTec.PlatformManagement.FwUpdateManager.Messages.InfoOutputToLog("Loading default archive."));
                        /* open default archive stored in archives directory (addin archive directory) of fw update manager tool */
                        try
                        {
                            // This placeholder is not replaced on success, so callers get "Not
                            // available" as the selected name whenever the shipped default archive
                            // is used.
                            SelectedArchiveFilename = "Not available";
                            String activePlatformType4FwArcFileNameGet = activePlatformType;
                            // This platform type is mapped to the generic type before the lookup,
                            // so both share one default archive name.
                            if (CommonUtils.FwManagerPlatformTypeCheck(currentPlatformData, FwEnumValues.ePlatformType_SCALEXIO6U_RT3316A.ToString()))
                            {
                                activePlatformType4FwArcFileNameGet = FwEnumValues.ePlatformType_SCALEXIO.ToString();
                            }
                            
                            // Searches the executable's directory for the "FwArchiveDefault"
                            // archive of the given type; a null or empty result counts as not
                            // found.
                            FwUpdateManagerFwArchiveFileNameGet(activePlatformType4FwArcFileNameGet, System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath), "FwArchiveDefault", out FwArchiveFilename);
                            if ((FwArchiveFilename == null) || (FwArchiveFilename == string.Empty))
                            {
                                throw new ArcHandlingDefaultArcNotFoundException();
                            }
                            // Marks the archive as the default one, which makes it serve as its
                            // own default archive in the extraction below.
                            currentPlatformData.defaultArchiveFlag = true;
                        }
                        catch
                        {
                            // Any failure in this block, including the not-found throw just above,
                            // reaches the caller as ArcHandlingDefaultArcNotFoundException.
                            throw new ArcHandlingDefaultArcNotFoundException();
                        }
                    }
                    else
                    {
                        try
                        {
                            // Only the file name is returned for an archive found by the lookup,
                            // while the explicit-path branch returns the full path.
                            SelectedArchiveFilename = Path.GetFileName(FwArchiveFilename);
                        }
                        catch
                        {
                            throw new ArcHandlingArcNotFoundException();
                        }
                    }
                }
                else
                {
                    // Explicit archive path: a relative path is resolved against the current
                    // working directory.
                    try
                    {
                        if (!Path.IsPathRooted(FwArchiveFilename))
                        {
                            FwArchiveFilename = Path.GetFullPath(FwArchiveFilename);
                        }
                        SelectedArchiveFilename = FwArchiveFilename;
                        try
                        {
                            // A file name starting with "scalexiofwarchivedefault", in any case,
                            // is treated as a default archive.
                            if (Path.GetFileName(SelectedArchiveFilename).ToLower().StartsWith("scalexiofwarchivedefault"))
                            {
                                // If this check throws, the empty catch leaves the flag false and
                                // the archive is handled as non-default.
                                currentPlatformData.defaultArchiveFlag = true;
                            }
                        }
                        catch
                        {
                        }
                    }
                    catch
                    {
                        throw new ArcHandlingArcNotFoundException();
                    }
                }

                /* retrieve default arc */
                string archiveFilenameTmpAbsolute = string.Empty;
                // The default archive for the platform type is resolved as well and passed to
                // extraction as a second file. When the selected archive is itself the default,
                // the same path is passed twice.
                if (currentPlatformData.defaultArchiveFlag)
                {
                    archiveFilenameTmpAbsolute = FwArchiveFilename;
                }
                else
                {
                    string curPlatformType = string.Empty;
                    // Looks up the default archive for the type in the connection info, using the
                    // same executable-directory search as the fallback above.
                    currentPlatformData.PlatformConnectionInfo.TryGetValue("PlatformType", out curPlatformType);
                    FwUpdateManagerFwArchiveFileNameGet(curPlatformType, System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath), "FwArchiveDefault", out archiveFilenameTmpAbsolute);
                    if ((FwArchiveFilename == null) || (FwArchiveFilename == string.Empty))
                    {
                        throw new ArcHandlingDefaultArcNotFoundException();
                    }
                }

                /* handle archive */
                FwArchiveHandler.Init(TempPath);

                // Produces the parameter dictionaries, the base updater wrapper and the relative
                // and absolute data directories. Extraction errors such as temp-dir or
                // tool-timeout failures end up in the typed handlers below.
                FwArchiveHandler.ArchiveExtract(ProcessId, currentPlatformData.PlatformConnectionInfo, FwArchiveFilename, archiveFilenameTmpAbsolute, out FWDataDArray, out baseFwUpdater, out oldPDirRelative, out oldPDirAbsolute);

                /* RPC S server dll file name */
                try
                {
                    // Cleared first, so a missing key or any exception swallowed below leaves it
                    // empty. An empty FWDataDArray, for example, makes the index throw, and that
                    // is ignored here.
                    currentPlatformData.RPCServerDLLFileName = string.Empty;
                    // The RPC server dll name is read only for smart-API platforms and for the two
                    // type strings checked here.
                    if (CommonUtils.SmartAPIUpdatePlatformCheck(currentPlatformData) || CommonUtils.FwManagerPlatformTypeCheck(currentPlatformData, "DS1007") || CommonUtils.FwManagerPlatformTypeCheck(currentPlatformData, "DS1202"))
                    {
                        string rpcServerDllFilename;
                        if (CommonUtils.CheckDictVal(FWDataDArray[0], "RPC_SERVER_DLL_FILENAME", out rpcServerDllFilename))
                        {
                            LogFileHelper.LogFileWrite(new torneTec.PlatformManagement.FwUpdateManager.Messages.InfoOutputToLog("Using RPC server dll: " + rpcServerDllFilename));
                            currentPlatformData.RPCServerDLLFileName = rpcServerDllFilename;
                        }
                    }
                }
                catch
                {
                }
                /* fill data */
                currentPlatformData.FWParamDArray = FWDataDArray;
                currentPlatformData.BaseFwUpdater = baseFwUpdater;
                currentPlatformData.FWDataDirectoryRelative = oldPDirRelative;
                currentPlatformData.FWDataDirectoryAbsolute = oldPDirAbsolute;

                /* start update server process in order to read inventory data */
                if (CommonUtils.SmartAPIUpdatePlatformCheck(currentPlatformData))
                {
                    LogFileHelper.LogFileWrite(new torneTec.PlatformManagement.FwUpdateManager.Messages.InfoOutputToLog("Starting server process to read inventory data."));
                    fw_update_manager_update_server_process_start(ProcessId, currentPlatformData.FWDataDirectoryAbsolute);
                }

                /* retrieve arc propterty data */
                try
                {
                    // Each run builds a new property set; every listed property value becomes a
                    // key mapped to "TRUE".
                    currentPlatformData.CommonArcProperties = new Dictionary<string, string>();
                    uint arcPropertyCount;
                    // Reads ARCHIVE_PROPERTY_COUNT, then one key per index built by
                    // CountKeyStringGet. A count of 2, for example, reads indexes 0 and 1, and an
                    // index whose key is missing is skipped.
                    if (CommonUtils.CheckDictVal(FWDataDArray[0], "ARCHIVE_PROPERTY_COUNT", out arcPropertyCount) && (arcPropertyCount > 0))
                    {
                        string arcPropertyValue;
                        string arcPropertyKey;
                        for (int index = 0; index < arcPropertyCount; index++)
                        {
                            arcPropertyKey = CommonUtils.CountKeyStringGet("ARCHIVE_PROPERTY", index);
                            if (CommonUtils.CheckDictVal(FWDataDArray[0], arcPropertyKey, out arcPropertyValue))
                            {
                                // A property value that appears twice makes Add throw, and the
                                // outer catch turns that into ArcHandlingArcFormatException.
                                currentPlatformData.CommonArcProperties.Add(arcPropertyValue, "TRUE");
                            }
                        }
                    }

                    // if attribute not available, use default value
                    currentPlatformData.SCALEXIORebootWaitDuration = 10;
                    try
                    {
                        uint updateCommandRebootWaitDuration = 10;

                        // For smart-API platforms the presence of UPDATE_CMD_REBOOT_WAIT_DURATION
                        // also sets EscapeCharaterImDataAvailable; other platforms keep the true
                        // set during the resets.
                        if (CommonUtils.SmartAPIUpdatePlatformCheck(currentPlatformData))
                        {
                            // take the reboot wait duration from the archive if it is given
                            if (CommonUtils.CheckDictVal(FWDataDArray[0], "UPDATE_CMD_REBOOT_WAIT_DURATION", out updateCommandRebootWaitDuration))
                            {
                                currentPlatformData.SCALEXIORebootWaitDuration = updateCommandRebootWaitDuration;
                                currentPlatformData.EscapeCharaterImDataAvailable = true;
                            }
                            else
                            {                                
                                currentPlatformData.EscapeCharaterImDataAvailable = false;
                            }
                        }
                    }
                    catch
                    {
                    }
                }
                catch
                {
                    // Any failure in property reading outside the inner try, such as missing
                    // element 0 or a duplicate property, is reported as an archive format error.
                    throw new ArcHandlingArcFormatException();
                }
                /* restricted function mode disable/enable DS1103 SingleUpdate */
                if (platformConnectionInfoData != null)
                {
                    // The application-stop check needs all of these: connection info fetched in
                    // this call, the functional-mode check passing, RestoreBfwMode off, and the
                    // platform type equal to the string compared here.
                    if (CommonUtils.FwManagerFunctionalModeCheck(currentPlatformData))
                    {
                        if (!currentPlatformData.RestoreBfwMode)
                        {
                            platformConnectionInfoData.TryGetValue("PlatformType", out activePlatformType);
                            if (activePlatformType.Equals("DS1103"))
                            {
                                // A failed stop check makes the method return true. It also skips
                                // the inventory block entirely, so ArchiveFilename and
                                // ArchiveFilenameAbsolute are not updated.
                                inventoryIncomplete = !FwUpdateManagerCmdListApplStopCheck(ProcessId,
                                        new torneTec.PlatformManagement.FwUpdateManager.Messages.InventoryDS1103ApplRunning(), new torneTec.PlatformManagement.FwUpdateManager.Messages.InventoryDS1103ApplRunningDos());
                            }
                        }
                    }
                }
                /* get inventory data */
                if (!inventoryIncomplete)
                {
                    try
                    {
                        bool updateInventory;

                        /* get info of platform */
                        if (fw_update_manager_cmd_list_inventory_load(ProcessId, InventoryUpdateMode.GetCurrentInventoy, InventoryMode, out updateInventory) != 0) /* get inventory data*/
                        {
                            if (CommonUtils.SmartAPIUpdatePlatformCheck(currentPlatformData))
                            {
                                LogFileHelper.LogFileWrite(new torneTec.PlatformManagement.FwUpdateManager.Messages.InfoOutputToLog("Communication to update server failed."));
                                bool platformInPowerOffState = false;
                                if (Platform != null)
                                {
                                    try
                                    {
                                        // If Platform does not implement IPlatformInformation, the
                                        // cast yields null; the resulting exception is swallowed
                                        // below and the state flag stays false.
                                        torneTec.InterfaceDefinitions.PlatformManagement.IPlatformInformation PlatformInformation = Platform as torneTec.InterfaceDefinitions.PlatformManagement.IPlatformInformation;

                                        if (PlatformInformation.HasPlatformInformation(torneTec.InterfaceDefinitions.PlatformManagement.PlatformInformation.Plugin_State))
                                        {
                                            // An undefined plug state selects the platform-state
                                            // exception instead of the update server communication
                                            // exception.
                                            if ((torneTec.PlatformManagement.Automation.PlugState)PlatformInformation.GetPlatformInformation(torneTec.InterfaceDefinitions.PlatformManagement.PlatformInformation.Plugin_State) == FwEnumValues.ePlugUndefined)
                                            {
                                                LogFileHelper.LogFileWrite(new torneTec.PlatformManagement.FwUpdateManager.Messages.InfoOutputToLog("SCALEXIO platform is in an undefined state. Update not possible. Power- cycle platform and refresh the interface connection."));
                                                platformInPowerOffState = true;
                                            }
                                        }

                                    }
                                    catch
                                    {
                                    }
                                }

                                try
                                {
                                    Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
                                    // Builds the full path of the server executable chosen by
                                    // process bitness, only for the log message; a failure here is
                                    // ignored.
                                    string updateServerName = Path.Combine(Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath), currentPlatformData.updateServerName);
                                    LogFileHelper.LogFileWrite(new torneTec.PlatformManagement.FwUpdateManager.Messages.InfoOutputToLog("Execution of " + updateServerName + " failed."));
                                }
                                catch
                                {
                                }


                                if (platformInPowerOffState)
                                {

                                    throw new ArcHandlingPlatformStateUndefinedException();
                                }
                                else
                                {
                                    throw new ArcHandlingUpdateServerCommunicationException();
                                }
                            }
                        }
                        // The load or the refresh can each mark the inventory incomplete, and
                        // neither clears a flag the other set.
                        if (updateInventory)
                        {
                            currentPlatformData.InventoryIncomplete = true;
                        }
                        /* loading is done silently building up a new update command list */
                        fw_update_manager_cmd_list_refresh(ProcessId, CmdListRefreshMode.CreateNewCmdList, out updateInventory);
                        if (updateInventory)
                        {
                            currentPlatformData.InventoryIncomplete = true;
                        }
                        if (currentPlatformData.InventoryIncomplete)
                        {
                            // Only logs a visible message; the method's return value is not
                            // affected by this flag.
                            LogFileHelper.LogFileWrite(new torneTec.PlatformManagement.FwUpdateManager.Messages.InfoOutputToLogView("Platform is in secured mode")); // show message
                        }
                        /* cleanup */
                        FwUpdateManagerCmdListReset(ProcessId);
                        /* fill GDS data */
                        currentPlatformData.ArchiveFilename = SelectedArchiveFilename;
                        currentPlatformData.ArchiveFilenameAbsolute = FwArchiveFilename;
                    }
                    catch (System.Exception e)
                    {
                        // Known types are rethrown as new instances so that the outer typed
                        // handlers catch them. A BaseFwUpdaterDLLException becomes an access
                        // error, and anything else becomes an inventory format error.
                        if (e is BaseFwUpdaterDLLException)
                        {
                            throw new PfHandlingPfAccessException();
                        }
                        else if (e is ArcHandlingArcFormatException)
                        {
                            throw new ArcHandlingArcFormatException();
                        }
                        else if (e is ArcHandlingUpdateServerCommunicationException)
                        {
                            throw new ArcHandlingUpdateServerCommunicationException();
                        }
                        else if (e is ArcHandlingPlatformStateUndefinedException)
                        {
                            throw new ArcHandlingPlatformStateUndefinedException();
                        }
                        else
                        {
                            throw new PfHandlingPfInventoryFormatException();
                        }
                    }
                }
            }
            catch (ArcHandlingTempDirException)
            {
                LogFileHelper.LogFileWrite(new torneTec.PlatformManagement.FwUpdateManager.Messages.ArchiveExtractDirectoryError());
                // Temp-dir, extract-tool, default-archive and base-updater errors get a specific
                // log message but reach the caller as ArcHandlingCommonException; the other types
                // keep their own type.
                savedException = new ArcHandlingCommonException();
            }
            catch (ArcHandlingExtractToolTimeoutException)
            {
                LogFileHelper.LogFileWrite(new torneTec.PlatformManagement.FwUpdateManager.Messages.ArchiveExtractToolTimeout());
                savedException = new ArcHandlingCommonException();
            }
            catch (ArcHandlingExtractToolNotFoundException)
            {
                LogFileHelper.LogFileWrite(new torneTec.PlatformManagement.FwUpdateManager.Messages.ArchiveExtractToolError());
                savedException = new ArcHandlingCommonException();
            }
            catch (ArcHandlingArcFormatException exception)
            {
                LogFileHelper.LogFileWrite(new torneTec.PlatformManagement.FwUpdateManager.Messages.ArchiveFormatError());
                savedException = exception;
            }
            catch (ArcHandlingUpdateServerCommunicationException exception)
            {
                LogFileHelper.LogFileWrite(new torneTec.PlatformManagement.FwUpdateManager.Messages.PlatformInventoryFormatError());
                savedException = exception;
            }
            catch (ArcHandlingPlatformStateUndefinedException exception)
            {
                LogFileHelper.LogFileWrite(new torneTec.PlatformManagement.FwUpdateManager.Messages.PlatformInventoryFormatError());
                savedException = exception;
            }
            catch (ArcHandlingDefaultArcNotFoundException)
            {
                LogFileHelper.LogFileWrite(new torneTec.PlatformManagement.FwUpdateManager.Messages.DefaultArchiveNotFoundError());
                savedException = new ArcHandlingCommonException();
            }
            catch (ArcHandlingArcNotFoundException exception)
            {
                LogFileHelper.LogFileWrite(new torneTec.PlatformManagement.FwUpdateManager.Messages.ArchiveNotFoundError());
                savedException = exception;
            }
            catch (ArcHandlingPlatformMismatchException exception)
            {
                LogFileHelper.LogFileWrite(new torneTec.PlatformManagement.FwUpdateManager.Messages.ArchivePlatformMismatchError());
                savedException = exception;
            }
            catch (BaseFwUpdaterVersionMismatchException)
            {
                LogFileHelper.LogFileWrite(new torneTec.PlatformManagement.FwUpdateManager.Messages.BaseFwUpdaterVersionMismatchError());
                savedException = new ArcHandlingCommonException();
            }
            catch (BaseFwUpdaterLoadErrorException)
            {
                LogFileHelper.LogFileWrite(new torneTec.PlatformManagement.FwUpdateManager.Messages.BaseFwUpdaterLoadError());
                savedException = new ArcHandlingCommonException();
            }
            catch (PfHandlingPfAccessException exception)
            {
                LogFileHelper.LogFileWrite(new torneTec.PlatformManagement.FwUpdateManager.Messages.PlatformAccessError());
                savedException = exception;
            }
            catch (PfHandlingPfInventoryFormatException exception)
            {
                LogFileHelper.LogFileWrite(new torneTec.PlatformManagement.FwUpdateManager.Messages.PlatformInventoryFormatError());
                savedException = exception;
            }
            catch (PfHandlingPfInUpdateModeException exception)
            {
                LogFileHelper.LogFileWrite(new torneTec.PlatformManagement.FwUpdateManager.Messages.PlatformInUpdateMode());
                savedException = exception;
            }
            catch (PfHandlingInventoryInconsistentAfterUpdateException exception)
            {
                LogFileHelper.LogFileWrite(new torneTec.PlatformManagement.FwUpdateManager.Messages.InventoryInconsistentError());
                savedException = exception;
            }
            catch (CommonControlDeskNGInstanceRunningException exception)
            {
                LogFileHelper.LogFileWrite(new torneTec.PlatformManagement.FwUpdateManager.Messages.ControlDeskNGInstanceFound());
                savedException = exception;
            }
            catch (CommonFwManagerGuiInstanceRunningException exception)
            {
                LogFileHelper.LogFileWrite(new torneTec.PlatformManagement.FwUpdateManager.Messages.FwManagerGuiFound());
                savedException = exception;
            }
            catch (CommonFwManagerCmdInstanceRunningException exception)
            {
                LogFileHelper.LogFileWrite(new torneTec.PlatformManagement.FwUpdateManager.Messages.FwManagerCmdFound());
                savedException = exception;
            }
            catch (ArcHandlingInconsistentArchiveException exception)
            {
                LogFileHelper.LogFileWrite(new torneTec.PlatformManagement.FwUpdateManager.Messages.ArchiveFormatError());
                savedException = exception;
            }
            catch (ArcHandlingArchiveFormatOutdatedException exception)
            {
                LogFileHelper.LogFileWrite(new torneTec.PlatformManagement.FwUpdateManager.Messages.ArchiveFormatOutdated());
                savedException = exception;
            }
            catch (ArcHandlingArchiveDoesNotSupport64BitException exception)
            {
                LogFileHelper.LogFileWrite(new torneTec.PlatformManagement.FwUpdateManager.Messages.ArchiveDoesNotSupport64Bit());
                savedException = exception;
            }
            catch (ArcHandlingArchiveDoesNotSupport32BitException exception)
            {
                LogFileHelper.LogFileWrite(new torneTec.PlatformManagement.FwUpdateManager.Messages.ArchiveDoesNotSupport32Bit());
                savedException = exception;
            }
            catch (ArcHandlingUnsupportedArchiveFormatException exception)
            {
                LogFileHelper.LogFileWrite(new torneTec.PlatformManagement.FwUpdateManager.Messages.ArchiveFormatError());
                savedException = exception;
            }
            catch (ArcHandlingActiveReleaseNotSupportedException exception)
            {
                LogFileHelper.LogFileWrite(new torneTec.PlatformManagement.FwUpdateManager.Messages.ArchiveNotFoundError());
                savedException = exception;
            }
            catch (ArcHandlingActiveReleaseNotSpecifiedException exception)
            {
                LogFileHelper.LogFileWrite(new torneTec.PlatformManagement.FwUpdateManager.Messages.ArchiveNotFoundError());
                savedException = exception;
            }
            catch (ArcHandlingActiveReleaseArchiveNotFoundException exception)
            {
                LogFileHelper.LogFileWrite(new torneTec.PlatformManagement.FwUpdateManager.Messages.ArchiveNotFoundError());
                savedException = exception;
            }
            catch (System.Exception)
            {
                LogFileHelper.LogFileWrite(new torneTec.PlatformManagement.FwUpdateManager.Messages.CommonArchiveError());
                // Unexpected exceptions are thrown here straight away, so the closing "finished"
                // log line is not written.
                throw new ArcHandlingCommonException();
            }

            if (savedException != null)
            {
                // Rethrown only after the handler's log message; as in the case above, the closing
                // log line is skipped.
                throw savedException;
            }
        }
        else
        {

            /* activate access */
            currentPlatformData = Pfcds[ProcessId];
            // Path taken when the instance check returns true: no archive is read, access is
            // enabled and the handler is marked uninitialized, and the method returns false.
            currentPlatformData.PlatformAccessAllowed = true;
            FwArchiveHandler.FwArchiveHandlerInitialized = 0;
        }

            // Reached on success, and also when the instance check skips the load.
            LogFileHelper.LogFileWrite(new torneTec.PlatformManagement.FwUpdateManager.Messages.InfoOutputToLog("... Reading firmware archive and getting platform inventory information finished."));
            // True only when the application-stop check failed; incompleteness found by the
            // inventory load itself is kept in currentPlatformData.InventoryIncomplete.
            return inventoryIncomplete;
        }

        /// <summary>
        /// Resets all contents of command list with the exception of the current platform and archive inventories.
        /// </summary>
        /// <param name="ProcessId">Identifier to identify entry in database. Used for multithreading.</param>
        public void FwUpdateManagerCmdListReset(uint ProcessId)
        {
            string temporaryValue;
            // The command list of this process entry, one dictionary per command, as rebuilt by
            // the refresh during the load.
            List<Dictionary<string, object>> commandDictionary = Pfcds[ProcessId].CMDDArray;

            // Any exception ends the whole loop silently, so entries after the failing one keep
            // their old values.
            try
            {
                /* delete old fw_update_manager_dialog_GUI execution results if any - set them to PENDING */
                for (int commandDictionaryIndex = 0; commandDictionaryIndex < commandDictionary.Count; commandDictionaryIndex++)
                {
                    // For update commands, old results and refreshed versions are removed (Remove
                    // on a missing key does not throw), and CMD_EXECUTION_RESULT is set to
                    // PENDING.
                    if (CommonUtils.CheckDictVal(commandDictionary[commandDictionaryIndex], "UPDATE_CMD"))
                    {
                        try
                        {
                            commandDictionary[commandDictionaryIndex].Remove("CMD_EXECUTION_RESULT");
                            commandDictionary[commandDictionaryIndex].Remove("REFRESHED_INVENTORY_VERSION");
                        }
                        catch
                        {
                        }
                        commandDictionary[commandDictionaryIndex].Add("CMD_EXECUTION_RESULT", "PENDING");
                    }
                    /* set new current inventory version */
                    if (CommonUtils.CheckDictVal(commandDictionary[commandDictionaryIndex], "INVENTORY_VERSION", out temporaryValue))
                    {
                        // An entry that is not an update command but already has
                        // REFRESHED_INVENTORY_VERSION makes this Add throw, which ends the loop
                        // through the outer catch.
                        commandDictionary[commandDictionaryIndex].Add("REFRESHED_INVENTORY_VERSION", temporaryValue);
                    }

                }
            }
            catch
            {
            }

        }

        /// <summary>
        /// Gets the elements list as scheduled by FwUpdateManagerCmdListTypeUpdate, FwUpdateManagerCmdListBootUpdate, FwUpdateManagerCmdListInternalArchiveUpdate or FwUpdateManagerCmdListDefaultUpdate .
        /// It calculates the expected update time and simply uses the time given in the platform connector update sequence/update command list of the firmware archive.
        /// </summary>
        /// <param name="ProcessId">Identifier to identify entry in database. Used for multithreading.</param>
        /// <param name="CmdListIndexList">List of command list indexes.</param>
        /// <param name="UpdateDuration">Returns this calculated time in minutes.</param>
        /// <param name="limitExceeded">Returns whether the duration of the update will exceed the timeout in CCB mode. .</param>
        public void FwUpdateManagerCmdUpdateDurationGet(uint ProcessId, List<uint> CmdListIndexList, out uint UpdateDuration, out bool limitExceeded)
        {
            // Reads durations already stored on the entry; this method does not compute them.
            PlatformConnectionData data = Pfcds[ProcessId];
            uint duration = 0;

            // A null list means the stored total for the whole update; an empty list gives 0.
            if (CmdListIndexList != null)
            {
                uint cmdListIndex;
                for (int index = 0; index < CmdListIndexList.Count; index++)
                {
                    // Each index selects a per-element duration. For example, indexes 0 and 2 with
                    // durations 15 and 30 give 45.
                    cmdListIndex = CmdListIndexList[index];
                    // sum up update durations
                    duration += data.ElementExpectedUpdateDuration[(int)cmdListIndex];
                }
            }
            else
            {
                // sum up update durations
                duration = data.ExpectedUpdateDuration;
            }

            // The sum is unsigned and not range-checked here.
            UpdateDuration = duration;
            // Inclusive limit: a total of 40 is flagged as exceeded, while 39 is not; the earlier
            // 45 example is flagged.
            if (duration >= 40)
            {
                limitExceeded = true;
            }
            else
            {
                limitExceeded = false;
            }
        }
    }
}
