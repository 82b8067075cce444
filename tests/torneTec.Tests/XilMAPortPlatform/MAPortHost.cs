using System;
using System.Linq;
using torneTec.Common.Configuration;
using torneTec.Common.ServiceProvider;
using torneTec.PlatformManagement;
using torneTec.PlatformManagement.Automation;
using torneTec.Tests.XilApiAccess;

namespace torneTec.Tests.XilMAPortPlatform
{
    /// <summary>
    /// The host of the MA-Port platforms as the automation client has it: the simulated bench's
    /// manifest folder, port configuration and model (XilApiAccess), the user settings in the bench's folder,
    /// and the automation root over the product XILAPI.
    /// </summary>
    internal sealed class MAPortHost : IDisposable
    {
        internal MAPortHost(string productVersion)
        {
            Bench = new SimulatedBench(productVersion);
            Bench.FindApiInfo();
            var services = new ServiceProvider();
            services.RegisterService(new ReadSettings(Bench), typeof(IReadSettings).GUID);
            services.RegisterService(new WriteSettings(Bench), typeof(IWriteSettings).GUID);
        }

        internal SimulatedBench Bench { get; }

        internal PlatformManagementRoot Root { get; private set; }

        /// <summary>A new automation root (a new start of the host).</summary>
        internal PlatformManagementRoot Start()
        {
            Root?.Dispose();
            return Root = new PlatformManagementRoot("XILAPI");
        }

        /// <summary>A register info of the root for the bench's implementation.</summary>
        internal IPmXILAPIMAPortRegisterInfo RegisterInfo()
        {
            var info = (IPmXILAPIMAPortRegisterInfo)Root.CreatePlatformRegistrationInfo(PlatformType.XILAPIMAPort);
            var implementations = info.AvailableMAPortImplementations;
            info.MAPortImplementation = Enumerable.Range(0, implementations.Count).Select(implementations.Item)
                .Single(i => i.ProductName == SimulatedBench.Product && i.ProductVersion == Bench.ProductVersion);
            return info;
        }

        internal IPmRegisteredXILAPIMAPortPlatform Register() => (IPmRegisteredXILAPIMAPortPlatform)Root.RegisterPlatform(RegisterInfo());

        public void Dispose()
        {
            Root?.Dispose();
            var services = new ServiceProvider();
            services.UnregisterService(typeof(IReadSettings).GUID);
            services.UnregisterService(typeof(IWriteSettings).GUID);
            Bench.Dispose();
        }
    }
}
