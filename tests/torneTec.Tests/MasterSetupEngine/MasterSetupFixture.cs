/*
 * Builds a first-run master setup session inside the test process, on a temporary release layout.
 * The constructor points the program-folder environment variables at the layout and sets the DVD
 * root. It clears static state left by earlier tests, then runs the session's preparation steps in
 * order, asserting that each one succeeds. Only after that does it mark the install session ready
 * and create a DialogConnector. Dispose restores the environment variables and deletes the layout.
 */
using System;
using System.IO;
using System.Reflection;
using torneTec.SetupGen.MasterSetup.Base.CmdLine;
using torneTec.SetupGen.MasterSetup.Base.Enums;
using torneTec.SetupGen.MasterSetup.Core.Entities;
using torneTec.SetupGen.MasterSetup.DialogConfiguration;
using torneTec.SetupGen.MasterSetup.Main.Session;
using Xunit;

namespace torneTec.Tests.MasterSetupEngine
{
    /// <summary>
    /// A first-run session in this process on a release layout whose master setup folder is named
    /// like this test's folder, loaded by the steps of MasterSetupFirstRun and MasterSetupMain that
    /// don't read the process's command line.
    /// </summary>
    internal sealed class MasterSetupFixture : IDisposable
    {
        /// <summary>
        /// The original values are kept so Dispose can put them back. The fixture changes
        /// process-wide variables that other tests also read.
        /// </summary>
        private readonly string originalProgramFiles = Environment.GetEnvironmentVariable("ProgramW6432");
        private readonly string originalCommonFiles = Environment.GetEnvironmentVariable("CommonProgramFiles");

        internal MasterSetupFixture()
        {
            // The master setup folder is named after the folder the tests run from.
            Layout = new ReleaseLayout(new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory).Name);
            Environment.SetEnvironmentVariable("ProgramW6432", Layout.ProgramFiles);
            Environment.SetEnvironmentVariable("CommonProgramFiles", Layout.CommonFilesX86);
            // A static field, so every session created afterwards sees this layout's medium as its
            // DVD root.
            DsBasicInformation.InitialDvdRoot = Layout.DvdRoot;
            MsCmdLineStates.Install = false;
            MsCmdLineStates.Configonly = false;
            // The static _productSets cache is set back to null through reflection. Otherwise a
            // value left by an earlier fixture would remain.
            typeof(DialogConnector).GetField("_productSets", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);

            Session = new MasterSetupSession();
            Session.InstallSession = new DsInstallSession();
            Session.ExecutableListFile = Path.Combine(Layout.MasterSetupDir, "ExecutableList.xml");
            Session.MsDataDir = Path.Combine(Layout.Root, "data");
            Session.SessionState = InstallStateEnum.Install;
            // The asserts stop construction at the first step that fails. The steps run in this
            // order: user input, then compatibility flags, then the installed-programs data.
            Assert.True(Session.PrepareInitialUserInput());
            Assert.True(Session.SetCompatibilityFlags());
            Assert.True(Session.UpdateEntitiesFromArpData());
            Session.InstallSession.Ready = true;
            Connector = new DialogConnector();
        }

        internal ReleaseLayout Layout { get; }

        internal MasterSetupSession Session { get; }

        internal DialogConnector Connector { get; }

        /// <summary>
        /// Looks up a product set definition of the loaded release by its unique name, for example
        /// "Tool" or "Docs".
        /// </summary>
        internal DsProductSet Set(string name) => Session.InstallSession.DsReleaseDvd.DsReleaseDvDConfig.DsSelection.DsProductSetDefinitions.Find(s => s.UniqueProductSetName == name);

        public void Dispose()
        {
            // Restored before the layout is deleted.
            Environment.SetEnvironmentVariable("ProgramW6432", originalProgramFiles);
            Environment.SetEnvironmentVariable("CommonProgramFiles", originalCommonFiles);
            Layout.Dispose();
        }
    }
}
