using torneTec.Common.MessageHandlerInterfaces;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.FwUpdateManager.Messages;
using torneTec.PlatformManagement.PlatformObjects;
using torneTec.SessionManager;
using torneTec.SessionManagerInterfaces;
using torneTec.SessionManagerInterfaces.Enums;
using FwUpdateManagerInterface;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Schema;
using PlatformType = torneTec.PlatformManagement.Automation.PlatformType;

namespace torneTec.PlatformManagement.FwUpdateManager
{
    /* Handles updatable platforms and archives */
    public partial class FwUpdateManager : IFwUpdateManager, IDisposable, IFwUpdateManagerCmdTool 
    {
        #region Public Methods

        public void FwUpdateManagerConnectionInfoGet(IPlatformObject ParentPlatform,
            IPlatformObjectBase Platform, out Dictionary<string, string> PlatformConnectionInfo,
            string PlatformType = null)
        {
            // The out dictionary is always created, so callers get an empty dictionary, never
            // null, when Platform is not an IPlatformInformation and no PlatformType is given.
            PlatformConnectionInfo = new Dictionary<string, string>();
            string value = string.Empty;
            string parentPlatformType = string.Empty;             
            IPlatformInformation platformInformation = Platform as IPlatformInformation;

            if (platformInformation != null)
            {
                // A platform counts as functional unless a network-connected type explicitly
                // reports false for InFunctionalMode; every other type, a missing entry or a
                // failed query leaves it true.
                bool platformFunctional = true;                

                try
                {                    
                    if (Platform.ProvidedPlatformType == Automation.PlatformType.DS1005 ||
                        Platform.ProvidedPlatformType == Automation.PlatformType.DS1401 ||
                        Platform.ProvidedPlatformType == FwEnumValues.DSMC42 ||
                        Platform.ProvidedPlatformType == FwEnumValues.DSMC44 ||
                        Platform.ProvidedPlatformType == Automation.PlatformType.DS1006 ||
                        Platform.ProvidedPlatformType == Automation.PlatformType.MABX ||
                        Platform.ProvidedPlatformType == FwEnumValues.DS6001)
                    {
                        /* Test access with DDI only for network connected platforms */
                        if (platformInformation.HasPlatformInformation(PlatformInformation.InFunctionalMode))
                        {
                            object functionalModeResult = platformInformation.GetPlatformInformation(PlatformInformation.InFunctionalMode);

                            // A result that is not a bool is ignored and leaves the platform
                            // marked functional.
                            if (functionalModeResult is bool)
                            {
                                if (!((bool)functionalModeResult))
                                {
                                    platformFunctional = false;
                                }                                
                            }

                            /* DS1006: FPGA with RTF disabled - try to activate Golden Code using CaPI */
                            if (Platform.ProvidedPlatformType == Automation.PlatformType.DS1006
                                && !(platformFunctional))
                            {
                                // For DS1006 only, an active FPGA golden code overrides a false
                                // functional mode and is also recorded as its own entry.
                                if (CommonUtils.FwManagerDS1006FPGAGoldenCodeActiveCheck(Platform))
                                {
                                    platformFunctional = true;

                                    try
                                    {
                                        // Dictionary.Add throws on a duplicate key; that exception
                                        // is swallowed here so the functional flag still stands.
                                        PlatformConnectionInfo.Add("DS1006_FPGA_GOLDEN_CODE_ACTIVE", "TRUE");                                        
                                    }
                                    catch
                                    { }
                                }
                            }
                        }
                    }                    
                }
                catch
                { }

                // Non-functional platforms get no entry at all rather than "FALSE", so callers
                // must treat a missing key as not functional.
                if (platformFunctional)
                {
                    PlatformConnectionInfo.Add("PlatformIsFunctional", "TRUE");
                }

                /* Obtain information. Please note that PlatformType is not identical with the "PlatformTypeName" which is
                 * required for archives/inventories - so the PlatformType remains separate. */
                if (ParentPlatform == null)
                {                    
                    // Without a parent the platform's own type is used; parentPlatformType stays
                    // empty if no type is reported, which later keeps ClibConnectionType from
                    // being added.
                    if (platformInformation.HasPlatformInformation(PlatformInformation.PlatformType))
                    {                        
                        value = platformInformation.GetPlatformInformation(PlatformInformation.PlatformType).ToString();
                        PlatformConnectionInfo.Add("PlatformType", value);
                        parentPlatformType = value;
                    }
                }
                else
                {
                    // A subplatform reports the type of its parent, so both end up under the same
                    // "PlatformType" key.
                    IPlatformInformation parentPlatformInformation = ParentPlatform as IPlatformInformation;

                    if (parentPlatformInformation.HasPlatformInformation(PlatformInformation.PlatformType))
                    {                        
                        value = parentPlatformInformation.GetPlatformInformation(PlatformInformation.PlatformType).ToString();
                        PlatformConnectionInfo.Add("PlatformType", value);
                        parentPlatformType = value;
                    }
                }

                /* Platform name and subplatform name */
                if (ParentPlatform != null)
                {
                    // With a parent, the parent's name becomes PlatformName and the platform's own
                    // name becomes SubPlatformName.
                    IPlatformInformation parentPlatformInformation = ParentPlatform as IPlatformInformation;

                    if (parentPlatformInformation.HasPlatformInformation(PlatformInformation.Name))
                    {                        
                        value = parentPlatformInformation.GetPlatformInformation(PlatformInformation.Name).ToString();
                        PlatformConnectionInfo.Add("PlatformName", value);
                    }

                    if (platformInformation.HasPlatformInformation(PlatformInformation.Name))
                    {                        
                        value = platformInformation.GetPlatformInformation(PlatformInformation.Name).ToString();
                        PlatformConnectionInfo.Add("SubPlatformName", value);
                    }
                }
                else
                {
                    // Without a parent the platform's own name is the PlatformName and no
                    // SubPlatformName entry is written.
                    if (platformInformation.HasPlatformInformation(PlatformInformation.Name))
                    {                        
                        value = platformInformation.GetPlatformInformation(PlatformInformation.Name).ToString();
                        PlatformConnectionInfo.Add("PlatformName", value);
                    }
                }                

                /* Board name */
                if (platformInformation.HasPlatformInformation(PlatformInformation.BoardName))
                {                    
                    value = platformInformation.GetPlatformInformation(PlatformInformation.BoardName).ToString();
                    PlatformConnectionInfo.Add("BoardName", value);
                }               

                /* Network-Name */
                if (platformInformation.HasPlatformInformation(PlatformInformation.NetClient))
                {                    
                    value = platformInformation.GetPlatformInformation(PlatformInformation.NetClient).ToString();
                    PlatformConnectionInfo.Add("NetClient", value);
                }

                /* PHS-bus address */
                if (platformInformation.HasPlatformInformation(PlatformInformation.PhsBusAddress))
                {                    
                    value = platformInformation.GetPlatformInformation(PlatformInformation.PhsBusAddress).ToString();
                    PlatformConnectionInfo.Add("PhsBusAddress", value);
                }

                /* Serial number */
                if (platformInformation.HasPlatformInformation(PlatformInformation.SerialNumber))
                {                    
                    value = platformInformation.GetPlatformInformation(PlatformInformation.SerialNumber).ToString();
                    PlatformConnectionInfo.Add("SerialNumber", value);
                }

                /* Information for CLIB platforms (host service, PHS bus or over network) */
                if (platformInformation.HasPlatformInformation(PlatformInformation.ClibConnectionType))
                {                    
                    /* Connection type is currently not specified for DS6001. */
                    if (parentPlatformType.Equals("DS1103") ||
                        parentPlatformType.Equals("DS1104") ||
                        parentPlatformType.Equals("DS1005") ||
                        parentPlatformType.Equals("DS1006") ||
                        parentPlatformType.Equals("MABX"))
                    {                        
                        // Added only when the type taken from the parent, or the platform itself,
                        // is one of the listed types; all other types get no ClibConnectionType
                        // entry.
                        value = platformInformation.GetPlatformInformation(PlatformInformation.ClibConnectionType).ToString();
                        PlatformConnectionInfo.Add("ClibConnectionType", value);                        
                    }
                }
            }
            else if (PlatformType != null)
            {
                // This fallback applies only when Platform gives no platform information; the
                // caller's PlatformType is then the sole entry.
                PlatformConnectionInfo.Add("PlatformType", PlatformType);
            }
        }

        /* Get names of supported FwUpdate-updatable platform types via installation set archives. No inventories are required. */
        public void FwUpdateManagerArchiveSupportedPlatformTypeNamesGet(out List<string> PlatformTypeNames)
        {
            // The list is always created, so an empty list, never null, means no supported type
            // has installed archives.
            PlatformTypeNames = new List<string>();

            /* Additional Updatable platforms may be added here if required. Please note: Platforms that use one archive inventory
             * for different platforms or platform types are identified as one platform. For example: SCALEXIO system bus and
             * MicroLabBox PHS-Bus platforms may use the same type of board (e.g. DS1006) -> PlatformType DS1006. Therefore: Both variants
             * are returned here as DS1006. However, the index files (PlatformContent section) will use the names of
             * the individual platforms (platform group names - e.g. DS1006PHSBUSPLATFORM for boards that may be used via
             * the PHS-bus connection type).
             * For boards that are accessible via HOST service only (DS1103, DS1104, DS1505) the main board type is
             * used for the PlatformType (like DS1006) - but inventories are split (one inventory for each board type to keep
             * the data inside the inventories smaller).
             */
            List<PlatformType> checkedPlatformTypes = new List<PlatformType>();
            // Order here sets the order of the returned names; each type appears at most once.
            checkedPlatformTypes.Add(PlatformType.DS1401);
            checkedPlatformTypes.Add(FwEnumValues.DSMC42);
            checkedPlatformTypes.Add(FwEnumValues.DSMC44);
            checkedPlatformTypes.Add(PlatformType.DS1006);
            checkedPlatformTypes.Add(PlatformType.DS1007);
            checkedPlatformTypes.Add(FwEnumValues.DS900X_MODULE);
            checkedPlatformTypes.Add(PlatformType.DS1005);
            checkedPlatformTypes.Add(PlatformType.MABX);
            checkedPlatformTypes.Add(FwEnumValues.DS6001);

            SortedDictionary<string, SortedDictionary<string, Dictionary<string, string>>> SmartAPIPlatformsToConnectionInfo;
            Dictionary<string, string> LatestArchiveInfo;

            foreach (PlatformType checkedPlatformType in checkedPlatformTypes)
            {
                // A non-null LatestArchiveInfo means an installed archive exists for this type,
                // which is enough to report it.
                FwUpdateManagerInstalledArchivesInfoGet(checkedPlatformType, out SmartAPIPlatformsToConnectionInfo, out LatestArchiveInfo);

                if (LatestArchiveInfo != null)
                {
                    PlatformTypeNames.Add(checkedPlatformType.ToString());
                }
                else
                {
                    // Without an installed archive, a SmartAPI type is still reported when the
                    // connection info of the first platform group holds an entry, since any
                    // connection type is accepted there.
                    if (CommonUtils.SmartAPIUpdatePlatformCheck(checkedPlatformType))
                    {
                        /* Within SmartAPI: Arbitrary bus type - any connection type will be accepted regardless of the 
                        * specified physical connection type. */
                        if (SmartAPIPlatformsToConnectionInfo.Values.First().Values.First() != null)
                        {
                            PlatformTypeNames.Add(checkedPlatformType.ToString());
                        }
                    }
                }
            }
        }

        /* Get directory of the latest FwArchive in Installation Sets.
         * null is returned if no archive was found. */
        public void FwUpdateManagerLatestInstalledFirmwareArchivesPathGet(out string FwArchivePath)
        {
           
            // Any exception from the installation set server ends the search and yields a null
            // path.
            try
            {
                ISessionManager session = new InstallationSetServer();

                // The running best version starts at 0.0.0, and a set replaces it only when
                // strictly newer; of two sets with equal versions the first one found is kept.
                int tmp_MajorVersion = 0;
                int tmp_MinorVersion = 0;
                int tmp_MaintenanceVersion = 0;
                String tmp_RootDir = null;

                bool replace_firmwareArchivesPath = false;
                bool FwArchiveAdded = false;

                // The session must be initialized before InstallationSets is read.
                session.Initialize();

                /* Use version control similar to firmware update file versioning */
                foreach (var set in session.InstallationSets)
                {
                  
                    // Only delivery installation sets are considered; other kinds are skipped even
                    // if they contain a firmware archive.
                    if (set.Type == InstallationSetKind.Delivery)
                    {           
                        var isets = set.Products;

                        // Both flags are reset for each set so a previous set's result cannot
                        // carry over.
                        replace_firmwareArchivesPath = false;
                        FwArchiveAdded = false;

                       
                        foreach (IProduct p in isets)
                        {
                        // Any product whose unique name contains "FwArchive" (case-sensitive)
                        // marks the set as holding firmware archives.
                        if (p.UniqueName.IndexOf("FwArchive") >= 0)
                        {
                          
                       
                            /* Check for firmware archive existence */
                            FwArchiveAdded = true;

                            // Example: best so far 2.3.1; a set 2.4.0 or 3.0.0 replaces it, a set
                            // 2.3.1 or 2.2.9 does not.
                            if (set.MajorVersion > tmp_MajorVersion)
                            {
                                replace_firmwareArchivesPath = true;
                                // One matching product decides the whole set, so the remaining
                                // products need not be checked.
                                break;
                            }
                            else if (set.MajorVersion == tmp_MajorVersion)
                            {
                                if (set.MinorVersion > tmp_MinorVersion)
                                {
                                    replace_firmwareArchivesPath = true;
                                    break;
                                }
                                else if (set.MinorVersion == tmp_MinorVersion)
                                {
                                    if (set.MaintenanceVersion > tmp_MaintenanceVersion)
                                    {
                                        replace_firmwareArchivesPath = true;
                                        break;
                                    }                                       
                                }
                            }
                            }
                        }

                        // The version and root directory are taken over only when the set both has
                        // an archive product and is newer.
                        if (FwArchiveAdded)
                        {
                            if (replace_firmwareArchivesPath == true)
                            {
                                tmp_MajorVersion = set.MajorVersion;
                                tmp_MinorVersion = set.MinorVersion;
                                tmp_MaintenanceVersion = set.MaintenanceVersion;
                                tmp_RootDir = set.RootDirectory;

                            }
                        }

                    }
                }

                // The root directory of the chosen set is returned as the archive path.
                if (tmp_RootDir != null)
                {
                    FwArchivePath = tmp_RootDir;
                  
                }
                else
                {
                    FwArchivePath = null;

                    // Logged only for the case where no set qualified, not when an exception
                    // occurred.
                    LogFileHelper.LogFileWrite(new InfoOutputToLog("No installed archives found."));                    
                }
            }
            catch
            {
                FwArchivePath = null;                
            }
        }

        /* Load a firmware archive-> identification by GUID (= PlatformInfo / index file name used here without ending)
         * (if FwArchiveFilename is included and is a valid file path AND the platform type of the archive matches the PlatformTypeName). If the archive is known via "FwUpdateManagerKnownArchivesPathsGet" method, the GUID is not required to be known.
         * Or automatically if the latest FwArchive Set (if FwArchiveFilename is empty), see FwUpdateManagerLatestInstalledFirmwareArchivesPathGet method.
         * Retrieving of all firmware versions from the specified or found archive and loading them into a platform inventory
         *  succeeds only if "Platform" and the archive's platform type match.
         * The optional parameter PlatformTypeName must be set to the requested board type. The parameter is required because
         * archive index files can be valid for more than one type of board ("product group").
         * The loading process is indicated (console) and can be cancelled by the user. If "Platform" is empty, the loading process
         * won't be progressed and an error is returned.
         * false is returned if the specified PlatformTypeName (or the derived default value) is unknown to FwUpdateManager or the archive/inventory couldn't be loaded. */
        public bool FwUpdateManagerCmdListArchiveAndInventoryLoad(UInt32 ProcessId, IPlatformObjectBase Platform,
           string FwArchiveFilename, out string SelectedArchiveFilename, string PlatformTypeName)
        {
            // This overload forwards with null and 0 for the extra parameters of the full
            // overload; the result and the selected file name come from there unchanged.
            return FwUpdateManagerCmdListArchiveAndInventoryLoad(ProcessId, null, Platform, FwArchiveFilename, 0,
                                                                    out SelectedArchiveFilename, PlatformTypeName);
        }

        #endregion
    }
}
