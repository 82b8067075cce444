/*
 * Supplies the seeker, platform, application, automation facade and register info types that a
 * plug-in configuration names by full type name, plus a helper that writes that configuration into
 * the test context. TestPlatform reports a fixed platform type and fixed node XML. It can be made
 * to fail in Create through its creation info. It simulates loading an application by driving the
 * transaction callbacks it is handed and returning a TestApplication that only wraps the path.
 * Configure assigns the local and global configuration strings that point the test context at
 * these classes.
 */
using System.Collections.Generic;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Configuration;
using torneTec.PlatformManagement.PlatformObjects;
using torneTec.PlatformManagement.PlatformObjects.Automation;
using torneTec.PlatformManagement.PlatformObjects.RegisterInfo;

namespace torneTec.Tests.PlatformManagementCore
{
    /// <summary>
    /// A platform plug-in for the tests, configured through 008's test context: a VEOS seeker,
    /// platform, register info and facade. A platform whose IP address is "fail" fails in Create.
    /// </summary>
    public class TestSeeker : BasePlatformSeeker
    {
        public TestSeeker(PlatformType platformType, string typeDescription, IPlatformObjectManager pom, string name)
            : base(platformType, typeDescription, pom, name)
        {
        }

        public override int DriverType => 0;

        /// <summary>
        /// IsRegisterable is a constant, so every instance of this seeker reports itself
        /// registerable whatever platform type it was built for.
        /// </summary>
        public override bool IsRegisterable => true;
    }

    public class TestPlatform : BasePlatformNG
    {
        public TestPlatform(IPlatformCreationInfo creationInfo, string platformName) : base(creationInfo, platformName)
        {
            // Set in the constructor so the base holds TestPlatformAutomation as its facade type
            // from the start.
            automationFacadeType = typeof(TestPlatformAutomation);
        }

        /// <summary>
        /// Exposes the base's protected configuration dictionary and disposed flag, so tests can
        /// check what the platform received and whether it was disposed.
        /// </summary>
        public IDictionary<string, string> ReceivedConfiguration => PlatformConfiguration;

        public bool IsDisposed => Disposed;

        protected override PlatformType PlatformTypeInternal => PlatformType.VEOS;

        /// <summary>
        /// The XML is constant: one interface node and one processor board node with a single
        /// BoardName property, whatever the platform's state.
        /// </summary>
        public override string PlatformNodes =>
            "<PlatformNodes><Node Type=\"Interface\" DisplayText=\"Network\" /><Node Type=\"ProcessorBoard\"><Property Name=\"BoardName\" Value=\"SimBoard\" /></Node></PlatformNodes>";

        public override bool Create(object featureManager, object configuration)
        {
            return base.Create(featureManager, configuration) && (string)PlatformCreationInfo.CreationInfo["IPAddress"] != "fail";
        }

        /// <summary>
        /// "Loads" the application within the transaction that the base's functions drive.
        /// </summary>
        protected override IRealTimeApplication LoadRtApplicationInternal(string applicationFullPath, LoadOption options, System.Func<IEnumerable<string>, bool> requestTransactionFunctor, System.Func<IEnumerable<string>, object, bool> startTransactionFunctor, System.Action<IEnumerable<string>, object> finishTransactionFunctor, System.Action<IEnumerable<string>, object> cancelTransactionFunctor)
        {
            // The transaction covers only this platform, identified by its PO name.
            var platforms = new[] { PoName };
            // A request is made before a start is tried, because || short-circuits. If either
            // returns false, null is returned and neither the finish nor the cancel callback is
            // called.
            if (!requestTransactionFunctor(platforms) || !startTransactionFunctor(platforms, applicationFullPath))
            {
                return null;
            }
            // Finish is reached only after both steps succeed; the application returned reads no
            // file.
            finishTransactionFunctor(platforms, applicationFullPath);
            return new TestApplication(applicationFullPath);
        }
    }

    public class TestApplication : IRealTimeApplication
    {
        public TestApplication(string fullPath)
        {
            FullPath = fullPath;
        }

        public string FullPath { get; }

        /// <summary>
        /// Name and BuildDateTime are computed from FullPath on every read; for "/tmp/app.sdf",
        /// Name is "app".
        /// </summary>
        public string Name => System.IO.Path.GetFileNameWithoutExtension(FullPath);

        public System.DateTime BuildDateTime => System.IO.File.GetLastWriteTime(FullPath);
    }

    public class TestPlatformAutomation : BasePlatformNGAutomation
    {
        public TestPlatformAutomation(IPlatformObject platform) : base(platform)
        {
        }
    }

    public class TestRegisterInfo : RegisterInfoBase
    {
        /// <summary>
        /// The register info always reports the same platform type as TestPlatform.
        /// </summary>
        public override PlatformType Type => torneTec.PlatformManagement.Automation.PlatformType.VEOS;
    }

    internal static class TestPlugIn
    {
        internal const string Context = TestConfigurationFileHelper.TESTCTX;

        /// <summary>
        /// Points 008's test context at the test plug-in: VEOS with one setting; SCALEXIO names a
        /// seeker that is not loaded.
        /// </summary>
        internal static void Configure()
        {
            // Each call replaces both strings. The Seeker, Platform and RegisterInfo values must
            // match the namespace and class names in this file, so renaming a class means changing
            // this XML too.
            TestConfigurationFileHelper.Test_LocalPlatformConfiguration =
                "<Configuration><Platforms>" +
                "<Platform Type=\"VEOS\" Seeker=\"torneTec.Tests.PlatformManagementCore.TestSeeker\" Platform=\"torneTec.Tests.PlatformManagementCore.TestPlatform\" RegisterInfo=\"torneTec.Tests.PlatformManagementCore.TestRegisterInfo\">" +
                "<Setting Name=\"SimulationPort\" Value=\"8090\" /></Platform>" +
                "<Platform Type=\"SCALEXIO\" Seeker=\"torneTec.Tests.PlatformManagementCore.MissingSeeker\" Platform=\"torneTec.Tests.PlatformManagementCore.MissingPlatform\" />" +
                "</Platforms></Configuration>";
            // The global part gives one visible property, DefaultName, with value "Sim" and an
            // empty condition.
            TestConfigurationFileHelper.Test_GlobalPlatformConfiguration =
                "<Configuration><PlatformTypes><PlatformType Type=\"VEOS\"><Property Name=\"DefaultName\" DisplayText=\"Default name\" Visible=\"true\" Value=\"Sim\" Condition=\"\" /></PlatformType></PlatformTypes></Configuration>";
        }
    }
}
