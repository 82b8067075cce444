/*
 * Starts the application and drives it from startup to exit. OnStartup builds the message handler,
 * dialog service and message wrapper. It then shows the disclaimer if the stored setting asks for
 * it, builds the main window, help manager and splash screen, and waits for the splash model's
 * success or failure event. On success, model_InitializationSucceeded makes the workspace window
 * the main window and runs the platform search in a modal progress window. Until then ShutdownMode
 * is OnExplicitShutdown, so closing the disclaimer or splash ends the process only through the
 * explicit Shutdown calls. OnExit disposes the message objects only when setup completed, then
 * disposes the Workspace singleton.
 */
using System;
using System.Linq;
using System.Windows;
using torneTec.Common.MessageHandler;
using System.Resources;
using torneTec.FirmwareManager.Gui.Messages;
using torneTec.Common.MessageHandler.MessageWrapper;
using torneTec.Common.MessageHandlerInterfaces;
using torneTec.Common.Configuration;
using torneTec.Common.MessageDialog;
using torneTec.Common.MessageDialogInterfaces;
using torneTec.FirmwareManager.Gui.Utils;
using torneTec.PlatformManagement.Foundation.Internal;
using torneTec.InterfaceDefinitions.PlatformManagement.Internal;
using torneTec.FirmwareManager.Gui.Properties;
using torneTec.Platform;
using torneTec.FirmwareManager.Gui.Views;
using torneTec.PlatformManagement.BasicControls.ViewModels;
using torneTec.PlatformManagement.Foundation;
using torneTec.Common;
using torneTec.FirmwareManager.Gui.Models;
using torneTec.PlatformManagement.BasicControls.Views;
using System.Windows.Interop;
using torneTec.PlatformManagement.Coordinator.Public;

namespace torneTec.FirmwareManager.Gui
{
	/// <summary>
	/// Interaction logic for App.xaml
	/// </summary>
	public partial class App : Application
	{
		#region Fields

		/// <summary>
		/// Splash view model, assigned only after the disclaimer is accepted; both splash handlers
		/// detach themselves from its events.
		/// </summary>
		private SplashWindowModel _model = null;
		/// <summary>
		/// Set as the last step of the try block in OnStartup, so it is true only if every logging
		/// and dialog setup step succeeded; OnExit relies on it before touching _messageWrapper.
		/// </summary>
		private bool _isInitialized;
		private ComponentServices _componentServices;
		private ManageMessageDialogService _dialogService;
		private EnvironmentAccessor _envAcc;
		private IMessageHandlerAdvanced _messageHandler;
		private MessageWrapper _messageWrapper;
		private HelpManager _helpManager;

		#endregion

		#region Properties

		public EnvironmentAccessor EnvAcc { get => _envAcc; set => _envAcc = value; }
		public IMessageHandlerAdvanced MessageHandler { get => _messageHandler; }
		public MessageWrapper MessageWrapper { get => _messageWrapper; }
		public HelpManager HelpManager { get => _helpManager; }

		#endregion

		#region eventHandler

		/// <summary>
		/// Detaches both handlers so neither runs again, closes the splash and submits the startup
		/// error before an explicit shutdown.
		/// </summary>
		private void model_InitializationFailed(object sender, EventArgs e)
		{
			_model.InitializationFailed -= model_InitializationFailed;
			_model.InitializationSucceeded -= model_InitializationSucceeded;
			_model.View.Close();
			_messageHandler.ProductInfo.DisplayMode = DisplayMode.NoDisplay;
			if (_messageWrapper != null)
			{
				_messageWrapper.Submit(new ErrorInitializePlatformManagement());
			}
			Current.MainWindow = null;
			Shutdown();
		}

		/// <summary>
		/// Called after platform management has inited successfully.
		/// </summary>
		private void model_InitializationSucceeded(object sender, EventArgs e)
		{
			_messageHandler.ProductInfo.DisplayMode = DisplayMode.NoDisplay;
			// unsubscribe from event
			_model.InitializationFailed -= model_InitializationFailed;
			_model.InitializationSucceeded -= model_InitializationSucceeded;
			// Changed here so that, from now on, closing the main window ends the app; MainWindow
			// is reassigned before the splash closes, so closing the splash is not treated as
			// closing the main window.
			Current.ShutdownMode = ShutdownMode.OnMainWindowClose;
			Current.MainWindow = Workspace.Instance.MainWindow;
			_model.View.Close();
			Workspace.Instance.MainWindow.Show();

			// The modal dialog runs StartupCompleted as its background task; a false or null
			// dialog result submits the startup error and shuts down.
			var progress = new ProgressWindow() { Owner = Workspace.Instance.MainWindow, WindowStartupLocation = WindowStartupLocation.CenterOwner };
			ProgressWindowModel viewModel = new ProgressWindowModel(progress);
			viewModel.IsProgressIndeterminate = true;
			viewModel.WindowTitle = "Performing platform search...";
			viewModel.StatusText = "Seeking...";
			viewModel.BackgroundTask = this.StartupCompleted;

			// Execute logic and show result
			bool? res = progress.ShowDialog();
			// A null dialog result counts as failure.
			if (!(res ?? false))
			{
				if (Workspace.Instance.MessageWrapper != null)
				{
					Workspace.Instance.MessageWrapper.Submit(new ErrorInitializePlatformManagement());
				}
				Shutdown();
			}
		}

		/// <summary>
		/// Returns the coordinator's StartupCompleted result, which the progress model uses as the
		/// task outcome; the signature matches ProgressWindowModel.BackgroundTask.
		/// </summary>
		private bool StartupCompleted(Action<double, Tuple<double, string>> progressCallback)
		{
			return Workspace.Instance.PlatformManagementAccess.Coordinator.StartupCompleted();
		}


		#endregion

		#region methods

		/// <summary>
		/// Teardown order: the wrapper is disposed, then the log terminator is written, then the
		/// handler is destroyed. The service unregistration and Workspace disposal run even when
		/// startup failed before the service was registered.
		/// </summary>
		protected override void OnExit(ExitEventArgs e)
		{
			base.OnExit(e);

			if (_isInitialized)
			{
				_messageWrapper.Dispose();
				_messageWrapper = null;
				_messageHandler.ProductInfo.WriteProductLogTerminator(torneTec.FirmwareManager.Gui.Properties.Resources.ComponentName);
				_messageHandler.DestroyMessageHandler();
			}

			_messageHandler = null;
			Workspace.Instance.ServiceProvider.UnregisterService(typeof(IComponentServices).GUID);
			Workspace.Instance.Dispose();
		}

		protected override void OnStartup(StartupEventArgs e)
		{
			base.OnStartup(e);

			// Nullable because it later takes the disclaimer's ShowDialog result; it stays true
			// unless the setup block throws.
			bool? res = true;

			System.Windows.Forms.Application.EnableVisualStyles();

			var productName = torneTec.FirmwareManager.Gui.Properties.Resources.ProductName;

			// has to be done before resources are initialized
			Current.ShutdownMode = ShutdownMode.OnExplicitShutdown;

			_envAcc = new EnvironmentAccessor();
			MessageHandlerAdvancedFactory fac = new MessageHandlerAdvancedFactory();
			// The message wrapper is initialized with the same three arguments.
			_messageHandler = fac.CreateMessageHandlerAdvanced(6, 1840, productName);
			// Any exception in this block shows its message, sets res to false and leaves
			// _isInitialized false, which leads to Shutdown below.
			try
			{
				// throws if no assembly information exists
				VersionProvider.GetAssemblyInformation();
				_messageHandler.AddResourcePath(_envAcc.ExecutablePath);
				_messageHandler.ProductInfo.SetLogFileDirectory(_envAcc);
				_messageHandler.ProductInfo.SetMetadata("InstallationGuid", _envAcc.InstallationGuid);
				_messageHandler.ProductInfo.SetMetadata("UniqueProductName", _envAcc.ProductName);
				_messageHandler.ProductInfo.ReadConfiguration(_envAcc.ReadSettingsGlobal);

				// always check the logging, thereby you can send information in any case
				_messageHandler.ProductInfo.Logging = true;

				_messageHandler.ProductInfo.DisplayMode = DisplayMode.NoDisplay;
				_messageHandler.ProductInfo.ProductName = productName;

				// Message-handler initialized, now initialize dialog-service
				_dialogService = new ManageMessageDialogService(_messageHandler);
				_dialogService.ReadConfiguration(_envAcc.ReadSettingsGlobal);
				_dialogService.ReadSettings(_envAcc.ReadSettings);

				// MessageWrapper for messages
				_messageWrapper = new MessageWrapper();
				_messageWrapper.Initialize(6, 1840, productName);

				// Log action
				_messageWrapper.Submit(new InfoFwMgrStarting());

				_isInitialized = true;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
				res = false;
			}

			if (res ?? false)
			{
				Workspace.Instance.MessageHandler = MessageHandler;
				Workspace.Instance.DialogService = _dialogService;

				// The default of 1 shows the disclaimer when the setting is absent, and any
				// nonzero value counts as true.
				int showDisclaimer = Workspace.Instance.ReadSettings.ReadInt32("FirmwareManager\\Settings", "ShowDisclaimer", 1);
				if (Convert.ToBoolean(showDisclaimer))
				{
					Disclaimer disclaimer = new Disclaimer();
					// disclaimer is always shown in the middle of a screen
					disclaimer.WindowStartupLocation = WindowStartupLocation.CenterScreen;

					DisclaimerModel disclaimerModel = new DisclaimerModel(disclaimer);
					disclaimerModel.AcceptText = torneTec.FirmwareManager.Gui.Properties.Resources.TextAccept;
					disclaimerModel.IsDeclineVisible = true;

					// Declining or closing the dialog yields false or null, which takes the
					// shutdown branch below.
					res = disclaimer.ShowDialog();
					// The checkbox state is written back whether the user accepts or declines, so
					// it governs the next start.
					showDisclaimer = Convert.ToInt32(disclaimerModel.ShowDisclaimer);
					Workspace.Instance.WriteSettings.WriteInt32("FirmwareManager\\Settings", "ShowDisclaimer", showDisclaimer);
				}

				if (res ?? false)
				{
					// show main window on startup
					MainWindow mainWnd = new MainWindow();
					Workspace.Instance.SetView(mainWnd);

					// create ComponentServices
					_componentServices = new ComponentServices(mainWnd);
					// For backward compatibility: If someone searches for IComponentServices we'll return the WPF based implementation here
					Workspace.Instance.ServiceProvider.RegisterService(_componentServices, typeof(IComponentServices).GUID);

					// Create and show splashscreen
					SplashWindow win = new SplashWindow();
					// The splash stays MainWindow only until model_InitializationSucceeded
					// replaces it with the workspace window.
					Current.MainWindow = win; // HINT: This statement will paint the splashscreen in the middle of the screen

					// set the message wrapper handle on the splashwindow
					_messageWrapper.SetParentWindowHandle1(new WindowInteropHelper(win).Handle);

					// need to create Help-Manager here
					_helpManager = new HelpManager("FirmwareManager", _messageWrapper, mainWnd);
					Workspace.Instance.HelpManager = _helpManager;

					_model = new SplashWindowModel(win);
					_model.StatusText = torneTec.FirmwareManager.Gui.Properties.Resources.TextInitializing;
					// Exactly one of these handlers is expected to end the splash phase; each one
					// unsubscribes both.
					_model.InitializationSucceeded += model_InitializationSucceeded;
					_model.InitializationFailed += model_InitializationFailed;

					// execute seek-process, after window is drawn
					_messageHandler.ProductInfo.DisplayMode = DisplayMode.MessageDialog;
					win.Show();
				}
				else
				{
					// disclaimer, cancel button pressed, exit application
					Current.MainWindow = null;
					// An explicit call is required because ShutdownMode is still
					// OnExplicitShutdown.
					Shutdown();
				}
			}
			else
			{
				// initialization failed, exit application
				Shutdown();
			}
		}


		#endregion
	}
}
