// An example automation client: it does a client's part through 042's IPmPlatformManagement on
// the automation root (PlatformManagementRoot) and runs its verbs in order, e.g.
//   PmAutomationClient register VEOS 127.0.0.1 list load VEOS app.osa start state stop unload
// (tree and menu <command> [<node>] show the selected platform's tree and click a command of a node's menu, the root's by default)
// (refresh registers the platforms of the recent hardware that an earlier start registered).
// Each platform family adds its verbs to the table; the PHS boards:
//   PmAutomationClient register DS1401 10.0.0.5 phs-load MicroAutoBox app.ppc phs-app phs-stop phs-clear-flash
// (refresh also registers the bus boards that a Clib scan finds); a multiprocessor system (its
// members and processor names; phs-load, phs-stop and phs-app load, stop and show its .sdf):
//   PmAutomationClient refresh select MultiProcessor mp-members mp-set-processor-name 1 CPU_B mp-topology
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using torneTec.Common.Configuration;
using torneTec.Common.MessageHandler;
using torneTec.Common.ServiceProvider;
using torneTec.PlatformManagement.Automation;

namespace torneTec.PlatformManagement.PmAutomationClient
{
    public static class PmAutomationClient
    {
        private static IPmPlatformManagement root;
        private static IMessageHandlerAdvanced messageHandler;
        private static object platform;

        /// <summary>The verbs: how many arguments each takes and what it does with them.</summary>
        private static readonly Dictionary<string, Tuple<int, Action<string[]>>> Verbs = new Dictionary<string, Tuple<int, Action<string[]>>>(StringComparer.OrdinalIgnoreCase)
        {
            ["register"] = Verb(2, a => Register(a[0], a[1])),
            ["refresh"] = Verb(0, a => root.RefreshPlatformConfiguration()),
            ["list"] = Verb(0, a => List()),
            ["select"] = Verb(1, a => platform = root.Platforms.Item(a[0])),
            ["tree"] = Verb(0, a => PrintTree(Platform.Root, string.Empty)),
            ["menu"] = Verb(1, a => Menu((PlatformObjects.MenuCommands)Enum.Parse(typeof(PlatformObjects.MenuCommands), a[0], true), a.Length > 1 ? a[1] : null)),
            ["wait"] = Verb(1, a => System.Threading.Thread.Sleep((int)(double.Parse(a[0], System.Globalization.CultureInfo.InvariantCulture) * 1000))),
            // VEOS
            ["load"] = Verb(2, a => { platform = root.Platforms.Item(a[0]); Veos.LoadRealtimeApplication(Path.GetFullPath(a[1])); }),
            ["start"] = Verb(0, a => VeosApplication.Start()),
            ["stop"] = Verb(0, a => VeosApplication.Stop()),
            ["pause"] = Verb(0, a => VeosApplication.Pause()),
            ["step"] = Verb(0, a => VeosApplication.SingleStep()),
            ["unload"] = Verb(0, a => VeosApplication.Unload()),
            ["state"] = Verb(0, a => Console.WriteLine(Veos.RealTimeApplications.Count == 0 ? "Unloaded" : VeosApplication.State.ToString())),
            ["options"] = Verb(0, a => PrintOptions(Veos.SimulationTimeOptions)),
            ["set"] = Verb(2, a => (typeof(IPmVEOSSimulationTimeOptions).GetProperty(a[0]) ?? throw new ArgumentException("Unknown option " + a[0] + ". Options: " + string.Join(", ", typeof(IPmVEOSSimulationTimeOptions).GetProperties().Select(p => p.Name)))).SetValue(Veos.SimulationTimeOptions, a[1])),
            // XIL MA-Port
            ["xil-implementations"] = Verb(1, a => { foreach (var i in XilImplementations(XilRegisterInfo(a[0]))) Console.WriteLine(i.VendorName + "\t" + i.ProductName + "\t" + i.ProductVersion + "\t" + i.Version); }),
            ["xil-register"] = Verb(2, a => XilRegister(a[0], a[1])),
            ["xil-configure"] = Verb(2, a => { platform = root.Platforms.Item(a[0]); MAPort.LoadAndConfigure(Path.GetFullPath(a[1]), false); }),
            ["xil-start"] = Verb(0, a => MAPort.StartSimulation()),
            ["xil-stop"] = Verb(0, a => MAPort.StopSimulation()),
            ["xil-state"] = Verb(0, a => Console.WriteLine(MAPort.State)),
            ["xil-disconnect"] = Verb(1, a => { platform = root.Platforms.Item(a[0]); MAPort.Disconnect(); }),
            // PHS boards (051): DS1005, DS1006, DS1104, DS1401 (MicroAutoBox)
            ["phs-load"] = Verb(2, a => { platform = root.Platforms.Item(a[0]); Phs.LoadRealtimeApplication(Path.GetFullPath(a[1])); }),
            ["phs-flash"] = Verb(2, a => { platform = root.Platforms.Item(a[0]); Phs.LoadRealTimeApplicationToFlash(Path.GetFullPath(a[1])); }),
            ["phs-stop"] = Verb(0, a => Phs.StopRTP()),
            ["phs-app"] = Verb(0, a => Console.WriteLine(Phs.RealTimeApplication == null ? "No application" : Phs.RealTimeApplication.Name + "\t" + Phs.RealTimeApplication.FullPath)),
            ["phs-clear-flash"] = Verb(0, a => Phs.ClearCompleteFlash()),
            ["phs-clear-flash-app"] = Verb(0, a => Phs.ClearFlashApplicationMemory()),
            ["phs-clear-flight-recorder"] = Verb(0, a => Phs.ClearFlightRecorderMemory()),
            ["phs-clear-nonvolatile"] = Verb(0, a => Phs.ClearNonvolatileData()),
            ["phs-details"] = Verb(0, a => PrintProperties(platform.GetType().GetProperty("BoardDetails").GetValue(platform))),
            ["phs-memory"] = Verb(0, a => PrintProperties(platform.GetType().GetProperty("MemoryInfo").GetValue(platform))),
            ["phs-info"] = Verb(1, a => Console.WriteLine(Platform.GetPlatformInformation((InterfaceDefinitions.PlatformManagement.PlatformInformation)Enum.Parse(typeof(InterfaceDefinitions.PlatformManagement.PlatformInformation), a[0], true)))),
            // multiprocessor systems (051): the members (name and processor name), their processor names, the topology check
            ["mp-members"] = Verb(0, a => { foreach (var member in Members) Console.WriteLine(Name(member) + "\t" + Multiprocessor.GetProcessorName(Name(member))); }),
            ["mp-processor-name"] = Verb(1, a => Console.WriteLine(Multiprocessor.GetProcessorName(MemberIndex(a[0])))),
            ["mp-set-processor-name"] = Verb(2, a => Multiprocessor.SetProcessorName(MemberIndex(a[0]), a[1])),
            ["mp-topology"] = Verb(0, a => Console.WriteLine(Multiprocessor.IsTopologyValid() ? "Topology valid" : "Topology invalid")),
            ["phs-ioboards"] = Verb(0, a => { foreach (IPmIOPlatform io in Phs.IOPlatforms) Console.WriteLine(io.Name + "\t" + io.Type + "\t" + io.SerialNumber); }),
            // smart platforms (SCALEXIO, DS1007, DS1202, DS1403): register by a unit's IP address with "register"
            ["units"] = Verb(0, a => PrintUnits()),
            ["smart-load"] = Verb(2, a => { platform = root.Platforms.Item(a[0]); Call(platform, "LoadRealtimeApplication", Path.GetFullPath(a[1])); }),
            ["smart-flash"] = Verb(2, a => { platform = root.Platforms.Item(a[0]); Call(platform, "LoadRealTimeApplicationToFlash", Path.GetFullPath(a[1])); }),
            ["smart-start"] = Verb(0, a => SmartApplication.Start()),
            ["smart-stop"] = Verb(0, a => SmartApplication.Stop()),
            ["smart-unload"] = Verb(0, a => SmartApplication.Unload()),
            ["smart-state"] = Verb(0, a => Console.WriteLine(((IPmRealTimeApplications)Get(platform, "RealTimeApplications")).Count == 0 ? "Unloaded" : SmartApplication.Name + " " + SmartApplication.State)),
            ["htfx"] = Verb(1, a => ((IPmRegisteredSCALEXIOPlatform)platform).InitializeHardwareConfiguration(Path.GetFullPath(a[0]))),
            ["processor-names"] = Verb(0, a => PrintProcessorNames()),
            ["processor-name"] = Verb(3, a => (processorNames ?? (processorNames = ((IPmRegisteredDS1007Platform)platform).GetProcessorNames())).Item(a[0]).Item(a[1]).Name = a[2]),
            ["apply-processor-names"] = Verb(0, a => Console.WriteLine("Applied: " + ((IPmRegisteredDS1007Platform)platform).ApplyProcessorNames(processorNames))),
            ["further-processing"] = Verb(1, a => Console.WriteLine(a[0] + ": " + ((InterfaceDefinitions.PlatformManagement.IPlatformFurtherProcessing)Platform).PlatformFurtherProcessing((InterfaceDefinitions.PlatformManagement.SubsequentWorkId)Enum.Parse(typeof(InterfaceDefinitions.PlatformManagement.SubsequentWorkId), a[0])))),
            // Firmware (019 through the coordinator's feature UpdateFirmwareProvider2)
            ["firmware-update"] = Verb(1, a => FirmwareUpdate(a[0])),
        };

        private static IPmPlatformProcessorNames processorNames;

        private static IPmControllableRealTimeApplication SmartApplication => ((IPmRealTimeApplications)Get(platform, "RealTimeApplications")).Item(0);

        /// <summary>A property of an automation object, read through the IPm interface that declares it.</summary>
        private static object Get(object facade, string property) =>
            facade.GetType().GetInterfaces().Select(i => i.GetProperty(property)).FirstOrDefault(p => p != null)?.GetValue(facade) ?? throw new MissingMemberException(facade.GetType().Name, property);

        /// <summary>A method of an automation object, called through the IPm interface that declares it.</summary>
        private static void Call(object facade, string method, params object[] arguments)
        {
            var member = facade.GetType().GetInterfaces().Select(i => i.GetMethod(method)).FirstOrDefault(m => m != null) ?? throw new MissingMethodException(facade.GetType().Name, method);
            try
            {
                member.Invoke(facade, arguments);
            }
            catch (System.Reflection.TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
        }

        /// <summary>The selected platform's processing units: name, IP address, MAC address and the I/O units below each.</summary>
        private static void PrintUnits()
        {
            for (var units = ((IPmPlatformsCollection)Get(platform, "ProcessingUnits")).GetEnumerator(); units.MoveNext();)
            {
                var unit = units.Current;
                var identification = Get(unit, "Identification");
                Console.WriteLine(Get(unit, "UniqueName") + "\t" + Get(identification, "IPAddress") + "\t" + Get(identification, "MACAddress"));
                if (unit.GetType().GetInterfaces().Any(i => i.GetProperty("IOPlatforms") != null))
                    foreach (IPmIOPlatform ioUnit in (IPmIOPlatforms)Get(unit, "IOPlatforms"))
                        Console.WriteLine("  " + ioUnit.Name);
            }
        }

        /// <summary>The DS1007's processor names: unit, identifier and name of each processor.</summary>
        private static void PrintProcessorNames()
        {
            processorNames = ((IPmRegisteredDS1007Platform)platform).GetProcessorNames();
            for (var units = processorNames.GetEnumerator(); units.MoveNext();)
                for (var names = ((IPmProcessorNames)units.Current).GetEnumerator(); names.MoveNext();)
                    Console.WriteLine(((PlatformObjects.Automation.PlatformProcessorNamesCollection.UnitProcessorNames)units.Current).Unit + "\t" + ((PlatformObjects.Automation.PlatformProcessorNamesCollection.ProcessorName)names.Current).Identifier + "\t" + ((IPmProcessorName)names.Current).Name);
        }

        private static IPmRegisteredVEOSPlatform Veos => (IPmRegisteredVEOSPlatform)platform;

        private static IPmVEOSApplication VeosApplication => Veos.RealTimeApplications.Item(0);

        /// <summary>Updates the selected platform's firmware from the archive, printing the update's start, progress and end.</summary>
        private static void FirmwareUpdate(string archive)
        {
            var owner = (PlatformObjects.BasePlatform)((PlatformObjects.Automation.BasePlatformNGAutomation)platform).OwnerPlatform;
            var provider = (InterfaceDefinitions.PlatformManagement.Internal.IUpdateFirmwareProvider3)owner.FeatureManager.GetFeature(InterfaceDefinitions.PlatformManagement.PlatformManagementConstants.UpdateFirmwareProvider2);
            provider.SetCurrentArchive(Path.GetFullPath(archive));
            provider.FirmwareOperationStarted += (s, e) => Console.WriteLine("Firmware update started");
            provider.FirmwareOperationProgressed += (s, e) => { if (e.SubProgress == 100) Console.WriteLine(e.Description + " 100%"); };
            provider.FirmwareOperationFinished += (s, e) => Console.WriteLine("Firmware update finished");
            provider.UpdateFirmware(owner);
        }

        /// <summary>The selected platform behind its automation facade (its tree and node menus).</summary>
        private static PlatformObjects.BasePlatformNG Platform => (PlatformObjects.BasePlatformNG)((InterfaceDefinitions.PlatformManagement.IPlatformFacadeBase)platform).OwnerPlatform;

        private static IPmRegisteredMultiProcessorPlatform Multiprocessor => (IPmRegisteredMultiProcessorPlatform)platform;

        private static IEnumerable<object> Members
        {
            get
            {
                for (var members = Multiprocessor.Platforms.GetEnumerator(); members.MoveNext();)
                    yield return members.Current;
            }
        }

        /// <summary>A member by its position (a number) or its name.</summary>
        private static object MemberIndex(string index) => int.TryParse(index, out int position) ? (object)position : index;

        private static PlatformObjects.Automation.BasePlatformNGAutomation Phs => (PlatformObjects.Automation.BasePlatformNGAutomation)platform;

        private static IPmXILAPIMAPort MAPort => ((IPmRegisteredXILAPIMAPortPlatform)platform).MAPort;

        private static Tuple<int, Action<string[]>> Verb(int argumentCount, Action<string[]> action) => Tuple.Create(argumentCount, action);

        [STAThread]
        public static int Main(string[] args)
        {
            new ServiceProvider().RegisterService(new ReadSettings(), typeof(IReadSettings).GUID);
            messageHandler = new MessageHandlerAdvancedFactory().CreateMessageHandlerAdvanced(0, 0, "PmAutomationClient");
            using (var managementRoot = new PlatformManagementRoot())
            {
                root = managementRoot;
                for (int i = 0; i < args.Length;)
                {
                    Tuple<int, Action<string[]>> verb;
                    if (!Verbs.TryGetValue(args[i], out verb) || i + 1 + verb.Item1 > args.Length)
                    {
                        Console.Error.WriteLine("Unknown verb or missing arguments: " + args[i] + ". Verbs: " + string.Join(", ", Verbs.Keys));
                        return 1;
                    }
                    // menu's node, where one follows its command
                    int count = verb.Item1 + (string.Equals(args[i], "menu", StringComparison.OrdinalIgnoreCase) && i + 2 < args.Length && !Verbs.ContainsKey(args[i + 2]) ? 1 : 0);
                    try
                    {
                        verb.Item2(args.Skip(i + 1).Take(count).ToArray());
                    }
                    catch (Exception ex)
                    {
                        Console.Error.WriteLine(args[i] + " failed: " + (ex.InnerException ?? ex).Message);
                        return 1;
                    }
                    i += count + 1;
                }
            }
            return 0;
        }

        private static void Register(string type, string netClient)
        {
            var info = root.CreatePlatformRegistrationInfo((PlatformType)Enum.Parse(typeof(PlatformType), type, true));
            info.GetType().GetProperty("NetClient")?.SetValue(info, netClient);
            platform = root.RegisterPlatform(info);
            Console.WriteLine("Registered: " + Name(platform));
        }

        /// <summary>A register info of the root, the manifest folder added to the search directories first.</summary>
        private static IPmXILAPIMAPortRegisterInfo XilRegisterInfo(string manifestFolder)
        {
            torneTec.Common.XILAPIAccess.Access.XILAPIInfoProvider.GetInstance().TestbenchSearchDirectories.Add(Path.GetFullPath(manifestFolder));
            return (IPmXILAPIMAPortRegisterInfo)root.CreatePlatformRegistrationInfo(PlatformType.XILAPIMAPort);
        }

        private static IEnumerable<IPmXILAPIMAPortImplementation> XilImplementations(IPmXILAPIMAPortRegisterInfo info)
        {
            var implementations = info.AvailableMAPortImplementations;
            return Enumerable.Range(0, implementations.Count).Select(implementations.Item);
        }

        private static void XilRegister(string manifestFolder, string productVersion)
        {
            var info = XilRegisterInfo(manifestFolder);
            info.MAPortImplementation = XilImplementations(info).First(i => i.ProductVersion == productVersion);
            platform = root.RegisterPlatform(info);
            Console.WriteLine("Registered: " + Name(platform));
        }

        private static void PrintTree(InterfaceDefinitions.PlatformManagement.PlatformInterfaces.IHardwareNode node, string indent)
        {
            Console.WriteLine(indent + node.HardwareType + " " + node.Name);
            foreach (var child in node.Children)
                PrintTree(child, indent + "  ");
        }

        /// <summary>
        /// A command of the menu of the platform's node of the name (the root where none is given),
        /// as a user clicks it: only where it is enabled, and the user confirms what the command asks.
        /// </summary>
        private static void Menu(PlatformObjects.MenuCommands command, string nodeName)
        {
            var node = nodeName == null ? Platform.Root : Node(Platform.Root, nodeName) ?? throw new ArgumentException("The tree has no node " + nodeName + ".");
            if (!Platform.GetMenuItemEnabled(node, (int)command))
                throw new InvalidOperationException("The menu command " + command + " is disabled.");
            messageHandler.SetDisplayService(new ConfirmingUser());
            try
            {
                Platform.InvokeMenuCommand(node, (int)command);
            }
            finally
            {
                messageHandler.SetDisplayService(null);
            }
        }

        /// <summary>The highest node of the name below the root (a child shares the root's name), else the root of that name.</summary>
        private static InterfaceDefinitions.PlatformManagement.PlatformInterfaces.IHardwareNode Node(InterfaceDefinitions.PlatformManagement.PlatformInterfaces.IHardwareNode root, string name)
        {
            for (var level = root.Children.ToList(); level.Count > 0; level = level.SelectMany(node => node.Children).ToList())
                foreach (var node in level.Where(node => string.Equals(node.Name, name, StringComparison.OrdinalIgnoreCase)))
                    return node;
            return string.Equals(root.Name, name, StringComparison.OrdinalIgnoreCase) ? root : null;
        }

        /// <summary>The user who clicked a menu command: answers a message it is shown with Yes where it asks so, else OK.</summary>
        private sealed class ConfirmingUser : torneTec.Common.MessageHandler.Extensions.IMessageDisplayService
        {
            public DialogResultCode DisplayMessages(IntPtr ownerWindowHandle, IMessage mainMessage, IEnumerable<IMessage> detailsMessages, string caption) =>
                mainMessage.DialogInfo == DialogFormat.YesNo || mainMessage.DialogInfo == DialogFormat.YesNoCancel ? DialogResultCode.Yes : DialogResultCode.OK;

            public void DisplayMessageBrowserDialog(IntPtr ownerWindowHandle, IEnumerable<IMessage> messages, string caption)
            {
            }
        }

        private static void List()
        {
            for (var items = root.Platforms.GetEnumerator(); items.MoveNext();)
            {
                var item = items.Current;
                Console.WriteLine(Name(item) + "\t" + item.GetType().GetProperty("Type")?.GetValue(item));
            }
        }

        private static string Name(object platformFacade) => platformFacade.GetType().GetProperty("UniqueName")?.GetValue(platformFacade) as string;

        /// <summary>The public properties of an automation object, one "Name=value" a line (those it can't give are left out).</summary>
        private static void PrintProperties(object automationObject)
        {
            foreach (var property in automationObject.GetType().GetProperties().Where(p => p.GetIndexParameters().Length == 0).OrderBy(p => p.Name))
            {
                try
                {
                    Console.WriteLine(property.Name + "=" + property.GetValue(automationObject));
                }
                catch (System.Reflection.TargetInvocationException)
                {
                }
            }
        }

        private static void PrintOptions(IPmVEOSSimulationTimeOptions options)
        {
            Console.WriteLine("AccelerationFactor=" + options.AccelerationFactor + " BreakAtTime=" + options.BreakAtTime + " SingleStepTime=" + options.SingleStepTime + " StopTime=" + options.StopTime);
        }
    }
}
