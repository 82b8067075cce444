/*
 * Finds multiprocessor systems on the bus and activates them. A Clib scan reads each DS1005 and
 * DS1006 board's serial number and its nonzero Gigalink neighbour values. Boards are grouped when
 * a link joins them, directly or through other boards, and each group of two or more becomes one
 * system register info with one child per board. Activating a system reuses or creates each
 * board's platform, inserts it into the system, records the system as recent hardware and runs the
 * topology check. FindBoardPlatform and IsHeldBySystem match boards to platforms by type, bus
 * connection and port address.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.ClibAccess;
using torneTec.InterfaceDefinitions.PlatformManagement.Internal;
using torneTec.InterfaceDefinitions.PlatformManagement.MPPlatformInterfaces;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Foundation;
using torneTec.PlatformManagement.PlatformObjects;
using torneTec.PlatformManagement.Platforms;

namespace torneTec.PlatformManagement.PlatformSeekers
{
    /// <summary>
    /// The seeker of the multiprocessor systems: the DS1005 and DS1006 boards on the bus that
    /// Gigalink cables join, two or more, form one system; its register info holds one child per
    /// member (its board index, serial number and processor name). Registering the system creates
    /// the multiprocessor platform and inserts its members, the boards' platforms.
    /// </summary>
    public class MultiProcessorSeeker : PhsSeeker
    {
        /// <summary>
        /// The scan order of the board types; BusBoardType joins them with commas.
        /// </summary>
        private static readonly PlatformType[] MemberTypes = { PlatformType.DS1005, PlatformType.DS1006 };

        public MultiProcessorSeeker(PlatformType platformType, string typeDescription, IPlatformObjectManager pom, string name)
            : base(platformType, typeDescription, pom, name)
        {
        }

        /// <summary>The member boards that the Clib scan of the bus looks for.</summary>
        protected override string BusBoardType => string.Join(",", MemberTypes);

        /// <summary>
        /// Groups the member boards that a Clib scan finds by their Gigalink links and registers each
        /// group of two or more whose boards no multiprocessor platform holds.
        /// </summary>
        protected override bool SeekAvailablePlatforms(IEnumerable<InterfaceConnectionType> connectionTypes)
        {
            // A null anywhere in this chain leaves clibAccess null, and using accepts a null
            // resource.
            using (var clibAccess = (FeatureManager as IObjectFactory)?.CreateFromQualifiedName<IClibAccessWrapperFactory>(ObjectFactoryTypeNames.ClibAccessWrapperFactory, false)?.Create())
            {
                if (clibAccess == null)
                {
                    // Without a Clib access no scan runs. Once a scan has run, the method returns
                    // true even if it finds no system.
                    return false;
                }
                // The process id is padded to four digits, so process 812 gives "0812MP". The "MP"
                // suffix sets it apart from the single-board seekers' "SK".
                clibAccess.Initialize(Process.GetCurrentProcess().Id.ToString("D4") + "MP", ConnectionType.Bus);
                var boards = new List<PlatformRegisterInfo>();
                // Keyed by the board's own register info object; the grouping below looks boards
                // up with these same objects.
                var links = new Dictionary<PlatformRegisterInfo, List<string>>();
                foreach (var type in MemberTypes)
                {
                    foreach (int index in clibAccess.GetBoardIndexes(type.ToString()))
                    {
                        try
                        {
                            using (var helper = new ClibAccessHelper(index, ConnectionType.Bus, clibAccess))
                            {
                                var access = helper.PlatformAccess;
                                var board = new PlatformRegisterInfo { PlatformType = type.ToString(), ConnectionType = InterfaceConnectionType.Bus, PortAddress = index, SerialNumber = Convert.ToString(access.GetBoardProperty("SerialNumber")), Active = true };
                                // Zero neighbour values are dropped. The rest are kept as strings
                                // because they are compared with the other boards' serial numbers.
                                links[board] = access.GetGigalinkNeighbors().Where(link => link.Value != 0).Select(link => link.Value.ToString()).ToList();
                                boards.Add(board);
                            }
                        }
                        catch (ClibAccessException ex)
                        {
                            // A board that cannot be read is left out of every group, and the scan
                            // goes on with the next index.
                            Trace.WriteLine("[MultiProcessorSeeker] board " + index + ": " + ex.Message);
                        }
                    }
                }
                var systems = new List<PlatformRegisterInfo>();
                // Where is evaluated lazily, so boards placed into a system on an earlier pass are
                // skipped.
                foreach (var board in boards.Where(b => !systems.SelectMany(s => s.Children).Contains(b)))
                {
                    var group = new List<PlatformRegisterInfo> { board };
                    // The group grows while it is walked, so boards joined through other members
                    // are collected too. Example: A lists B and C lists B; starting at A, i=0 adds
                    // B, then i=1 adds C because C lists B.
                    for (int i = 0; i < group.Count; i++)
                    {
                        group.AddRange(boards.Where(b => !group.Contains(b) && (links[group[i]].Contains(b.SerialNumber) || links[b].Contains(group[i].SerialNumber))));
                    }
                    // A lone board is no system. If any member already sits in a multiprocessor
                    // platform, the whole group is skipped.
                    if (group.Count > 1 && !group.Any(IsHeldBySystem))
                    {
                        var system = new PlatformRegisterInfo { PlatformType = ProvidedPlatformType.ToString(), ConnectionType = InterfaceConnectionType.Bus, Active = true };
                        foreach (var member in group)
                        {
                            // Names come from each member's position, counted before AddChild, so
                            // the first member gets index 0.
                            member.Configuration["ProcessorName"] = MPPlatformHelper.CreateDefaultProcessorNameByIndex(system.Children.Count());
                            system.AddChild(member);
                        }
                        systems.Add(system);
                    }
                }
                if (systems.Any())
                {
                    RegisterPlatforms(systems);
                }
            }
            return true;
        }

        /// <summary>Creates the system's platform, inserts its members' platforms and gives them their processor names.</summary>
        protected override IPlatformObject ActivatePlatformInternal(IPlatformRegisterInfo platformInfo)
        {
            // The base creates the system platform itself; members are added below only if it is
            // an IMPConfiguration.
            var platform = base.ActivatePlatformInternal(platformInfo);
            if (platform is IMPConfiguration system)
            {
                foreach (var child in platformInfo.Children)
                {
                    // A board that already has a platform keeps it. Otherwise one is created; a
                    // child with an unknown type gives null and is skipped.
                    var member = FindBoardPlatform(child) ?? CreateMember(child);
                    if (member != null)
                    {
                        // The child takes the member platform's name, so the register info stored
                        // below refers to it.
                        child.Name = member.PoName;
                        system.Platforms.Insert(member);
                    }
                }
                (platform as BasePlatform)?.Register(platformInfo);
                RegisterInfoServer.RecentHardware.UpdateItems(new[] { platformInfo });
                // The topology check (on unless the register info turns it off) writes Topology.inf.
                system.TopologyCheckEnabled = !platformInfo.Configuration.TryGetValue("EnableTopologyCheck", out object enabled) || Convert.ToInt32(enabled) != 0;
                // Runs only after all members are inserted and the flag is set.
                system.CheckMpTopology();
            }
            return platform;
        }

        /// <summary>
        /// The creation info carries the child's register info, as GetPlatformCreationInfo adds it.
        /// Returns null when the type does not parse or the manager lacks internal access.
        /// </summary>
        private IPlatformObject CreateMember(IPlatformRegisterInfo child)
        {
            return PlatformManagementPlatformTypes.TryParse(child.PlatformType, out PlatformType type)
                ? (PlatformObjectManager as IPlatformObjectAccessInternal)?.CreateNamedPlatform(type, GetPlatformCreationInfo(child), child.Name)
                : null;
        }

        /// <summary>The platform of the board (its type and bus index), or null.</summary>
        private IPlatformObject FindBoardPlatform(IPlatformRegisterInfo board)
        {
            // Matches on type string, bus connection and port address; the serial number is not
            // compared.
            return PlatformObjectManager.FindPlatform(PlatformObjectType.Physical, platform => platform.ProvidedPlatformType.ToString() == board.PlatformType
                && platform is IPlatformInformation information
                && (InterfaceConnectionType)information.GetPlatformInformation(PlatformInformation.InterfaceConnectionType) == InterfaceConnectionType.Bus
                && Convert.ToInt32(information.GetPlatformInformation(PlatformInformation.PortAddress)) == board.PortAddress);
        }

        private bool IsHeldBySystem(IPlatformRegisterInfo board)
        {
            var platform = FindBoardPlatform(board);
            // A board with no platform yet counts as free.
            return platform != null && PlatformObjectManager.FindPlatform(PlatformObjectType.Physical, p => p is IMPConfiguration system && system.Platforms.Contains(platform.PoName)) != null;
        }
    }
}
