/*
 * Checks the session manager GUI without showing any window. The compiled XAML is read to check
 * which types, bindings and click handlers the views use, and which methods those handlers call.
 * Code that needs no PresentationFramework is run against a MachineLayout built for each test.
 * Several tests rewrite that layout's installation-sets file, reset static singletons by
 * reflection, or set ApplicationState's session manager before calling the GUI code. UpToWpf lets
 * such a call run until it reaches a WPF type. The registry test deletes its machine-wide key in a
 * finally block, so later runs start with no pending reboot.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using Microsoft.Win32;
using torneTec.SessionManager;
using torneTec.SessionManagerGUI;
using torneTec.SessionManagerGUI.InstallationsVM;
using torneTec.SessionManagerGUI.LicenseInfoView;
using torneTec.SessionManagerGUI.LicenseKeyStore;
using torneTec.SessionManagerGUI.SessionManagerView;
using torneTec.SessionManagerGUI.Utils;
using torneTec.SetupGen.Helpers;
using torneTec.Tests.InstallationManagerCore;
using Xunit;

namespace torneTec.Tests.SessionManagerGui
{
    /// <summary>
    /// 046, the session manager GUI: its main window, licence tab, set actions, set details, classic integration and
    /// pending-reboot flag, on a machine made by InstallationManagerCore's layout. The views are checked as built (CompiledViews); what
    /// they call runs where it needs no PresentationFramework.
    /// </summary>
    [Collection("InstallationManager")]
    public class SessionManagerGuiTests : IDisposable
    {
        /// <summary>
        /// Folder prefix, relative to the repository, that is joined with each view's XAML file
        /// name in the Xaml lookups below.
        /// </summary>
        private const string Views = "src/torneTec.SessionManagerGUI/SessionManagerView/";

        /// <summary>
        /// xUnit builds a new class instance for every test, so each test gets its own layout, and
        /// Dispose releases it afterwards.
        /// </summary>
        private readonly MachineLayout layout = new MachineLayout();

        public void Dispose()
        {
            // xUnit calls this after each test, so the layout a test edited is not handed to the
            // next one.
            this.layout.Dispose();
        }

        /// <summary>
        /// Runs the start's step; under Mono it stops where the step reaches PresentationFramework (a TypeLoadException
        /// or FileNotFoundException where a method names a WPF type).
        /// </summary>
        private static void UpToWpf(Action step)
        {
            // Record.Exception returns null when the step completes, so a run that never reaches
            // WPF also passes.
            Exception stop = Record.Exception(step);
            // Besides null, only a TypeLoadException or an exception whose full text, inner
            // exceptions included, names PresentationFramework is accepted. For example, a
            // FileNotFoundException for that assembly passes, while a NullReferenceException fails
            // and shows its text as the message.
            Assert.True(stop == null || stop is TypeLoadException || stop.ToString().Contains("PresentationFramework"), stop?.ToString());
        }

        /// <summary>
        /// Single throws when no set or more than one set has that DisplayName. A renamed or
        /// duplicated set therefore fails here instead of the wrong element being edited.
        /// </summary>
        private XElement EditSet(XElement sets, string name) => sets.Elements("InstallationSet").Single(set => (string)set.Attribute("DisplayName") == name);

        [Fact]
        public void MainWindow_EveryTabBuiltByXaml_TheLicenceTabsViewMadeWithTheSessionManager()
        {
            XDocument window = CompiledViews.Xaml("projects/InstallationManager/MainWindow.xaml");

            // XAML can create an element only through a parameterless constructor, so every
            // project type the window uses must have one.
            Assert.All(CompiledViews.ProjectTypes(window), type => Assert.True(CompiledViews.HasParameterlessConstructor("InstallationManager.exe", type), type + " can't be created by XAML"));
            // Pins the number of project types in the window, so an added or removed tab is
            // noticed.
            Assert.Equal(7, CompiledViews.ProjectTypes(window).Count());
            // Lists the members called from MainWindow's constructor. The two checks show that it
            // reads ApplicationState's session manager and creates the licence view itself.
            var calls = CompiledViews.Calls("InstallationManager.exe", "torneTec.SessionManagerGUI.MainWindow", ".ctor");
            Assert.Contains("ApplicationState.get_SessionManager", calls);
            Assert.Contains("LicenseInfoView..ctor", calls);
        }

        [Fact]
        public void Start_InitializesTheKeyStoreAndTheLicenceBackups_TheLicenceTabsRuntimeLicencesListed()
        {
            // Adds a LicenseFile entry with a path relative to the Active set and saves the file
            // before the server is built, so the server sees the entry.
            XElement sets = XElement.Load(InstallationSetServer.InstallationSetsFilePath);
            this.EditSet(sets, "Active").Add(new XElement("LicenseFile", new XAttribute("Path", "Licenses/license.dsp")));
            sets.Save(InstallationSetServer.InstallationSetsFilePath);
            // Creates the licence file at that relative path under the Active set's root.
            Directory.CreateDirectory(Path.Combine(this.layout.SetRoot("Active"), "Licenses"));
            File.WriteAllText(Path.Combine(this.layout.SetRoot("Active"), "Licenses", "license.dsp"), "CD_Base: FULL,31-dec-2099,x,ControlDesk,#W3-1234567,7.1");
            // Clears the private static instances so that KeyStore.Instance and
            // LicenseBackupManager build new ones for this layout. If either field is renamed,
            // GetField returns null and SetValue throws here.
            typeof(KeyStore).GetField("theKeyStore", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            typeof(LicenseBackupManager).GetField("theInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            // Empties the shared table, so the count of one checked below can only come from this
            // run.
            RuntimeLicenseViewModel.Table.Clear();
            // Set before InitializeModels, so the models are built against this layout's server.
            ApplicationState.Instance.SessionManager = this.layout.Server();

            UpToWpf(() => ApplicationState.Instance.InitializeModels());

            Assert.NotNull(KeyStore.Instance.KeyStoreRoot);
            // Polls for up to 10000 ms instead of checking once, so an entry added after
            // InitializeModels returns still counts. Exactly one row is expected, from the single
            // licence file written above.
            Assert.True(SpinWait.SpinUntil(() => RuntimeLicenseViewModel.Table.Count == 1, 10000));
            // The backup may sit in any subfolder of Licenses/LicBackup, but it must keep the
            // original file name and be the only match.
            string initialBackup = Assert.Single(Directory.GetFiles(Path.Combine(this.layout.SetRoot("Active"), "Licenses", "LicBackup"), "license.dsp", SearchOption.AllDirectories));
            Assert.Contains("CD_Base", File.ReadAllText(initialBackup));
        }

        [Fact]
        public void PendingReboot_MarkedAsTheBootstrapperDoes_IsTheKeyThatTheDevelopViewClears()
        {
            const string developViewsKey = @"SOFTWARE\torneTec\_PendingReboot";
            // Writes the pending-reboot flag through the same call the bootstrapper side uses.
            RebootRequired.SetIsPrevRebootRequired(true);
            try
            {
                Assert.True(PreconditionRequest.Instance.IsSystemRebootRequired);
                // OpenSubKey returns null for a missing key, so NotNull proves the flag was
                // written under the key the view deletes.
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(developViewsKey))
                {
                    Assert.NotNull(key);
                }

                // Deleting only this key must be enough to clear the flag, as the following check
                // shows. The false argument makes the call harmless if the key is already gone.
                Registry.LocalMachine.DeleteSubKey(developViewsKey, false);
                Assert.False(RebootRequired.CheckIsPreviousRebootRequired());
            }
            finally
            {
                // Runs even after a failed assertion, so the machine is not left flagged for later
                // tests.
                Registry.LocalMachine.DeleteSubKey(developViewsKey, false);
            }
        }

        [Fact]
        public void SetList_OffersActivateDeactivateRestoreAndRemove_EachEnabledByItsPrecondition()
        {
            // Maps each button's Click handler name to the path of its IsEnabled binding.
            // ToDictionary throws on two buttons with the same handler, or on a button without a
            // Click attribute, because of the null key.
            var buttons = CompiledViews.Xaml(Views + "InstallationSets/InstallationSetsView.xaml").Descendants(CompiledViews.Wpf + "Button")
                .ToDictionary(button => (string)button.Attribute("Click"), button => CompiledViews.BindingPath(button, "IsEnabled"));
            const string view = "torneTec.SessionManagerGUI.SessionManagerView.InstallationSets.InstallationSetsView";

            Assert.Equal("IsActivateEnabled", buttons["Activate_Click"]);
            Assert.Equal("IsDeactivateEnabled", buttons["Deactivate_Click"]);
            Assert.Equal("IsResetToFactoryDefaultsEnabled", buttons["RestoreFactorySettings_Click"]);
            Assert.Equal("IsRemoveEnabled", buttons["Remove_Click"]);
            // Every bound path must be a property of InstallationSetInfo, which is the item type
            // the list binds to.
            Assert.All(buttons.Values, property => Assert.NotNull(typeof(InstallationSetInfo).GetProperty(property)));
            // Each handler must call the matching view-model method, so the enabled state and the
            // action belong to the same row.
            Assert.Contains("InstallationsViewModel.ActivateInstallationSet", CompiledViews.Calls("InstallationManager.exe", view, "Activate_Click"));
            Assert.Contains("InstallationsViewModel.DeActivateInstallationSet", CompiledViews.Calls("InstallationManager.exe", view, "Deactivate_Click"));
            Assert.Contains("InstallationsViewModel.ResetToFactoryDefaults", CompiledViews.Calls("InstallationManager.exe", view, "RestoreFactorySettings_Click"));
            Assert.Contains("InstallationsViewModel.RemoveInstallationSet", CompiledViews.Calls("InstallationManager.exe", view, "Remove_Click"));
        }

        /// <summary>
        /// Counts the Update calls the view model makes, with no WPF involved.
        /// </summary>
        private sealed class ShownSet : SessionManagerGUI.SessionManagerView.IUpdateView
        {
            internal int Updates { get; private set; }

            public void Update() => this.Updates++;
        }

        /// <summary>
        /// SessionManagerView is the view: its Update runs SessionManagerViewController.TriggerInstallationSetViewUpdate,
        /// which assembles the selected set's lists (PresentationFramework).
        /// </summary>
        [Fact]
        public void SelectingASet_UpdatesTheViewOfItsProductsLicenceFilesExtensionsAndMatlabLinks()
        {
            InstallationSetServer server = this.layout.Server();
            ApplicationState.Instance.SessionManager = server;
            var view = new ShownSet();
            var sets = new InstallationsViewModel { View = view };

            // The first selection changes the value and must update the view once.
            sets.SelectedInstallationSet = new InstallationSetInfo(this.layout.Set(server, "Other"));
            // Assigning the same instance again must not trigger another update, so two
            // assignments with one change give Updates == 1.
            sets.SelectedInstallationSet = sets.SelectedInstallationSet;

            Assert.Equal(1, view.Updates);
        }

        [Fact]
        public void PlatformIntegrationView_ItsCheckBoxIntegratesOrDisintegratesAndShowsTheResult()
        {
            // Single requires the view to hold exactly one CheckBox.
            XElement checkBox = CompiledViews.Xaml(Views + "ConnectToTornetec/ConnectToTornetecView.xaml").Descendants(CompiledViews.Wpf + "CheckBox").Single();
            var calls = CompiledViews.Calls("InstallationManager.exe", "torneTec.SessionManagerGUI.SessionManagerView.ConnectToTornetec.ConnectToTornetecView", (string)checkBox.Attribute("Click"));

            Assert.Equal("IsChecked", CompiledViews.BindingPath(checkBox, "IsChecked"));
            Assert.Equal("IsCheckBoxEnabled", CompiledViews.BindingPath(checkBox, "IsEnabled"));
            // Only TornetecClassicInfo calls that are not property getters are kept. Assert.Equal
            // compares sequences in order, so the handler must list Integrate, Disintegrate and
            // Initialize in this order.
            Assert.Equal(new[] { "TornetecClassicInfo.Integrate", "TornetecClassicInfo.Disintegrate", "TornetecClassicInfo.Initialize" }, calls.Where(call => call.StartsWith("TornetecClassicInfo.") && !call.Contains("get_")));
        }

        /// <summary>
        /// A TargetLink set (the selection) lists the classic sets; a classic set may take the integration where it
        /// has Matlab/Local and its MATLAB (Matlab/MatlabRoot.txt) is older than R2007b.
        /// </summary>
        [Fact]
        public void ClassicRows_OfTheSelectedTargetLinkSet_EnabledWhereTheClassicSetsMatlabIsOlderThanR2007b()
        {
            XElement sets = XElement.Load(InstallationSetServer.InstallationSetsFilePath);
            // Gives the Encrypted set the type of the set that is selected.
            this.EditSet(sets, "Encrypted").SetAttributeValue("Type", "SetCockpitClassic");
            // Makes Other a classic set, so it becomes a candidate row.
            this.EditSet(sets, "Other").SetAttributeValue("Type", "SetClassic");
            sets.Save(InstallationSetServer.InstallationSetsFilePath);
            // The Matlab/Local folder is one of the two conditions that allow the integration.
            Directory.CreateDirectory(Path.Combine(this.layout.SetRoot("Other"), "Matlab", "Local"));
            // Creates an install folder with a VersionInfo.xml for the given release and points
            // Other's MatlabRoot.txt at it. Each call overwrites that pointer, so a later call
            // switches the version the set reports.
            string Matlab(string release, string version)
            {
                string root = Path.Combine(this.layout.Root, "MATLAB", release);
                Directory.CreateDirectory(Path.Combine(root, "bin", "glnxa64"));
                File.WriteAllText(Path.Combine(root, "VersionInfo.xml"), "<MathWorks_version_info><version>" + version + "</version><release>" + release + "</release></MathWorks_version_info>");
                File.WriteAllText(Path.Combine(this.layout.SetRoot("Other"), "Matlab", "MatlabRoot.txt"), root);
                return root;
            }

            // Points at the older release, which should leave the checkbox enabled.
            Matlab("R2007a", "7.4.0.287");
            InstallationSetServer server = this.layout.Server();
            ApplicationState.Instance.SessionManager = server;
            var view = new InstallationsViewModel();
            // Initialize may stop where it reaches WPF. The rows are then assembled directly.
            UpToWpf(() => view.Initialize(server));
            view.AssembleTornetecClassicInfos(new InstallationSetInfo(this.layout.Set(server, "Encrypted")));

            // Only Other is of the classic type, so exactly one row is expected.
            TornetecClassicInfo row = Assert.Single(view.TornetecClassicInfos);
            Assert.Equal("Other", row.DisplayName);
            Assert.False(row.IsChecked);
            Assert.True(row.IsCheckBoxEnabled);
            // Repoints the same set at a newer release without assembling the rows again. The
            // expected false then shows that IsCheckBoxEnabled is evaluated each time it is read,
            // not stored.
            Matlab("R2008a", "7.6.0.324");
            Assert.False(row.IsCheckBoxEnabled);
        }
    }
}
