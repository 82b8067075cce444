/*
 * Gives each test a temporary bench folder holding an implementation manifest, a model, vendor
 * MAPort settings and a port configuration. It registers itself as the environment accessor, so
 * the product resolves the work and settings paths from it. Messages from every handler it creates
 * go into one static Sink, and each bench remembers where its own messages start. Dispose
 * unregisters the accessor and deletes the folder. The static handler, sink and provider are why
 * the tests using it share one collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using torneTec.Common.Configuration;
using torneTec.Common.MessageHandler;
using torneTec.Common.MessageHandler.Implementation;
using torneTec.Common.XILAPIAccess.Access;
using torneTec.Common.XILAPIAccess.Messages;
using torneTec.Common.XILAPIAccess.Wrapper;
using torneTec.Common.XILAPIInterfaces.Enums;
using torneTec.Common.XILAPIInterfaces.Interfaces.Model;
using Xunit;

namespace torneTec.Tests.XilApiAccess
{
    /// <summary>
    /// A folder with an XIL implementation manifest (.imf) of the simulated test bench, a model and a
    /// port configuration for it, and a message handler whose submitted messages are collected.
    /// </summary>
    internal sealed class SimulatedBench : IEnvironmentAccessor2, IDisposable
    {
        internal const string Vendor = "Simulation Vendor";
        internal const string Product = "Simulated Bench";

        internal SimulatedBench(string productVersion = "1.0")
        {
            // A fresh GUID folder per bench keeps benches from seeing each other's files.
            Root = Path.Combine(Path.GetTempPath(), "X1Tests", Guid.NewGuid().ToString("N"));
            ManifestFolder = Path.Combine(Root, "Implementation");
            Directory.CreateDirectory(ManifestFolder);
            Directory.CreateDirectory(UserWorkFolder);
            ProductVersion = productVersion;
            // The ProductVersion written here is what FindApiInfo later filters on.
            File.WriteAllText(Path.Combine(ManifestFolder, "Bench.imf"),
                "<Manifest><NetTestbenchImplementation VendorName=\"" + Vendor + "\" ProductName=\"" + Product +
                "\" ProductVersion=\"" + productVersion + "\" XilVersion=\"2.0.1\" /></Manifest>");
            // Speed starts at 0 with slope 2 in the 10 ms Periodic task, giving the "twice the
            // time" values the measurement tests expect. Count is 5 and Gains is 1;2;3;4, as the
            // calibration tests read.
            File.WriteAllText(Path.Combine(Root, "model.xml"),
                "<Model><Task Name=\"Periodic\" Period=\"0.01\" /><Task Name=\"Slow\" Period=\"0.1\" />" +
                "<Variable Name=\"Model Root/Speed\" Type=\"Float\" Value=\"0\" Slope=\"2\" Task=\"Periodic\" />" +
                "<Variable Name=\"Model Root/Count\" Type=\"Int\" Value=\"5\" />" +
                "<Variable Name=\"Model Root/Gains\" Type=\"Float\" Size=\"4\" Value=\"1;2;3;4\" />" +
                "<Variable Name=\"Model Root/Map\" Type=\"Int\" Rows=\"2\" Columns=\"2\" Value=\"1;2;3;4\" /></Model>");
            SettingsFolder = Path.Combine(UserWorkFolder, "XIL_API_MAPort_Configuration");
            Directory.CreateDirectory(SettingsFolder);
            // These entries override the embedded defaults: available tasks on, an error count of
            // 7, and both sub-element formats.
            File.WriteAllText(Path.Combine(SettingsFolder, "DS_XIL_API_MAPort_Config_Bench.xml"),
                "<Configuration version=\"1.1\"><API vendorName=\"" + Vendor + "\" productName=\"" + Product + "\" xilVersion=\"2.0.1\">" +
                "<SupportAvailableTasks>true</SupportAvailableTasks><StopMeasurementErrorCount>7</StopMeasurementErrorCount>" +
                "<SubElementMeasurement><SubElementMatrixFormat>{0}[{1}][{2}]</SubElementMatrixFormat>" +
                "<SubElementVectorFormat>{0}[{1}]</SubElementVectorFormat></SubElementMeasurement></API></Configuration>");
            ConfigurationFile = Path.Combine(Root, "port.xml");
            File.WriteAllText(ConfigurationFile, "<MAPortConfiguration><ModelFile>model.xml</ModelFile></MAPortConfiguration>");

            // Sink also guards the static handler, so two benches built at once cannot both create
            // one.
            lock (Sink)
            {
                // The handler lives per process, as in the product; another test that resets the
                // factory makes the next bench create a new one. Messages of every handler made
                // here are collected, because long-lived objects keep the handler of their time.
                if (handler == null || !FactorySet())
                {
                    MessageHandlerFactoryAdapter.FactoryImplementation = null;
                    handler = new MessageHandlerAdvancedFactory().CreateMessageHandlerAdvanced(6, 1847, "X1Tests");
                    // Flatten keeps each submitted message's children too, depth-first after their
                    // parent.
                    handler.MessagesSubmitted += messages =>
                    {
                        lock (Sink)
                        {
                            Sink.AddRange(messages.SelectMany(Flatten));
                        }
                    };
                }

                // Messages already in the sink belong to earlier benches. MessageTexts skips them
                // from this index on.
                firstMessage = Sink.Count;
            }

            MessageHandlerWrapper = new MessageHandlerWrapper(() => "XILAPIAccess");
            // Registering under IEnvironmentAccessor's GUID is how the product finds
            // SettingsFolder inside UserWorkFolder below.
            new torneTec.Common.ServiceProvider.ServiceProvider().RegisterService(this, typeof(IEnvironmentAccessor).GUID);
        }

        internal string Root { get; }

        internal string ManifestFolder { get; }

        internal string ProductVersion { get; }

        internal string ConfigurationFile { get; }

        /// <summary>The folder of the vendor MAPort settings in the user's work folder.</summary>
        internal string SettingsFolder { get; }


        internal MessageHandlerWrapper MessageHandlerWrapper { get; }

        /// <summary>Every message submitted to the handlers, children included.</summary>
        private static readonly List<IMessage> Sink = new List<IMessage>();
        private static IMessageHandlerAdvanced handler;
        private readonly int firstMessage;

        public string ExecutablePath => Root;
        public string ProductName => "X1Tests";
        public string InstallationGuid => Guid.Empty.ToString();
        public string ApplicationSettingsPath => Path.Combine(Root, "User");
        public string CommonApplicationSettingsPath => Path.Combine(Root, "Common");
        /// <summary>
        /// Each read creates new settings objects bound to this bench.
        /// </summary>
        public IReadSettings ReadSettings => new ReadSettings(this);
        public IReadSettingsGlobal ReadSettingsGlobal => new ReadSettingsGlobal(this);
        public string UserWorkFolder => Path.Combine(Root, "Work");
        public string LogFilePath => Path.Combine(Root, "Logs");

        /// <summary>The implementation of the simulated bench, as the info provider finds it in the manifest folder.</summary>
        internal IAPIInfo FindApiInfo()
        {
            var provider = XILAPIInfoProvider.GetInstance();
            // The provider is a single instance, so each bench's manifest folder is added to the
            // same list. Single therefore picks by product version and name, which is why tests
            // that call it use distinct versions.
            provider.TestbenchSearchDirectories.Add(ManifestFolder);
            return provider.ApiInfos.Single(info => info.MAPortIdentifier.ProductVersion == ProductVersion && info.MAPortIdentifier.ProductName == Product);
        }

        /// <summary>An access configured with the bench's port configuration.</summary>
        internal XILAPIAccess CreateConfiguredAccess()
        {
            var access = new XILAPIAccess(MessageHandlerWrapper);
            // Initialize with the API info comes before Configure. NoFallback is passed so
            // Configure uses only the bench's configuration.
            access.Initialize(FindApiInfo());
            access.Configure(new ApiConfigurationInfo(ConfigurationFile), ForceConfigMode.NoFallback, ConfigureEnvironment.Default);
            return access;
        }

        internal IEnumerable<string> MessageTexts()
        {
            lock (Sink)
            {
                // ToList takes the snapshot while the lock is held.
                return Sink.Skip(firstMessage).Select(message => message.GetMessageText()).ToList();
            }
        }

        internal static IVariableInfo Variable(XILAPIAccess access, string name)
        {
            // Matches either Name or UniqueName. Single throws if no variable, or more than one,
            // matches.
            return access.GetVariableDescriptionInfos().VariableInfos.Single(info => info.Name == name || info.UniqueName == name);
        }

        private static IEnumerable<IMessage> Flatten(IMessage message)
        {
            return new[] { message }.Concat(message.Children.SelectMany(Flatten));
        }

        public void Dispose()
        {
            // The accessor is unregistered before the folder it points to is deleted.
            new torneTec.Common.ServiceProvider.ServiceProvider().UnregisterService(typeof(IEnvironmentAccessor).GUID);
            try
            {
                // An IOException, such as a file still held open, is ignored so cleanup does not
                // fail the test. The folder may then stay in the temp path.
                Directory.Delete(Root, true);
            }
            catch (IOException)
            {
            }
        }

        // The adapter's getter throws while no factory is set (another test's environment reset it).
        private static bool FactorySet()
        {
            try
            {
                return MessageHandlerFactoryAdapter.FactoryImplementation != null;
            }
            catch (InvalidOperationException)
            {
                // Reporting no factory makes the constructor create a fresh handler.
                return false;
            }
        }
    }
}
