using torneTec.Common.Configuration;
using torneTec.Common.ServiceProvider;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.Internal;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.InterfaceDefinitions.PlatformManagement.MPPlatformInterfaces;
using torneTec.PlatformManagement.Automation;
using System;
using System.Collections.Generic;
using System.Linq;

namespace torneTec.PlatformManagement.FwManagerCmd
{
    /// <summary>
    /// Represents an extended class of IPlatformObjectBase allowing access to an additional object
    /// </summary>
    class PlatformObjectBExtended
    {
        /// <summary>
        /// parent is the registered platform; child, when not null, is one processor platform of a
        /// multiprocessor system held by that parent.
        /// </summary>
        public PlatformObjectBExtended(IPlatformObjectBase pa, IPlatformObjectBase ch) { parent = pa; child = ch; }
        public IPlatformObjectBase parent { get; set; }
        public IPlatformObjectBase child { get; set; }
        /// <summary>
        /// Name lookups and type checks go through this, so a multiprocessor system is represented
        /// by its children and not by itself.
        /// </summary>
        public IPlatformObjectBase accessObject() { return child == null ? parent : child; }
    }
    internal class PlatformManagementAccessor : IDisposable
    {
        PlatformManagementCoordinator pmCoordinator;
        public PlatformManagementCoordinator PmCoordinator
        {
            get { return this.pmCoordinator; }
        }

        #region constructor and destructor

        /// <summary>
        /// The settings service is registered before the coordinator is constructed. Any failure is
        /// rethrown as PlatformManagementException.
        /// </summary>
        internal PlatformManagementAccessor()
        {
            try
            {
                settings = new ReadSettings();
                ServiceProvider serviceProvider = new ServiceProvider();
                serviceProvider.RegisterService(settings, typeof(IReadSettings).GUID);
                pmCoordinator = new PlatformManagementCoordinator();
            }
            catch
            {
                throw new PlatformManagementException();
            }
        }
 
        /// <summary>
        /// /// Releases all resources used by this object according to the Dispose pattern
        /// <see cref="http://msdn.microsoft.com/en-us/library/b1yfkh5e(VS.100,printer).aspx#Y3118"/>
        /// </summary>
        public void Dispose()
        {
            if (!disposed)
            {
                Dispose(true);
                GC.SuppressFinalize(this);
                disposed = true;
            }
        }

        /// <summary>
        /// /// Releases all resources used by this object according to the Dispose pattern
        /// <see cref="http://msdn.microsoft.com/en-us/library/b1yfkh5e(VS.100,printer).aspx#Y3118"/>
        /// </summary>
        /// <param name="disposing">if true, releases managed resources only;
        /// if false, releases unmanaged resources only.</param>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Disconnect runs before the coordinator is released because it calls ShutDown on
                // it. It can throw PlatformManagementException out of Dispose.
                Disconnect();
                if (pmCoordinator != null && pmCoordinator is IDisposable)
                {
                    ((IDisposable)pmCoordinator).Dispose();
                }
                pmCoordinator = null;
                if (settings != null && settings is IDisposable)
                {
                    ((IDisposable)settings).Dispose();
                }
                settings = null;
            }
        }

        /// <summary>
        ///  Release unmanaged resources
        /// </summary>
        ~PlatformManagementAccessor()
        {
            Dispose(false);
        }
        #endregion
        /// <summary>
        /// The product context must be set before StartUp. FwManagerCmdException subtypes pass
        /// through unchanged; anything else becomes PlatformManagementException.
        /// </summary>
        internal void Connect()
        {
            ConsoleOutput.infoOutput("Registering platforms ...");
            try
            {
                // set the context
                if (!pmCoordinator.SetProductContext(FwManagerCmd.ProductName))
                {
                    throw new PlatformManagementProductContextException();
                }

                // register the platform
                pmCoordinator.StartUp();
            }
            catch (Exception e)
            {
                if (e is FwManagerCmdException) { throw e; }
                else { throw new PlatformManagementException(); }
            }
        }
        internal void Disconnect()
        {
            try
            {
                // This runs only once. If ShutDown throws, the flag stays false and a later call
                // tries again.
                if (!disconnected)
                {
                    ServiceProvider serviceProvider = new ServiceProvider();
                    serviceProvider.UnregisterService(typeof(IReadSettings).GUID);
                    pmCoordinator.ShutDown();
                    disconnected = true;
                }
            }
            catch
            {
                throw new PlatformManagementException();
            }
        }

        /// <summary>
        /// Returns true when the platform's name is already in a group. groupNumber is 1-based, and
        /// 0 is never produced here. If the name is absent, the platform's affected list is
        /// appended as a new group and returns false. Example: with 2 groups and no match,
        /// groupNumber becomes 3. Names are compared case-sensitively.
        /// </summary>
        internal bool ds1006GroupCheck(IPlatformObject mcNodePlatform, List<List<string>> groupLists, out uint groupNumber)
        {
            // Coupled ECUs
            bool isStoredInGroup = false;
            groupNumber = 0;

            string parentPlatformName = mcNodePlatform.PoName;

            for (int groupListsIndex = 0; groupListsIndex < groupLists.Count; groupListsIndex++)
            {
                List<string> wichOneExistsInGroup = groupLists[groupListsIndex];
                for (int affectedListIndex = 0; affectedListIndex < wichOneExistsInGroup.Count; affectedListIndex++)
                {
                    if (wichOneExistsInGroup[affectedListIndex].Equals(parentPlatformName))
                    {
                        isStoredInGroup = true;
                        groupNumber = (uint)(groupListsIndex + 1);
                        break;
                    }
                }
                if (isStoredInGroup)
                {
                    break;
                }
            }
            if (!isStoredInGroup)
            {
                List<string> lstUpdatableList;
                FwUpdateManagerCommands.AffectedPlatformsGet(this, mcNodePlatform, out lstUpdatableList);
                groupLists.Add(lstUpdatableList);
                groupNumber = (uint)groupLists.Count;
            }

            return isStoredInGroup;
        }

        /// <summary>
        /// Yields e lazily and then value; e is not enumerated until the result is.
        /// </summary>
        internal IEnumerable<IPlatformObjectBase> MyAdd(IEnumerable<IPlatformObjectBase> e, IPlatformObjectBase value)
        {
            foreach (IPlatformObjectBase item in e)
                yield return item;
            yield return value;
        }

        /// <summary>
        /// Remove unvisible platform from list RegisteredPlatforms and returns as List<PlatformObjectBExtended>
        /// Bypassing and converting to list<IPlatformObjectBase> mapping with deep search for MultiprocessorPlatfor used IMultiprocessorPlatform 
        /// </summary>
        /// <param name="RegisteredPlatforms">An object with a hierarchy of platforms in its structure</param>
        /// <returns>List of Platform Objects</returns>
        internal List<PlatformObjectBExtended> MPSystemHierarchyRemove(IEnumerable<IPlatformObject> RegisteredPlatforms)
        {
            // A MidSize system that implements IMultiprocessorPlatform and has at least one child
            // adds one entry per child, with the system as parent. Every other platform adds one
            // entry with a null child. Output order follows RegisteredPlatforms.
            var iPBPlatforms = new List<PlatformObjectBExtended>();
            bool isMPIncluded;
            foreach (IPlatformObjectBase item in RegisteredPlatforms)
            {
                isMPIncluded = false;
                var platformInfoObject = item as IPlatformInformation;
                if (platformInfoObject.HasPlatformInformation(PlatformInformation.PlatformType))
                {
                    var curPlatformType = (PlatformType)Enum.Parse(typeof(PlatformType), platformInfoObject.GetPlatformInformation(PlatformInformation.PlatformType).ToString()); // an enum value or its name
                    if (curPlatformType == FwUpdateManager.FwEnumValues.MidSizePrototypingSystem || curPlatformType == FwUpdateManager.FwEnumValues.MidSizeBasicMIOSystem)
                    {
                        var platform = item as IMultiprocessorPlatform;
                        if (platform != null)
                        {
                            if (platform.Platforms.Count >= 1)
                            {
                                foreach (IPlatformObjectBase iPlBase in platform.Platforms)
                                {
                                    iPBPlatforms.Add(new PlatformObjectBExtended(item, iPlBase));
                                }
                                isMPIncluded = true;
                            }

                        }
                    }
                }

                if (!isMPIncluded)
                {
                    iPBPlatforms.Add(new PlatformObjectBExtended(item, null));
                }
            }
            return (iPBPlatforms);
        }


        /// <summary>
        /// Any failure during the lookup yields a null Platform instead of an exception.
        /// </summary>
        public void RegisteredPlatformByPlatformNameGet(string PlatformName, out PlatformObjectBExtended Platform)
        {
            PlatformObjectBExtended registeredHw = null;
            try
            {
                GetRegisteredPlatform(pmCoordinator, PlatformName, ref registeredHw);
            }
            catch
            {
                registeredHw = null;
            }

            Platform = registeredHw;
        }

        public void SupportInfoFileCreate()
        {
            ((IPlatformManagementAccess)pmCoordinator).CreateSupportInfoFile();
        }

        private PlatformObjectBExtended GetPlatformFromRegisteredCollection(IPlatformManagementCoordinator pmCoordinator, string PlatformName)
        {
            PlatformObjectBExtended SearchingPlatform = null;

            foreach (PlatformObjectBExtended registeredPlatform in MPSystemHierarchyRemove((pmCoordinator as IPlatformManagementAccess).RegisteredPlatforms))
            {
                // The comparison is case-insensitive in the current culture, and the first match
                // wins. For multiprocessor entries the child's name is compared.
                if (registeredPlatform.accessObject().PoName.Equals(PlatformName, StringComparison.CurrentCultureIgnoreCase))
                {
                    SearchingPlatform = registeredPlatform;
                    break;
                }
            }
            return SearchingPlatform;
        }

        /// <summary>
        /// Search order: already-registered platforms first, then recent hardware. A
        /// cable-connected ds1006 or MicroLabBox with a matching name triggers a full refresh and a
        /// second search. The loop stops there even if that search finds nothing. Any other name
        /// match registers only that single platform. Always returns 0.
        /// </summary>
        private uint GetRegisteredPlatform(IPlatformManagementCoordinator pmCoordinator, string platformName, ref PlatformObjectBExtended registeredPlatform)
        {
            PlatformObjectBExtended oRegisteredPlatform = null;
            PlatformObjectBExtended SearchingPlatform = null;
            var iPmAccsessCoord = pmCoordinator as IPlatformManagementAccess;
            SearchingPlatform = GetPlatformFromRegisteredCollection(pmCoordinator, platformName);
            if (SearchingPlatform == null)    // need to search in all platforms (RecentHardware)
            {
                foreach (IPlatformRegisterInfo platformInfo in ((IPlatformObjectManager2)pmCoordinator.PlatformObjectManager).PlatformRegisterInfoServer.RecentHardware.GetItems(null, false))
                {
                    // check interface type of platform ... RTPIO is possible
                    if (platformName.Equals(platformInfo.Name, StringComparison.CurrentCultureIgnoreCase)
                        && (platformInfo.ConnectionType == InterfaceConnectionType.CableConnection))
                    {
                        if (platformInfo.PlatformType == FwUpdateManager.FwEnumValues.ds1006.ToString() || platformInfo.PlatformType == PlatformType.MicroLabBox.ToString())
                        {
                            // Initialize Microlabbox and ds1006 to enable ds1006 group management.
                            iPmAccsessCoord.RefreshPlatforms();
                            SearchingPlatform = GetPlatformFromRegisteredCollection(pmCoordinator, platformName);
                            break;
                        }
                    }

                    if (platformName.Equals(platformInfo.Name, StringComparison.CurrentCultureIgnoreCase))
                    {
                        // If registration returns null, the loop continues with the next
                        // recent-hardware item.
                        ICommonPlatform platform = iPmAccsessCoord.RegisterPlatform((IPlatformRegistrationInfo)platformInfo);
                        if (platform != null)
                        {
                            // without child, return of MicroLabBox will not be Holder
                            SearchingPlatform = new PlatformObjectBExtended(platform as IPlatformObjectBase, null);
                            break;
                        }
                    }
                }
            }

            oRegisteredPlatform = SearchingPlatform;

            // if platform registered, return registered platform
            if (oRegisteredPlatform != null)
            {
                registeredPlatform = oRegisteredPlatform;
            }
            else
            {
                registeredPlatform = null;
            }
            return 0;
        }

        /// <summary>
        /// Gets the registered platforms.
        /// Function loads all connected platforms should work also Multiprocessor platforms uing deep searching
        /// </summary>
        /// <param name="RegisteredPlatfoms"></param>
        /// <param name="SystemRootFlags"></param>
        /// <returns>List of platforms/and flags</returns>
        internal uint GetRegisteredPlatforms(out List<PlatformObjectBExtended> RegisteredPlatforms, out List<bool> SystemRootFlags)
        {
            bool mcAdded = false;

            IPlatformManagementAccess iPmCoord = pmCoordinator;

            // First pass. Cable-connected ds1006 entries and MicroLabBox entries (also a
            // MicroLabBox on the network, the cluster of its units) trigger at most one
            // RefreshPlatforms call and are not registered one by one. Any other item is
            // registered only when it has no children. Registration failures are ignored, so one
            // faulty item does not stop the others.
            foreach (IPlatformRegisterInfo platformInfo in ((IPlatformObjectManager2)pmCoordinator.PlatformObjectManager).PlatformRegisterInfoServer.RecentHardware.GetItems(null, false))
            {
                // The MicroLabBox by its type's value: its name is DS1202 or MicroLabBox.
                bool microLabBox = Foundation.PlatformManagementPlatformTypes.TryParse(platformInfo.PlatformType, out PlatformType recentType) && recentType == PlatformType.MicroLabBox;
                // check interface type of platform ... RTPIO is possible
                if (platformInfo.ConnectionType == InterfaceConnectionType.CableConnection || microLabBox)
                {
                    // BUG_ON: MicroLabBox is instantiated and registered in the memory. Then PlatformHolder is not need to be instantiated.
                    // MultiprocessorPlatforms are enabled to be PlatformHolders. So they should be instantiated up here.
                    if (platformInfo.PlatformType == FwUpdateManager.FwEnumValues.ds1006.ToString() || microLabBox)
                    {
                        // Initialize Microlabbox and ds1006 to enable ds1006 group management.
                        if (!mcAdded)
                        {
                            iPmCoord.RefreshPlatforms();
                        }
                        mcAdded = true;
                        continue;
                    }
                }

                try
                {
                    if (platformInfo.Children.Count() == 0)
                    {
                        iPmCoord.RegisterPlatform((IPlatformRegistrationInfo)platformInfo);
                    }
                }
                catch
                {
                    // nothing to do
                }
            }

            // RegisteredPlatforms, mightSystemRoots, SystemRootNumbers and SystemRootFlags are
            // parallel: index i describes the same platform in all four. They must always be
            // appended together.
            RegisteredPlatforms = new List<PlatformObjectBExtended>();

            uint systemRootNumberToBeParsed = 0;
            bool mightBeSystemRoot = false;

            /// ds1006G special adaptation
            List<List<string>> coupledEcuList = new List<List<string>>();
            List<uint> SystemRootNumbers = new List<uint>();
            List<bool> mightSystemRoots = new List<bool>();
            SystemRootFlags = new List<bool>();
            // Let's take one more inspection of Concept Check of PlatformObject Model to prevent from incorrect using of namespace interface.
            /// For each PlatformObject contained class name is verified and if it is included in list of supported platforms i is added to registered list
            foreach (var registeredPlatf in MPSystemHierarchyRemove((pmCoordinator as IPlatformManagementAccess).RegisteredPlatforms))
            {
                // Platform objects of unlisted types are dropped from all lists. Entries whose
                // access object is not an IPlatformObject are always kept, with no group and no
                // root flag.
                if (registeredPlatf.accessObject() is IPlatformObject)
                {
                    var mcNodePlatform = registeredPlatf.accessObject() as IPlatformObject;
                    var mcNodePlatformInfoObject = mcNodePlatform as IPlatformInformation;
                    if (mcNodePlatformInfoObject.HasPlatformInformation(PlatformInformation.PlatformType))
                    {
                        var curPlatformType = (PlatformType)Enum.Parse(typeof(PlatformType), mcNodePlatformInfoObject.GetPlatformInformation(PlatformInformation.PlatformType).ToString()); // an enum value or its name
                        if (curPlatformType == FwUpdateManager.FwEnumValues.ds1006 || curPlatformType == FwUpdateManager.FwEnumValues.PHS_Bus_Adapter ||
                            curPlatformType == PlatformType.DS1006 || curPlatformType == FwUpdateManager.FwEnumValues.MidSizePrototypingSystem ||
                            curPlatformType == FwUpdateManager.FwEnumValues.DS1006_Core || curPlatformType == FwUpdateManager.FwEnumValues.MidSizeBasicMIOSystem ||
                            curPlatformType == FwUpdateManager.FwEnumValues.PHS_Bus || curPlatformType == PlatformType.MicroLabBox ||
                            curPlatformType == PlatformType.MABX || curPlatformType == PlatformType.DS1005 || curPlatformType == PlatformType.DS1104)
                        {
                            RegisteredPlatforms.Add(registeredPlatf);

                            systemRootNumberToBeParsed = 0;
                            mightBeSystemRoot = false;
                            // Only a platform whose ProvidedPlatformType is DS1006 gets a group
                            // number. It is a root candidate only if it has at least one IO board.
                            // Every other platform gets 0, meaning no group.
                            if (mcNodePlatform.ProvidedPlatformType == PlatformType.DS1006 )
                            {
                                ds1006GroupCheck(mcNodePlatform, coupledEcuList, out systemRootNumberToBeParsed);
                                if ((mcNodePlatform as IIOBoardSupportingPlatform).IOBoards.LongCount() != 0)
                                {
                                    mightBeSystemRoot = true;
                                }
                            }
                            mightSystemRoots.Add(mightBeSystemRoot);
                            SystemRootNumbers.Add(systemRootNumberToBeParsed);
                            SystemRootFlags.Add(false);
                        }
                    }
                }
                else
                {
                    RegisteredPlatforms.Add(registeredPlatf);
                    mightSystemRoots.Add(false);
                    SystemRootNumbers.Add(0);
                    SystemRootFlags.Add(false);
                }
            }

            /// Refine System Root in the coupledEcus
            for (int i = 0; i < coupledEcuList.Count; i++)
            {
                bool foundSystemRoot = false;
                int notIncludingSystemRoot = -1;
                for (int SystemRootNumbersIndex = 0; SystemRootNumbersIndex < mightSystemRoots.Count; SystemRootNumbersIndex++)
                {
                    if (SystemRootNumbers[SystemRootNumbersIndex] == (i + 1))
                    {
                        if (notIncludingSystemRoot == -1)
                        {
                            notIncludingSystemRoot = SystemRootNumbersIndex;
                        }
                        if (mightSystemRoots[SystemRootNumbersIndex])
                        {
                            foundSystemRoot = true;
                            SystemRootFlags[SystemRootNumbersIndex] = true;
                            break;
                        }
                    }
                }
                if (!foundSystemRoot && notIncludingSystemRoot != -1)
                {
                    // No platform is true as MightSystemRoot so targets one the first not-including 
                    // System Root among the coupled platforms
                    SystemRootFlags[notIncludingSystemRoot] = true;
                }
            }
            // Always returns 0; the results are only in the out lists.
            return 0;
        }
        #region Member Field
        ReadSettings settings;
        bool disposed = false;
        bool disconnected = false;



        #endregion
    }
}
