/*
 * Resolves a target real-time platform from command options and drives a command-line run against
 * it through a PlatformManagementCoordinator. The constructor registers the settings reader as a
 * service and creates the coordinator. Connect sets the product context and starts the
 * coordinator, and Dispose unregisters the service and shuts the coordinator down. Execute can
 * first list every registered platform, then finds the target by platform name or by client
 * IP/host name plus a platform type, registering it from recent-hardware information if needed. On
 * success it attaches a real-time message sink, waits while pumping Windows messages, and returns
 * the sink's error result as the exit value; it also writes the platform's registered name back
 * into the shared CommandOptions.
 */
using torneTec.Common.Configuration;
using torneTec.Common.MessageHandler;
using torneTec.Common.ServiceProvider;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.Internal;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Coordinator;
using torneTec.PlatformManagement.Foundation;
using torneTec.PlatformManagement.Foundation.Utils;
using torneTec.PlatformManagement.MessageHandling;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;

namespace torneTec.PlatformManagement.CmdLoader
{
    internal partial class PlatformManagementAccessor : IDisposable
    {
        /// <summary>
        /// Created in the constructor, started by Connect, shut down by Disconnect and set to null
        /// in Dispose. Every lookup and registration goes through it, usually cast to
        /// IPlatformManagementAccess, or through its PlatformObjectManager cast to
        /// IPlatformObjectManager2.
        /// </summary>
        private PlatformManagementCoordinator pmCoordinator;
        /// <summary>
        /// Registered by the constructor as the IReadSettings service. Dispose disposes it if it
        /// implements IDisposable, then drops the reference.
        /// </summary>
        private ReadSettings settings;
        /// <summary>
        /// Set at the end of the public Dispose, so a second call does nothing.
        /// </summary>
        private bool disposed = false;
        /// <summary>
        /// Set only after the service is unregistered and ShutDown has completed, so neither step
        /// is repeated by a later Disconnect.
        /// </summary>
        private bool disconnected = false;
        /// <summary>
        /// Parsed command line. It is read throughout, and Execute writes PlatformName back into it
        /// once the target platform is found.
        /// </summary>
        private CommandOptions commandOptions;
        private MessageHandlerAccessor messageHandlerAccessor;

        /// <summary>
        /// Stores the options and the message writer, registers the settings under the GUID of
        /// IReadSettings, then creates the coordinator. Any exception from these steps is rethrown
        /// unchanged, so no instance reaches the caller.
        /// </summary>
        internal PlatformManagementAccessor(CommandOptions commandOptions, MessageHandlerAccessor messageHandlerAccessor)
        {
            this.commandOptions = commandOptions;
            this.messageHandlerAccessor = messageHandlerAccessor;
            try
            {
                this.settings = new ReadSettings();
                var serviceProvider = new ServiceProvider();
                // Registered before the coordinator exists; Disconnect later unregisters the same
                // GUID.
                serviceProvider.RegisterService(this.settings, typeof(IReadSettings).GUID);
                this.pmCoordinator = new PlatformManagementCoordinator();
            }
            catch
            {
                throw;
            }
        }

        #region prepare inside class

        /// <summary>
        /// Sets the product context from CmdLoader.ProductName, then starts the coordinator. A
        /// false return from SetProductContext becomes an exception, and StartUp is then never
        /// called.
        /// </summary>
        internal void Connect()
        {
            try
            {
                if (!this.pmCoordinator.SetProductContext(CmdLoader.ProductName))
                {
                    throw new Exception("Error: Can not set product context.");
                }
                this.pmCoordinator.StartUp();
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Unregisters the IReadSettings service and shuts the coordinator down. If either step
        /// throws, the flag stays false and the exception propagates, so a later call tries both
        /// steps again.
        /// </summary>
        private void Disconnect()
        {
            try
            {
                if (!this.disconnected)
                {
                    var serviceProvider = new ServiceProvider();
                    serviceProvider.UnregisterService(typeof(IReadSettings).GUID);
                    this.pmCoordinator.ShutDown();
                    this.disconnected = true;
                }
            }
            catch
            {
                throw;
            }
        }

        private string GetResolvedIpAddressForCommand(string ipAddressOrHostName)
        {
            IPAddress targetAddress = null;
            // True when the text parses as an IPv4 or IPv6 address; in that case no DNS query is
            // made.
            var isNotHostNameValidIpAddress = IPAddress.TryParse(ipAddressOrHostName, out targetAddress);
            if (isNotHostNameValidIpAddress)
            {
                return ipAddressOrHostName;
            }

            try
            {
                // Only the first address is kept, in whatever order the resolver returns them.
                targetAddress = Dns.GetHostAddresses(ipAddressOrHostName).FirstOrDefault();
                if (targetAddress != null)
                {
                    return targetAddress.ToString();
                }
            }
            catch (SocketException)
            {
            }

            return string.Empty;
        }

        /// <summary>
        /// This method search the registered platform objects for the ip address and checks the platform type.
        /// If found one, it will be returned. Otherwise if possible it returns a special net registered platform.
        /// </summary>
        /// <returns>Platform if found (maybe a special net registered). Otherwise null.</returns>
        private IRTApplicationSupportingPlatform GetRegisteredPlatform()
        {
            IRTApplicationSupportingPlatform platform = null;
            string resolvedCommandIP = string.Empty;
            // The int is -1 when the net client type is not one of the six mapped inputs. The net
            // fallback below then writes an error instead of registering.
            int platformTypeInt = GetPlatformTypeAsIntFromInputType(commandOptions.PlatformTypeOfNetClient);

            // The client is resolved to an IP only when no platform name is given. With a name
            // set, resolvedCommandIP stays empty for every IP comparison below.
            if (string.IsNullOrEmpty(commandOptions.PlatformName))
            {
                resolvedCommandIP = string.IsNullOrEmpty(commandOptions.ClientToRegister) ? string.Empty : GetResolvedIpAddressForCommand(commandOptions.ClientToRegister);
            }

            string commandClientName = string.Empty;
            IPlatformManagementAccess coordinatorAccess = this.pmCoordinator;
            // First choice is a platform already registered with the coordinator. It is matched by
            // IP and type when a client is given, or by name otherwise.
            platform = this.GetPlatformFromRegisteredCollection(resolvedCommandIP);

            if (platform == null)
            {
                // Second source: the recent-hardware register infos. The branch below searches
                // them by IP and type when a client is given, or by name when none is.
                IEnumerable<IPlatformRegisterInfo> infos = ((IPlatformObjectManager2)this.pmCoordinator.PlatformObjectManager).PlatformRegisterInfoServer.RecentHardware.GetItems(null);
                if (!string.IsNullOrEmpty(commandOptions.ClientToRegister))
                {
                    var smartComparer = new SmartRegisterInfoComparer();
                    IPlatformRegisterInfo memberPIRegInfo = null;

                    IPlatformRegisterInfo regInfo = infos.Where(x => string.Equals(x.IPAddress, resolvedCommandIP) &&
                        string.Compare(x.PlatformType, ((PlatformType)platformTypeInt).ToString(), true) == 0).FirstOrDefault();

                    // For the four board types handled here, the code looks for a cluster info
                    // whose children contain an entry equal to regInfo under
                    // SmartRegisterInfoComparer. If one is found, the board is registered through
                    // that cluster instead of on its own.
                    if (regInfo != null)
                    {
                        //try to find corresponding platform information in register info server - MP1 could have been set previously in Slot 2 and now it is in Slot1
                        // or one MP1 was removed and another MP1 added, so your MP1 must be taken from Slot1 - depends on Slot rules
                        if (regInfo.PlatformType == PlatformManagementPlatformTypes.SCALEXIO)
                        {
                            // if MP is in Slot 1 it has probably MP1 in PIU 2 too. So your SCALEXIO system is not changeable - depends on Slot rules
                            // try also to map MP1 from slot 1 to MP1 in PIU 2
                            memberPIRegInfo = infos.Where(delegate (IPlatformRegisterInfo x)
                            {
                                return (string.Equals(x.PlatformType, PlatformManagementPlatformTypes.SCALEXIOCLUSTER) &&
                                        x.Children.Any(delegate (IPlatformRegisterInfo child) { return smartComparer.Equals(regInfo, child); })
                                       );
                            }).FirstOrDefault();

                        }
                        else if (regInfo.PlatformType == PlatformManagementPlatformTypes.DS1007)
                        {
                            // if MP is in Slot 1 it has probably MP1 in PIU 2 too. So your SCALEXIO system is not changeable - depends on Slot rules
                            // try also to map MP1 from slot 1 to MP1 in PIU 2
                            memberPIRegInfo = infos.Where(delegate (IPlatformRegisterInfo x)
                            {
                                return (string.Equals(x.PlatformType, PlatformManagementPlatformTypes.DS1007CLUSTER) &&
                                        x.Children.Any(delegate (IPlatformRegisterInfo child) { return smartComparer.Equals(regInfo, child); })
                                       );
                            }).FirstOrDefault();

                        }
                        else if (regInfo.PlatformType == PlatformManagementPlatformTypes.DS1202)
                        {
                            // if MP is in Slot 1 it has probably MP1 in PIU 2 too. So your SCALEXIO system is not changeable - depends on Slot rules
                            // try also to map MP1 from slot 1 to MP1 in PIU 2
                            memberPIRegInfo = infos.Where(delegate (IPlatformRegisterInfo x)
                            {
                                return (string.Equals(x.PlatformType, PlatformManagementPlatformTypes.DS1202CLUSTER) &&
                                        x.Children.Any(delegate (IPlatformRegisterInfo child) { return smartComparer.Equals(regInfo, child); })
                                       );
                            }).FirstOrDefault();

                        }
                        else if (regInfo.PlatformType == PlatformManagementPlatformTypes.DS1403 || regInfo.PlatformType == PlatformType.DS1403.ToString())
                        {
                            // if MP is in Slot 1 it has probably MP1 in PIU 2 too. So your SCALEXIO system is not changeable - depends on Slot rules
                            // try also to map MP1 from slot 1 to MP1 in PIU 2
                            memberPIRegInfo = infos.Where(delegate (IPlatformRegisterInfo x)
                            {
                                return (string.Equals(x.PlatformType, PlatformManagementPlatformTypes.DS1403CLUSTER) &&
                                        x.Children.Any(delegate (IPlatformRegisterInfo child) { return smartComparer.Equals(regInfo, child); })
                                       );
                            }).FirstOrDefault();

                        }

                        // A cluster with more than one child means the board cannot be chosen by
                        // IP alone: an error is written and regInfo is cleared. With exactly one
                        // child, the cluster info replaces regInfo. Zero children cannot occur
                        // here, because the cluster was found through a matching child. Example: a
                        // cluster with children A and B gives the error, leaves platform null, and
                        // lets the net fallback below run.
                        if (memberPIRegInfo != null)
                        {
                            //If system has MP1 at PIU2 and PIU1 - only one of them shall be used
                            if (memberPIRegInfo.Children.Count() > 1)
                            {
                                if (memberPIRegInfo.PlatformType.Equals(PlatformManagementPlatformTypes.DS1007CLUSTER) ||
                                    memberPIRegInfo.PlatformType.Equals(PlatformManagementPlatformTypes.DS1202CLUSTER) ||
                                    memberPIRegInfo.PlatformType.Equals(PlatformManagementPlatformTypes.DS1403CLUSTER))
                                {
                                    this.messageHandlerAccessor.WriteToLogAndConsole(new Messages.ErrorNoAccessToMemberProcessorBoard(this.commandOptions.ClientToRegister, memberPIRegInfo.Name));
                                }
                                else if (memberPIRegInfo.PlatformType.Equals(PlatformManagementPlatformTypes.SCALEXIOCLUSTER))
                                {
                                    this.messageHandlerAccessor.WriteToLogAndConsole(new Messages.ErrorNoAccessToMemberProcessingUnit(this.commandOptions.ClientToRegister, memberPIRegInfo.Name));
                                }

                                //now do not return the register info corresponding to given IP because we do not want select this processor board by IP
                                regInfo = null;
                            }
                            else
                            {
                                //it is safe to take MP1 on PIU2 instead of PIU1
                                regInfo = memberPIRegInfo;
                            }
                        }

                        //if regInfo still exists
                        if (regInfo != null)
                        {

                            //So we return it
                            platform = coordinatorAccess.RegisterPlatform((IPlatformRegistrationInfo)regInfo) as IRTApplicationSupportingPlatform;
                        }
                    }
                }
                else
                {
                    // Without a client, infos are checked by name, ignoring case. The loop stops
                    // at the first name match that is handled.
                    foreach (IPlatformRegisterInfo regInfo in infos)
                    {
                        // A bus-connected MicroMicroNet entry is not registered from its info.
                        // Instead the coordinator's platform list is refreshed and the registered
                        // collection is searched again by name. Bus entries of other types fall
                        // through to the check below.
                        if ((commandOptions.PlatformName.Equals(regInfo.Name, StringComparison.InvariantCultureIgnoreCase)) &&
                            (regInfo.ConnectionType == InterfaceConnectionType.Bus))
                        {
                            if (regInfo.PlatformType == PlatformType.MicroMicroNet.ToString())
                            {
                                //bodge to avoid a #18635
                                ((IPlatformManagementAccess)this.pmCoordinator).RefreshPlatforms();

                                platform = this.GetPlatformFromRegisteredCollection(resolvedCommandIP);
                                break;
                            }
                        }

                        if (commandOptions.PlatformName.Equals(regInfo.Name, StringComparison.InvariantCultureIgnoreCase))
                        {
                            // Registration by name of a SCALEXIO entry is refused with an error,
                            // leaving platform null.
                            if (regInfo.PlatformType == PlatformManagementPlatformTypes.SCALEXIO)
                            {
                                //new PM does not allow registration by name of ScaleXIO MP, since one could have more than one MP. Only MP cluster name allowed.
                                this.messageHandlerAccessor.WriteToLogAndConsole(new Messages.ErrorRegisterInfoIncompatibleWithCurrentCmdLoaderVersion(this.commandOptions.PlatformName));
                                break;
                            }

                            // A null registration ends the search with platform null. A non-null
                            // result is kept only if it supports RT applications.
                            ICommonPlatform tempPlatform = coordinatorAccess.RegisterPlatform((IPlatformRegistrationInfo)regInfo);
                            if (tempPlatform == null)
                            {
                                break;
                            }

                            platform = tempPlatform as IRTApplicationSupportingPlatform;
                            break;
                        }
                    }
                }

                // Last resort when a client is given: build a net register info for the resolved
                // IP with port 0 and register it directly. This needs a mapped net client type;
                // otherwise an error is written and null is returned.
                if ((platform == null) && (!string.IsNullOrEmpty(commandOptions.ClientToRegister)))
                {
                    if (platformTypeInt != -1)
                    {
                        var regInfo = new PlatformRegisterInfo();
                        regInfo.PlatformType = ((PlatformType)platformTypeInt).ToString();
                        regInfo.IPAddress = resolvedCommandIP;
                        regInfo.ConnectionType = InterfaceConnectionType.Net;
                        regInfo.PortAddress = 0;

                        if (platformTypeInt == (int)PlatformType.SCALEXIO || platformTypeInt == (int)PlatformType.DS1007 || platformTypeInt == (int)PlatformType.DS1202 || platformTypeInt == (int)PlatformType.DS1403)
                        {
                            //Create a register info to search in accordance with cluster-Platform
                            var clusterRegInfo = new PlatformRegisterInfo();
                            clusterRegInfo.ConnectionType = InterfaceConnectionType.Net;
                            if (platformTypeInt == (int)PlatformType.DS1007)
                            {
                                clusterRegInfo.PlatformType = PlatformManagementPlatformTypes.DS1007CLUSTER;
                            }
                            else if (platformTypeInt == (int)PlatformType.SCALEXIO)
                            {
                                clusterRegInfo.PlatformType = PlatformManagementPlatformTypes.SCALEXIOCLUSTER;
                            }
                            else if (platformTypeInt == (int)PlatformType.DS1202)
                            {
                                clusterRegInfo.PlatformType = PlatformManagementPlatformTypes.DS1202CLUSTER;
                            }
                            else if (platformTypeInt == (int)PlatformType.DS1403)
                            {
                                clusterRegInfo.PlatformType = PlatformManagementPlatformTypes.DS1403CLUSTER;
                            }
                            clusterRegInfo.PortAddress = 0;
                            clusterRegInfo.AddChild(regInfo);
                            regInfo = clusterRegInfo;
                        }

                        platform = coordinatorAccess.RegisterPlatform((IPlatformRegistrationInfo)regInfo) as IRTApplicationSupportingPlatform;
                    }
                    else
                    {
                        this.messageHandlerAccessor.WriteToLogAndConsole(new Messages.ErrorNoPlatformTypeForNetClientToRegister());
                    }
                }
            }

            return platform;
        }

        /// <summary>
        /// Loads commandOptions.Application onto the platform, preferring the steered download, and
        /// returns true on success; a failed load writes an error and returns false. A platform
        /// that is not ISteeredDownloadSupportingPlatform raises InvalidCastException instead of
        /// returning false. Exceptions other than NotImplementedException from the steered load
        /// propagate to the caller.
        /// </summary>
        private bool LoadApplication(IRTApplicationSupportingPlatform appSuppPlatform, IDownloadSteerer downloadSteerer)
        {
            this.messageHandlerAccessor.WriteToLogAndConsole(new Messages.StartingToLoadInfo(this.commandOptions.Application, this.commandOptions.PlatformName));
            var steeredDownloadSuppPlatform = appSuppPlatform as ISteeredDownloadSupportingPlatform;
            var success = false;
            if (steeredDownloadSuppPlatform != null)
            {
                IRealTimeApplication rta = null;
                try
                {
                    //DownloadResult.Successful == 0
                    if (steeredDownloadSuppPlatform.LoadRealTimeApplication(commandOptions.Application, downloadSteerer, out rta) == 0)
                    {
                        success = true;
                    }
                    else
                    {
                        this.messageHandlerAccessor.WriteToLogAndConsole(new Messages.ErrorWhileLoadingApplication());
                    }
                }
                catch (NotImplementedException)
                {
                    /* platform does not support steered download. use simple load instead */
                    LoadOption loadOption = LoadOption.DownloadIfChanged;
                    // The plain-load options always include DownloadIfChanged. LoadToFlash is
                    // added when requested, and LoadAndStart unless start is suppressed. Example:
                    // LoadToFlash set and SuppressStart clear give DownloadIfChanged | LoadToFlash
                    // | LoadAndStart.
                    if (this.commandOptions.LoadToFlash)
                    {
                        loadOption |= LoadOption.LoadToFlash;
                    }

                    if (!this.commandOptions.SuppressStart)
                    {
                        loadOption |= LoadOption.LoadAndStart;
                    }

                    // The downloadSteerer plays no part on this path, and a null result counts as
                    // failure.
                    rta = appSuppPlatform.LoadRTApplication(commandOptions.Application, loadOption);
                    if (rta != null)
                    {
                        success = true;
                    }
                    else
                    {
                        this.messageHandlerAccessor.WriteToLogAndConsole(new Messages.ErrorWhileLoadingApplication());
                    }
                }
            }
            else
            {
                throw new InvalidCastException("Can not cast application object to ISteeredDownloadSupportingPlatform.");
            }

            return success;
        }

        /// <summary>
        /// Starts or stops the first application listed on the platform, depending on StartRTA, and
        /// returns the result of Start or Stop. Every other outcome writes a message and returns
        /// false. Checks run in this order: an application path ending in sdf, a non-controllable
        /// platform type, a null platform, no application, and an application that is not
        /// controllable.
        /// </summary>
        private bool ControlApplication(IRTApplicationSupportingPlatform rtaSupportingPlatform)
        {
            var success = false;

            // The extension is lower-cased first, so "X.SDF" gives ".sdf" and is rejected as well.
            var ext = Path.GetExtension(this.commandOptions.Application).ToLower();
            if (ext.EndsWith("sdf"))
            {
                this.messageHandlerAccessor.WriteToLogAndConsole(new Messages.ErrorCommandNotSupportedForSdf(this.commandOptions.Application, this.commandOptions.PlatformName));
            }
            else
            {
                // A null platform is not an INonControllableRTApplicationSupportingPlatform, so it
                // passes this test and is caught by the null check next.
                if (!(rtaSupportingPlatform is INonControllableRTApplicationSupportingPlatform))
                {
                    if (rtaSupportingPlatform != null)
                    {
                        IRealTimeApplication appObj = null;
                        // Only the first entry of RTApplications is used, without comparing it to
                        // the application path. An empty list leaves appObj null.
                        foreach (IRealTimeApplication innerApp in rtaSupportingPlatform.RTApplications)
                        {
                            appObj = innerApp;
                            break;
                        }

                        if (appObj != null)
                        {
                            var controllableApp = appObj as IControllableRealTimeApplication;
                            if (controllableApp != null)
                            {
                                if (commandOptions.StartRTA)
                                {
                                    this.messageHandlerAccessor.WriteToLogAndConsole(new Messages.InfoStartingRTA(controllableApp.FullPath, this.commandOptions.PlatformName));
                                    success = controllableApp.Start();
                                }
                                else
                                {
                                    this.messageHandlerAccessor.WriteToLogAndConsole(new Messages.InfoStoppingRTA(controllableApp.FullPath, this.commandOptions.PlatformName));
                                    success = controllableApp.Stop();
                                }
                            }
                            else
                            {
                                this.messageHandlerAccessor.WriteToLogAndConsole(new Messages.ErrorUnknownApplicationType(this.commandOptions.Application, this.commandOptions.PlatformName));
                            }
                        }
                        else
                        {
                            this.messageHandlerAccessor.WriteToLogAndConsole(new Messages.ErrorNoApplicationFound(this.commandOptions.Application, this.commandOptions.PlatformName));
                        }
                    }
                    else
                    {
                        this.messageHandlerAccessor.WriteToLogAndConsole(new Messages.ErrorUnexpectedPlatformType(this.commandOptions.Application, this.commandOptions.PlatformName));
                    }
                }
                else
                {
                    this.messageHandlerAccessor.WriteToLogAndConsole(new Messages.ErrorCommandNotSupportedForPlatformType(this.commandOptions.Application, this.commandOptions.PlatformName));
                }
            }

            return success;
        }

        /// <summary>
        /// Searches only platforms already registered with the coordinator. With a client given, it
        /// returns the first platform whose IPAddressOrHostname information equals
        /// commandClientName as an ordinal, case-sensitive string and whose provided type equals
        /// the mapped net client type. An unmapped type (-1) returns null without searching.
        /// Without a client, it returns the first platform whose PoName equals PlatformName,
        /// ignoring case. A match that does not support RT applications yields null.
        /// </summary>
        private IRTApplicationSupportingPlatform GetPlatformFromRegisteredCollection(string commandClientName)
        {
            IRTApplicationSupportingPlatform platform = null;
            var currentClientName = string.Empty;

            if (!string.IsNullOrEmpty(this.commandOptions.ClientToRegister))
            {
                int platformTypeAsInt = this.GetPlatformTypeAsIntFromInputType(this.commandOptions.PlatformTypeOfNetClient);
                if (platformTypeAsInt != -1)
                {
                    platform = ((IPlatformManagementAccess)this.pmCoordinator).RegisteredPlatforms.FindAll(registeredPlatform =>
                            {
                                var client = (registeredPlatform as IPlatformInformation)
                                                .GetPlatformInformation(torneTec.InterfaceDefinitions.PlatformManagement.PlatformInformation.IPAddressOrHostname);
                                currentClientName = client as string;
                                return currentClientName != null && currentClientName.Equals(commandClientName) && (registeredPlatform.ProvidedPlatformType).Equals((PlatformType)platformTypeAsInt);
                            }).FirstOrDefault() as IRTApplicationSupportingPlatform;
                }
            }
            else
            {
                foreach (IPlatformObject rootPlatform in ((IPlatformManagementAccess)this.pmCoordinator).RegisteredPlatforms)
                {
                   if (rootPlatform.PoName.Equals(this.commandOptions.PlatformName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        platform = rootPlatform as IRTApplicationSupportingPlatform;
                        break;
                    }
                }
            }

            return platform;
        }

        /// <summary>
        /// Refreshes the coordinator's platforms, then lists every registered platform that exposes
        /// IPlatformInformation. The entries are grouped into a bus section and a net section and
        /// written as one message. Nothing is written when both sections stay empty.
        /// </summary>
        private void RegisterAllRecentHardwarePlatforms()
        {
            ((IPlatformManagementAccess)this.pmCoordinator).RefreshPlatforms();

            string platformInfoBus = string.Empty;
            string platformInfoNet = string.Empty;
            string resultPlatformInfo = string.Empty;
            // Only trailing newlines and spaces are trimmed. This removes the "\n  " that every
            // entry leaves at its end.
            char[] trimSymbols = { '\n', ' ' };
            var oneStep = " ";
            var twoSteps = oneStep + oneStep;

            foreach (IPlatformObject iterator in ((IPlatformManagementAccess)this.pmCoordinator).RegisteredPlatforms)
            {
                var platform = iterator as IPlatformInformation;
                if (platform != null)
                {
                    // Net entries show the name, then one indented line per child or processing
                    // unit with its IP for the multi-board types. Other net platforms show their
                    // own IP on the same line as the name.
                    if ((InterfaceConnectionType)platform.GetPlatformInformation(torneTec.InterfaceDefinitions.PlatformManagement.PlatformInformation.InterfaceConnectionType) == InterfaceConnectionType.Net)
                    {
                        platformInfoNet += iterator.PoName;
                        var interfaceAddress = platform.GetPlatformInformation(torneTec.InterfaceDefinitions.PlatformManagement.PlatformInformation.IPAddressOrHostname);

                        if (iterator.ProvidedPlatformType == PlatformType.MicroLabBoxNet)
                        {
                            var tempPlatform = iterator as IPlatformRegister;
                            if (tempPlatform != null)
                            {
                                platformInfoNet += "\n" + twoSteps;
                                foreach (var hardware in tempPlatform.RegisterInfo.Children)
                                {
                                    string ipAddress = string.Empty;
                                    if (hardware != null)
                                    {
                                        if (!string.IsNullOrEmpty(hardware.IPAddress))
                                        {
                                            ipAddress = twoSteps + "IP:" + oneStep + hardware.IPAddress;
                                        }
                                    }
                                    platformInfoNet += twoSteps + hardware.Name + ipAddress + "\n" + twoSteps;
                                }
                            }
                        }
                        else if (iterator.ProvidedPlatformType == PlatformType.SCALEXIO || iterator.ProvidedPlatformType == PlatformType.DS1007 || iterator.ProvidedPlatformType == PlatformType.DS1202 || iterator.ProvidedPlatformType == PlatformType.DS1403)
                        {
                            platformInfoNet += "\n" + twoSteps;

                            var tempPlatform = iterator as IProcessingUnitOwningPlatform;
                            if (tempPlatform != null)
                            {
                                foreach (var pu in tempPlatform.ProcessingUnits)
                                {
                                    platformInfoNet += twoSteps + pu.RegisterInfo.Name + twoSteps +"IP:" + oneStep + pu.IPAddress + "\n" + twoSteps;
                                }
                            }
                        }
                        else if (interfaceAddress != null)
                        {
                            platformInfoNet += twoSteps + "IP:" + oneStep + interfaceAddress.ToString() + "\n" + twoSteps;
                        }
                    }
                    else
                    {
                        // Bus entries carry no IP. A MicroLabBoxNet that is an IPlatformRegister
                        // lists its children indented under its name; one that is not adds
                        // nothing.
                        if (iterator.ProvidedPlatformType == PlatformType.MicroLabBoxNet)
                        {
                            var tempPlatform = iterator as IPlatformRegister;
                            if (tempPlatform != null)
                            {
                                platformInfoBus += iterator.PoName + "\n" + twoSteps;
                                foreach (var hardware in tempPlatform.RegisterInfo.Children)
                                {
                                    platformInfoBus += twoSteps + hardware.Name + "\n" + twoSteps;
                                }
                            }
                        }
                        else
                        {
                            platformInfoBus += iterator.PoName + "\n" + twoSteps;
                        }
                    }
                }
            }

            // Write only message if net platform or bus plateform has been found --> otherwise empty message.
            if (!string.IsNullOrEmpty(platformInfoBus) || !string.IsNullOrEmpty(platformInfoNet))
            {
                resultPlatformInfo = Properties.Resources.RegisteredPlatformsMsg;

                // Search for bus platforms
                if (!string.IsNullOrEmpty(platformInfoBus))
                {
                    // Example: bus platforms A and B build "A\n  B\n  ", which trims to "A\n  B".
                    // The leading two spaces added next indent A to match B.
                    platformInfoBus = platformInfoBus.TrimEnd(trimSymbols);
                    resultPlatformInfo += "\nBus platforms:\n" + twoSteps + platformInfoBus;
                }

                // Search for net platforms
                if (!string.IsNullOrEmpty(platformInfoNet))
                {
                    platformInfoNet = platformInfoNet.TrimEnd(trimSymbols);
                    resultPlatformInfo += "\nNet platforms:\n" + twoSteps + platformInfoNet;
                }

                this.messageHandlerAccessor.WriteToLogAndConsole(new Messages.OnlyParameterMessageInfo(resultPlatformInfo));
            }
        }

        /// <summary>
        /// Collects the module names used to filter platform messages. For each recent-hardware
        /// info whose name equals PlatformName (ignoring case), it adds PlatformName and then each
        /// child's name. It returns null rather than an empty array when nothing matched, and two
        /// matching infos would add PlatformName twice.
        /// </summary>
        private string[] GetMessageModuleNames()
        {
            List<string> names = new List<string>();
            foreach (var platform in ((IPlatformObjectManager2)this.pmCoordinator.PlatformObjectManager).PlatformRegisterInfoServer.RecentHardware.GetItems(null).Where(x => this.commandOptions.PlatformName.Equals(x.Name, StringComparison.InvariantCultureIgnoreCase)))
            {
                names.Add(this.commandOptions.PlatformName);
                foreach (var regInfo in platform.Children)
                {
                    names.Add(regInfo.Name);
                }
            }

            if (names.Count > 0)
            {
                return names.ToArray();
            }

            return null;
        }

        /// <summary>
        /// Collects pending platform messages through MessageDispatcher. Execute calls it directly
        /// between its waits and also hands it to CheckErrorTimer as the callback.
        /// </summary>
        private void CheckError()
        {
            MessageDispatcher.CollectPlatformMessages();
        }

        #endregion

        /// <summary>
        /// Returns 1 when no platform is found or HandleApplication fails. After a successful run
        /// it returns the ErrorResult of the message sink, and 0 in all other cases. When
        /// ActionAndTargetAreUnique is false, only the optional platform listing runs and 0 is
        /// returned.
        /// </summary>
        internal int Execute()
        {
            int result = 0;
            if (commandOptions.RegisterAllPlatforms)
            {
                this.messageHandlerAccessor.WriteToLogAndConsole(new Messages.RegisteringAllPlatformsInfo());
                RegisterAllRecentHardwarePlatforms();
            }

            if (commandOptions.ActionAndTargetAreUnique)
            {
                IRTApplicationSupportingPlatform platform = null;

                platform = GetRegisteredPlatform();
                if (platform != null)
                {
                    //Enable Diag Message Reception for Proxy
                    this.messageHandlerAccessor.MessageReceivingEnabled = true;

                    if (!string.IsNullOrEmpty(commandOptions.ClientToRegister))
                    {
                        this.messageHandlerAccessor.WriteToLogAndConsole(new Messages.InfoPlatformRegisteredWithEnteredClientName((platform as IPlatformObject).PoName, commandOptions.ClientToRegister));
                    }

                    // PlatformName is overwritten before the module names are read. This way
                    // GetMessageModuleNames and later messages use the registered name, even when
                    // the target was given as a client address.
                    commandOptions.PlatformName = (platform as IPlatformObject).PoName;

                    string[] platformMessageModuleNames = null;
                    // The same list, possibly null, filters the console output and configures the
                    // real-time sink.
                    platformMessageModuleNames = GetMessageModuleNames();
                    this.messageHandlerAccessor.SetModuleNameFilter(platformMessageModuleNames);
                    RealTimeMessageProcessing realTimeMessageProcessing = new RealTimeMessageProcessing(platformMessageModuleNames);
                    realTimeMessageProcessing.OutputFunctor = this.messageHandlerAccessor.WriteToLogAndConsole;
                    MessageDispatcher.CollectPlatformMessages();
                    // The sink is attached before the application is handled. On success it stays
                    // attached through every wait and is removed just before its ErrorResult is
                    // read.
                    MessageDispatcher.AddMessageSink(realTimeMessageProcessing);           
                    var successfull = HandleApplication(platform);                 

                    if (successfull)
                    {
                        this.messageHandlerAccessor.WriteToLogAndConsole(new Messages.CompletedInfo());
                        Console.Write("\n");

                        //Check Errors without showing output
                        CheckError();

                        //Wait ~1500 Msec and check again
                        var waitStopWatch = new Stopwatch();
                        // Each of the two fixed 1500 ms waits follows a message collection. The
                        // loops spin on the stopwatch and call Application.DoEvents to process
                        // pending Windows messages instead of blocking the thread.
                        waitStopWatch.Start();
                        while (waitStopWatch.ElapsedMilliseconds < 1500)
                        {
                            Application.DoEvents();
                        }
                        waitStopWatch.Stop();

                        //Check Errors again without showing output
                        CheckError();

                        waitStopWatch.Restart();
                        while (waitStopWatch.ElapsedMilliseconds < 1500)
                        {
                            Application.DoEvents();
                        }
                        waitStopWatch.Stop();

                        //Wait remaining CheckErrorTime or at least 0 msec
                        if (commandOptions.CheckErrorTime > 0)
                        {
                            // CheckErrorTime is in seconds. For example, 5 adds 5000 ms after the
                            // 3000 ms of fixed waits, about 8 s in all; zero or a negative value
                            // skips this wait. The timer gets CheckError as its callback and is
                            // disposed when the wait ends.
                            using (CheckErrorTimer checkErrorTimer = new CheckErrorTimer(commandOptions.CheckErrorTime, CheckError))
                            {
                                this.messageHandlerAccessor.WriteToLogAndConsole(new Messages.WaitingForCheckErrorMechanismInfo(commandOptions.CheckErrorTime));

                                // The blank line is printed only at DetailedOutput level or above.
                                if ((int)commandOptions.OutputLevel >= (int)OutputType.DetailedOutput)
                                {
                                    Console.WriteLine("");
                                }

                                //CheckErrorTime is in sec
                                long msToWait = commandOptions.CheckErrorTime * 1000;

                                waitStopWatch.Restart();
                                while (waitStopWatch.ElapsedMilliseconds < msToWait)
                                {
                                    Application.DoEvents();
                                }
                                waitStopWatch.Stop();
                            }
                        }
                        MessageDispatcher.RemoveMessageSink(realTimeMessageProcessing);
                        // The exit value is the error result recorded by the sink, not a fixed 0.
                        result = realTimeMessageProcessing.ErrorResult;
                    }
                    else
                    {
                        result = 1;
                    }
                }
                else
                {
                    // The message names the platform, or the client entry when no platform name
                    // was given.
                    this.messageHandlerAccessor.WriteToLogAndConsole(new Messages.PlatformIsNotRegisteredError(string.IsNullOrEmpty(commandOptions.PlatformName) ? commandOptions.ClientToRegister : commandOptions.PlatformName));
                    result = 1;
                }
            }
            return result;
        }

        /// <summary>
        /// Maps the six supported input types to their PlatformType values as int. Any other input
        /// gives -1, which the callers above treat as no usable type.
        /// </summary>
        private int GetPlatformTypeAsIntFromInputType(PlatformTypeInput platformTypeInput)
        {
            switch (platformTypeInput)
            {
                case PlatformTypeInput.DS1401: return (int)PlatformType.DS1401;
                case PlatformTypeInput.SCALEXIO: return (int)PlatformType.SCALEXIO;
                case PlatformTypeInput.DS1007: return (int)PlatformType.DS1007;
                case PlatformTypeInput.VEOS: return (int)PlatformType.VEOS;
                case PlatformTypeInput.DS1202: return (int)PlatformType.DS1202;
                case PlatformTypeInput.DS1403: return (int)PlatformType.DS1403;
                default: return -1;
            }
        }

        #region dispose
        /// <summary>
        /// Cleanup runs once: the disposed flag turns repeated calls into no-ops, and
        /// SuppressFinalize keeps the finalizer from running afterward.
        /// </summary>
        public void Dispose()
        {
            if (!this.disposed)
            {
                Dispose(true);
                GC.SuppressFinalize(this);
                this.disposed = true;
            }
        }

        /// <summary>
        /// Works only when disposing is true. It disconnects first, while the coordinator still
        /// exists, then disposes and drops the coordinator, then the settings.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.Disconnect();
                var disposable = this.pmCoordinator as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
                this.pmCoordinator = null;

                disposable = this.settings as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
                this.settings = null;
            }
        }

        /// <summary>
        /// The finalizer passes false, for which Dispose(bool) does nothing. Managed objects are
        /// therefore not touched from the finalizer thread.
        /// </summary>
        ~PlatformManagementAccessor()
        {
            this.Dispose(false);
        }
        #endregion
    }
}
