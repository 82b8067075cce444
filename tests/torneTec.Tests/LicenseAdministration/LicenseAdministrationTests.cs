/*
 * Drives the licence-administration layer from xUnit. The constructor installs a service locator
 * that hands out a region manager, an event aggregator and the shell's background-operation
 * launcher. It also hands out views created by name from a per-test dictionary, and the
 * constructor adds one test region for the wizard pane. Gateway-backed tests point
 * JsonCall.UrlBase at a RefusingGateway inside a using block, and RunToCompletion blocks on each
 * callback-style GatewayAccess call until its handler gives back args.Result as an object array.
 * Navigation tests go through TestRegionManager to the region's RegionNavigationService, whose
 * confirmation and view lookup reach RefusingScenario and TestLocator.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using CommonServiceLocator;
using LicenseGateway;
using Prism.Events;
using Prism.Regions;
using torneTec.InstallationManager;
using torneTec.InstallationManager.Licensing.Misc;
using torneTec.InstallationManager.Licensing.Models;
using torneTec.InstallationManager.Licensing.ViewModels;
using torneTec.InstallationManager.Shell;
using torneTec.SessionManager.Licensing;
using torneTec.SessionManager.Licensing.Gateway;
using Xunit;

namespace torneTec.Tests.LicenseAdministration
{
    /// <summary>
    /// 043's jobs as the shell runs them (the shell's background operations, a region manager and
    /// the Prism stand-in's navigation), through 039 to the refusing CodeMeter and gateway
    /// stand-ins. WPF doesn't run here: the regions are plain test regions and the views objects
    /// that take their view model as a WPF view does.
    /// </summary>
    public class LicenseAdministrationTests
    {
        /// <summary>
        /// Name under which the one test region is added and to which every navigation request here
        /// is sent; TestRegionManager looks regions up by exact name, so any other name throws
        /// KeyNotFoundException.
        /// </summary>
        private const string WizardPane = "InstallationManager.MainView.TabControl.LicenseAdministration.WizardPane";

        /// <summary>
        /// The same object is registered as IRegionManager and used by the tests, so navigation
        /// requested through it reaches the region the tests then inspect.
        /// </summary>
        private readonly TestRegionManager regionManager = new TestRegionManager();

        /// <summary>
        /// View factories keyed by navigation target name; a test must add an entry before
        /// navigating to that view, otherwise TestLocator throws ActivationException for it.
        /// </summary>
        private readonly Dictionary<string, Func<object>> views = new Dictionary<string, Func<object>>();

        public LicenseAdministrationTests()
        {
            // Instances returned for unkeyed lookups; a type that is not in this dictionary makes
            // TestLocator throw KeyNotFoundException.
            var services = new Dictionary<Type, object>
            {
                { typeof(IRegionManager), this.regionManager },
                { typeof(IEventAggregator), new EventAggregator() },
                { typeof(ILaunchBackgroundOperation), new torneTec.InstallationManager.Shell.BackgroundOperationLauncher(new StatusBarViewModel()) },
            };
            // SetLocatorProvider replaces the process-wide provider, and the lambda captures this
            // instance's dictionaries, so resolution through ServiceLocator.Current gets this
            // test's objects.
            ServiceLocator.SetLocatorProvider(() => new TestLocator(services, this.views));
            // The region must exist before any RequestNavigate, which indexes the regions
            // dictionary directly.
            this.regionManager.Regions.Add(new TestRegion(WizardPane));
        }

        [Fact]
        public void ContainersRescan_LocalAndLan_ListNone()
        {
            // Set by the first PropertyChanged after Refresh; later raises leave it set, so it
            // only shows that reporting has begun.
            var changed = new ManualResetEventSlim();
            PropertyChangedEventHandler handler = (sender, args) => changed.Set();
            LicenseContainers.Instance.PropertyChanged += handler;
            try
            {
                // The test does not expect results when this returns: it waits for an event and
                // then polls the two collected flags.
                LicenseContainers.Instance.Refresh(CmContainerLocation.All);
                Assert.True(changed.Wait(20000));
                // One PropertyChanged doesn't show that both lists are done, so this polls until
                // both flags are true, for at most 20 seconds.
                Assert.True(SpinWait.SpinUntil(() => LicenseContainers.Instance.LanContainersCollected && LicenseContainers.Instance.LocalContainersCollected, 20000));
                Assert.Empty(LicenseContainers.Instance.AllLocalContainers);
                Assert.Empty(LicenseContainers.Instance.AllLanContainers);
                Assert.Empty(LicenseContainers.Instance.LanBorrowContainers);
            }
            finally
            {
                // LicenseContainers.Instance outlives the test, so the handler is removed even
                // when an assertion fails.
                LicenseContainers.Instance.PropertyChanged -= handler;
            }
        }

        [Fact]
        public void FileBasedScenario_ContextFileIsRefusedBy039()
        {
            // The completion Result is an object array: element 0 is the CallResult and element 1
            // the ticket list, as the casts below read it.
            var result = (object[])this.RunToCompletion(done => GatewayAccess.GetTicketsForContext("not a CodeMeter context", done));

            var callResult = (CallResult)result[0];
            Assert.NotEqual(CallResultType.Ok, callResult.Type);
            Assert.Empty((List<CmTicket>)result[1]);
        }

        [Fact]
        public void ImplicitFileScenarios_UpdateAndDeactivationOfEachContainerAreRefused()
        {
            // One context entry made of the container serial, the context text and its tickets;
            // the serial comes back as Item1 of the per-container results.
            var contexts = new List<Tuple<string, string, List<CmTicket>>> { Tuple.Create("3-1234567", "context of 3-1234567", new List<CmTicket> { Ticket() }) };
            using (var gateway = new RefusingGateway())
            {
                // UrlBase is static, so every JsonCall in the process uses this gateway until
                // another assignment changes it.
                JsonCall.UrlBase = gateway.Url;
                var update = (object[])this.RunToCompletion(done => GatewayAccess.UpdateLicenses(contexts, null, done));
                var deactivation = (object[])this.RunToCompletion(done => GatewayAccess.DeactivateLicenses(contexts, null, done));

                foreach (var result in new[] { update, deactivation })
                {
                    // Element 1 holds per-container tuples, whose first item is the serial and
                    // third the CallResult; Single() also checks that exactly one came back for
                    // the one context.
                    var perContainer = (List<Tuple<string, string, CallResult>>)result[1];
                    Assert.Equal("3-1234567", perContainer.Single().Item1);
                    Assert.NotEqual(CallResultType.Ok, perContainer.Single().Item3.Type);
                }
            }
        }

        [Fact]
        public void ConfirmationAndLegacyFiles_TheGatewayRefuses_NoLicenceContentComesBack()
        {
            // A local Act container built from box info alone, not listed from CodeMeter.
            var container = new CmContainer(new CmContainerInfo(new CodeMeter.CmBoxInfo { BoxMask = 3, SerialNumber = 1234567 }, CmContainerType.Act, CmContainerLocation.Local));
            using (var gateway = new RefusingGateway())
            {
                JsonCall.UrlBase = gateway.Url;
                // Each container goes with the tickets to confirm; element 1 of the result lists
                // one (name, CallResult) pair per container.
                var receipts = (object[])this.RunToCompletion(done => GatewayAccess.SendReceipts(new List<Tuple<CmContainer, List<CmTicket>>> { Tuple.Create(container, new List<CmTicket> { Ticket() }) }, null, done));
                // This result is wider: element 3 is its CallResult, and elements 4 and 5 must
                // stay null when the gateway refuses.
                var legacy = (object[])this.RunToCompletion(done => GatewayAccess.GenerateLegacyInstallationFiles(new List<uint> { 1001 }, "2026-A", null, done));

                Assert.NotEqual(CallResultType.Ok, ((List<Tuple<string, CallResult>>)receipts[1]).Single().Item2.Type);
                Assert.NotEqual(CallResultType.Ok, ((CallResult)legacy[3]).Type);
                Assert.Null(legacy[4]);
                Assert.Null(legacy[5]);
            }
        }

        [Fact]
        public void WizardPane_PageTakesItsViewModel_RefusedOrUnknownPagesKeepTheCurrentOne()
        {
            // The view model whose confirmation decides whether the pane may leave its page;
            // Confirm starts false, so the first request to leave is refused.
            var scenario = new RefusingScenario();
            // Only these two views can be created; "NoSuchView" below has no factory, so
            // TestLocator throws for it.
            this.views["LicenseDeactivationStartView"] = () => new TestView();
            this.views["LicenseDeactivationChooseLicensesView"] = () => new TestView();
            IRegion pane = this.regionManager.Regions[WizardPane];

            NavigationResult start = null;
            // The pane has no active view yet, so nothing is asked to confirm; the start view is
            // created, activated and given the parameters, and TestView takes "ViewModel" as its
            // DataContext.
            this.regionManager.RequestNavigate(WizardPane, "LicenseDeactivationStartView", r => start = r, new NavigationParameters { { "ViewModel", scenario }, { "NewState", 0 } });
            // The callback has run by the time RequestNavigate returns, otherwise start would
            // still be null here.
            Assert.True(start.Result);
            var page = (TestView)pane.ActiveViews.Single();
            Assert.Same(scenario, page.DataContext);
            Assert.Equal(0, (int)start.Context.Parameters["NewState"]);

            NavigationResult refused = null;
            // The refusal comes from scenario, the active page's DataContext: with Confirm false
            // the continuation gets false, and AskedFor records the requested target.
            this.regionManager.RequestNavigate(WizardPane, "LicenseDeactivationChooseLicensesView", r => refused = r, null);
            Assert.False(refused.Result);
            Assert.Equal("LicenseDeactivationChooseLicensesView", scenario.AskedFor);

            NavigationResult unknown = null;
            // Confirmation now succeeds, so this request fails only because no view named
            // "NoSuchView" can be created, and the error is carried in the result instead of
            // thrown.
            scenario.Confirm = true;
            this.regionManager.RequestNavigate(WizardPane, "NoSuchView", r => unknown = r, null);
            Assert.False(unknown.Result);
            Assert.NotNull(unknown.Error);

            // Neither failed request replaced the active page or moved the journal, which still
            // points at the start view's relative URI.
            Assert.Same(page, pane.ActiveViews.Single());
            Assert.Equal("LicenseDeactivationStartView", pane.NavigationService.Journal.CurrentEntry.Uri.OriginalString);
        }

        /// <summary>
        /// The scenarios whose completion shows the refusal in a message box (043's
        /// UserInteraction, PresentationFramework) can't complete under Mono: what their
        /// background work calls in 039 runs here, as GatewayAccess calls it.
        /// </summary>
        [Fact]
        public void Scenarios_TheirCallsInto039_AreRefused_NoUpdateOrContainerComesBack()
        {
            // Built twice, once as the subject of the calls and once further down as the target
            // container for ReturnBorrowedLicense.
            CmContainer container = Container();
            var tickets = new List<CmTicket> { Ticket() };
            var license = new CmLicenseEntry(container, new CodeMeter.CmBoxEntry2 { FirmCode = Constants.FirmCode, ProductCode = 1000 });
            using (var gateway = new RefusingGateway())
            {
                JsonCall.UrlBase = gateway.Url;
                // Every CallResult is gathered first and checked together; the out values are
                // checked afterwards for the empty results a refusal leaves.
                var refusals = new List<CallResult>
                {
                    new JsonCall().GetServiceStatus(out _),
                    LicenseTransfer.DeactivateLicenses(container, tickets),
                    LicenseTransfer.DeactivateLicenses("context of 3-1234567", tickets, out string deactivationUpdate),
                    LicenseTransfer.ActivateOrUpdateLicenses("context of 3-1234567", tickets, out string updateSerial, true),
                    new JsonCall().GetLicenseUpdateAgain("T-4711", "3-1234567", out _),
                    CmContainer.FindRelevantTickets("context of 3-1234567", out List<CmTicket> confirmed, out _),
                    container.ReturnBorrowedLicense(license, Container()),
                    container.BorrowLicense(license, uint.MaxValue),
                };

                Assert.All(refusals, call => Assert.NotEqual(CallResultType.Ok, call.Type));
                // A refused deactivation must give exactly an empty string, while the refused
                // activation may give null or empty, hence the two different checks.
                Assert.Equal(string.Empty, deactivationUpdate);
                Assert.True(string.IsNullOrEmpty(updateSerial));
                Assert.Empty(confirmed);
            }

            // These two run after the using block, so the gateway plays no part: no local dongle
            // is listed, and creating an Act container with "no-such-server" yields an empty
            // string.
            Assert.Empty(WibuBox.GetLocalDongles(false, true));
            Assert.Equal(string.Empty, CmContainer.CreateCmActContainer(Constants.CmActIdActDefault, "no-such-server"));
        }

        [Fact]
        public void ContainerCommands_OnAContainerTheStandInDoesNotHold_NotOfferedOrRefused()
        {
            // The tuple compares three flags of an Act container in one assertion: no firmware
            // update, no LED flashing, deletable.
            var emptyAct = new ContainerViewModel(Container());
            // A dongle with another serial; unlike the Act container it reports LED flashing
            // support.
            var dongle = new ContainerViewModel(new CmContainer(new CmContainerInfo(new CodeMeter.CmBoxInfo { BoxMask = 3, SerialNumber = 7654321 }, CmContainerType.Dongle, CmContainerLocation.Local)));

            Assert.Equal((false, false, true), (emptyAct.FirmwareUpdateRequired, emptyAct.SupportsFlashLed, emptyAct.CanBeDeleted));
            Assert.True(dongle.SupportsFlashLed);
            // FlashLeds returns a task; the test requires only that it finishes within 10 seconds.
            Assert.True(dongle.FlashLeds().Wait(10000));
            // Renaming goes to the wrapped CmContainer, which refuses it.
            Assert.NotEqual(CallResultType.Ok, dongle.WrappedItem.SetName("Renamed").Type);
        }

        [Fact]
        public void ContextAndUpdateFiles_MalformedOrEmpty_AreRefused()
        {
            // Two of the three outs are discarded; the serial must come back null or empty when
            // the context is refused.
            Assert.NotEqual(CallResultType.Ok, CmContainer.GetContextInformation("no context", out _, out _, out string serial).Type);
            Assert.True(string.IsNullOrEmpty(serial));
            // A malformed and an empty update buffer are both refused by the same call.
            Assert.NotEqual(CallResultType.Ok, Container().SetRemoteUpdateBuffer("no update").Type);
            Assert.NotEqual(CallResultType.Ok, Container().SetRemoteUpdateBuffer(string.Empty).Type);
        }

        /// <summary>
        /// Each call makes a new CmContainer, so no two calls share a container object.
        /// </summary>
        private static CmContainer Container() => new CmContainer(new CmContainerInfo(new CodeMeter.CmBoxInfo { BoxMask = 3, SerialNumber = 1234567 }, CmContainerType.Act, CmContainerLocation.Local));

        private static CmTicket Ticket()
        {
            // A successful ticket reply with one licence that can be activated; "T-4711" is the
            // identification other calls and assertions use.
            const string json = "{\"ReturnMessage\":{\"ReturnCode\":0},\"Result\":{\"TicketIdentification\":\"T-4711\",\"TicketLicenseCount\":1,\"TicketLicense\":[{\"TicketLicenseId\":7,\"Name\":\"Calibration\",\"CanBeActivated\":true,\"LicensingSystem\":[],\"Activation\":[],\"AdditionalInformation\":[]}]}}";
            // CmTicket is built from the whole deserialized reply, ReturnMessage included, not
            // from its Result alone.
            return new CmTicket(new System.Web.Script.Serialization.JavaScriptSerializer().Deserialize<JsonGetTicketInformation>(json));
        }

        /// <summary>
        /// Turns a callback-style call into a blocking one: start receives a handler that stores
        /// args.Result and sets the event, and the caller gets that result back.
        /// </summary>
        private object RunToCompletion(Action<RunWorkerCompletedEventHandler> start)
        {
            object result = null;
            using (var done = new ManualResetEventSlim())
            {
                start((sender, args) =>
                {
                    result = args.Result;
                    done.Set();
                });
                // A handler that never fires fails the test after 30 seconds instead of returning
                // null.
                Assert.True(done.Wait(30000));
            }

            return result;
        }

        /// <summary>
        /// A scenario whose licence server check failed: it refuses to leave its page.
        /// </summary>
        private class RefusingScenario : IConfirmNavigationRequest
        {
            /// <summary>
            /// The answer passed to the continuation; false keeps the current page.
            /// </summary>
            public bool Confirm { get; set; }

            /// <summary>
            /// Target of the last request to leave, as the URI's original string.
            /// </summary>
            public string AskedFor { get; private set; }

            public void ConfirmNavigationRequest(NavigationContext navigationContext, Action<bool> continuationCallback)
            {
                this.AskedFor = navigationContext.Uri.OriginalString;
                // Answers at once, so the navigation request completes within the same call.
                continuationCallback(this.Confirm);
            }

            /// <summary>
            /// Matches any navigation context.
            /// </summary>
            public bool IsNavigationTarget(NavigationContext navigationContext) => true;

            public void OnNavigatedTo(NavigationContext navigationContext)
            {
            }

            public void OnNavigatedFrom(NavigationContext navigationContext)
            {
            }
        }

        /// <summary>
        /// A wizard page as LicenseAdministrationBaseView is: it takes the "ViewModel" parameter as
        /// its DataContext.
        /// </summary>
        private class TestView : INavigationAware
        {
            public object DataContext { get; set; }

            public bool IsNavigationTarget(NavigationContext navigationContext) => true;

            /// <summary>
            /// Taken from the "ViewModel" parameter of each request that navigates to this view.
            /// </summary>
            public void OnNavigatedTo(NavigationContext navigationContext) => this.DataContext = navigationContext.Parameters["ViewModel"];

            public void OnNavigatedFrom(NavigationContext navigationContext)
            {
            }
        }

        private class TestRegion : IRegion
        {
            /// <summary>
            /// Every added view, in add order; only one of them counts as active.
            /// </summary>
            private readonly List<object> views = new List<object>();

            /// <summary>
            /// Activate replaces this; nothing here deactivates or removes views.
            /// </summary>
            private object active;

            public TestRegion(string name)
            {
                this.Name = name;
                // Each region owns its navigation service, so RequestNavigate on the manager goes
                // through this region's own journal.
                this.NavigationService = new RegionNavigationService(this);
            }

            public string Name { get; }

            /// <summary>
            /// Views wraps the live list and shows later adds; ActiveViews wraps a new list, a
            /// snapshot that is empty until Activate is first called.
            /// </summary>
            public IViewsCollection Views => new TestViews(this.views);

            public IViewsCollection ActiveViews => new TestViews(this.active == null ? new List<object>() : new List<object> { this.active });

            public IRegionNavigationService NavigationService { get; }

            public void Add(object view) => this.views.Add(view);

            public void Activate(object view) => this.active = view;
        }

        private class TestViews : IViewsCollection
        {
            private readonly List<object> items;

            public TestViews(List<object> items)
            {
                this.items = items;
            }

            public bool Contains(object value) => this.items.Contains(value);

            public IEnumerator<object> GetEnumerator() => this.items.GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();
        }

        private class TestRegionManager : IRegionManager, IRegionCollection
        {
            private readonly Dictionary<string, IRegion> regions = new Dictionary<string, IRegion>();

            /// <summary>
            /// Records "region:ViewType" for each registration; registering creates no view and
            /// leaves the region unchanged.
            /// </summary>
            public List<string> Registered { get; } = new List<string>();

            /// <summary>
            /// The manager is its own region collection, so Regions.Add and Regions[name] use the
            /// same dictionary.
            /// </summary>
            public IRegionCollection Regions => this;

            public IRegion this[string regionName] => this.regions[regionName];

            public IRegionManager RegisterViewWithRegion(string regionName, Type viewType)
            {
                this.Registered.Add(regionName + ":" + viewType.Name);
                return this;
            }

            /// <summary>
            /// Source names become relative URIs, whose original string the journal keeps; an
            /// unknown region name throws KeyNotFoundException.
            /// </summary>
            public void RequestNavigate(string regionName, string source, Action<NavigationResult> navigationCallback, NavigationParameters navigationParameters)
                => this.regions[regionName].NavigationService.RequestNavigate(new Uri(source, UriKind.Relative), navigationCallback, navigationParameters);

            public bool ContainsRegionWithName(string regionName) => this.regions.ContainsKey(regionName);

            /// <summary>
            /// Dictionary.Add throws on a duplicate name, so each region name can be added once per
            /// manager.
            /// </summary>
            public void Add(IRegion region) => this.regions.Add(region.Name, region);

            public IEnumerator<IRegion> GetEnumerator() => this.regions.Values.GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();
        }

        private class TestLocator : ServiceLocatorImplBase
        {
            private readonly Dictionary<Type, object> services;

            private readonly Dictionary<string, Func<object>> views;

            public TestLocator(Dictionary<Type, object> services, Dictionary<string, Func<object>> views)
            {
                this.services = services;
                this.views = views;
            }

            protected override object DoGetInstance(Type serviceType, string key)
            {
                // Keyed requests are view lookups by target name; each call runs the factory, so
                // every navigation gets a new view object.
                if (key != null)
                {
                    // An unknown key throws ActivationException, and that is how a missing view
                    // reaches the navigation result as an error.
                    return this.views.TryGetValue(key, out Func<object> create) ? create() : throw new ActivationException($"No view '{key}'.");
                }

                return this.services[serviceType];
            }

            /// <summary>
            /// Always one instance; an unregistered type throws instead of giving an empty
            /// sequence.
            /// </summary>
            protected override IEnumerable<object> DoGetAllInstances(Type serviceType) => new[] { this.services[serviceType] };
        }
    }
}
