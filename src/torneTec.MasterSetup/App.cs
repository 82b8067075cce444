/*
 * Runs the start and end of the setup program as a WPF application. OnStartup sets culture,
 * logging and a named mutex, rejects a second exclusive instance, then loads the session on a
 * background task and sends dialogs and shutdowns back to the UI thread through the Dispatcher.
 * Once the session is loaded, a tray icon is built whose Abort item and tooltip follow the
 * DialogConnector events handled below. OnExit hides that icon, may uninstall, settles the exit
 * code, logs it and may shut down or reboot the machine before releasing the mutex. MsResult
 * carries the result: 0 on success, 1, 2 for counted errors and 3 for failed loading.
 */
using torneTec.SetupGen.MasterSetup.Base.CmdLine;
using torneTec.SetupGen.MasterSetup.Base.Interfaces;
using torneTec.SetupGen.MasterSetup.Commands;
using torneTec.SetupGen.MasterSetup.Content;
using torneTec.SetupGen.MasterSetup.Core.Entities;
using torneTec.SetupGen.MasterSetup.DialogConfiguration;
using torneTec.SetupGen.MasterSetup.Helper;
using torneTec.SetupGen.MasterSetup.Helper.Errors;
using torneTec.SetupGen.MasterSetup.Helper.Exceptions;
using torneTec.SetupGen.MasterSetup.Helper.Extensions;
using torneTec.SetupGen.MasterSetup.Helper.LogFiles;
using torneTec.SetupGen.MasterSetup.Main.Session;
using torneTec.SetupGen.MasterSetup.Pages;
using torneTec.SetupGen.MasterSetup.Properties;
using torneTec.SetupGen.MasterSetup.ViewModels;
using torneTec.SetupGen.Helpers.Processes;
using torneTec.SetupGen.Helpers.SystemRestart;
using torneTec.SetupGen.MasterSetup.Helper.Dialog;
using Tornetec.SetupGen.Logging;
using FirstFloor.ModernUI.Windows.Controls;
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace torneTec.SetupGen.MasterSetup
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Named mutex shared across processes; created in OnStartup and released either on the
        /// early return or at the end of OnExit, and only when this process owns it.
        /// </summary>
        private static Mutex _mutex;
        /// <summary>
        /// True only when this process created the mutex and so owns it; ReleaseMutex is called
        /// only then.
        /// </summary>
        internal bool hasHandle;
        /// <summary>
        /// The session from MasterSetupSession.Instance; it stays null if creating the mutex
        /// throws, which is why OnExit checks it.
        /// </summary>
        internal IMasterSetupSession ms;

        /// <summary>
        /// Tray icon created by SetNotifyIcon; it stays null until that runs, so OnExit checks it
        /// before hiding it.
        /// </summary>
        internal static System.Windows.Forms.NotifyIcon NotifyIcon { get; set; }

        /// <summary>The program's texts (WPF's Application.Resources is not used).</summary>
        private new class Resources : Properties.Resources { }

        /// <summary>
        /// True when the parent process name contains "torneTec.MasterSetup". Such a child may run
        /// next to its parent and keeps its tray icon hidden.
        /// </summary>
        internal static bool cascadedCall { get; set; }

        /// <summary>
        /// The running instance, set at the start of OnStartup; the static SetNotifyIcon uses it to
        /// hook up the instance handlers.
        /// </summary>
        public static App Obj { get; set; }

        /// <summary>
        /// Process result: 0 by default, 1 when another exclusive instance runs, the screen is too
        /// small or startup throws, 2 when errors were counted, 3 when loading the session fails.
        /// OnExit passes it to Shutdown.
        /// </summary>
        internal static int MsResult { get; set; }

        protected override void OnStartup(StartupEventArgs e)
        {
            AppDomain.CurrentDomain.UnhandledException += MsExceptions.HandleUnknownException;
            Obj = this;
            // Only critical data binding problems are traced.
            PresentationTraceSources.DataBindingSource.Switch.Level = SourceLevels.Critical;
            // Cancelling SessionEnding keeps a Windows logoff or shutdown request from ending the
            // setup while it runs.
            SessionEnding += delegate (object sender, SessionEndingCancelEventArgs ev) { ev.Cancel = true; };
            // The same temp folder that Application_DispatcherUnhandledException writes its log
            // to.
            DsBasicInformation.CurrentLogPath = Path.Combine(Path.GetTempPath(), "torneTecMasterSetup");
            base.OnStartup(e);
            MsResult = 0;
            // en-US for both cultures on the UI thread, so formatting and resource lookups do not
            // depend on the machine's locale.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US", false);
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US", false);

            // Start the log file in its default location
            DsLogFile.InitLogfile(Path.Combine(DsBasicInformation.CurrentLogPath, "torneTec_MasterSetup.log"));

            // Without parent process information the run counts as not cascaded.
            if (DsParentProcess.CurrentParentProcess == null)
            {
                cascadedCall = false;
                Logger.Instance.LogTraceMessage("No parent process information found.");
            }
            else
            {
                cascadedCall = DsParentProcess.CurrentParentProcess.ProcessName.Contains("torneTec.MasterSetup");
            }

            try
            {
                // With initiallyOwned true, createdNew also tells whether this thread got
                // ownership; a second process sees false and does not own the mutex.
                _mutex = new Mutex(true, "torneTec_MasterSetup_2", out var createdNew);
                hasHandle = createdNew;
                ms = MasterSetupSession.Instance;

                // A second instance is rejected only when the session is exclusive and the parent
                // is not another master setup; a cascaded child may run while the mutex is held.
                if (ms.IsExclusive && !createdNew && !cascadedCall)
                {
                    DsErrorState.IncrementErrorCount();
                    if (!MsCmdLineStates.Unattended)
                    {
                        // Pattern used throughout: act directly when already on the dispatcher
                        // thread, otherwise marshal with Dispatcher.Invoke, which blocks until the
                        // delegate has run. Release.ThreadedOnSessionLoadedCancelled(false) is
                        // called before every error dialog in OnStartup.
                        if (Dispatcher.Thread.Equals(Thread.CurrentThread))
                        {
                            Release.ThreadedOnSessionLoadedCancelled(false);
                            ModernDialog.ShowMessage(Resources.Master_Setup_is_allready_running, Resources.torneTec_Master_Setup, MessageBoxButton.OK);
                        }
                        else
                        {
                            Dispatcher.Invoke(() =>
                            {
                                Release.ThreadedOnSessionLoadedCancelled(false);
                                ModernDialog.ShowMessage(Resources.Master_Setup_is_allready_running, Resources.torneTec_Master_Setup, MessageBoxButton.OK);
                            });
                        }
                    }

                    MsResult = 1;
                    // Releases the ownership requested above, if it was granted. The startup path
                    // then returns without loading the session.
                    if (hasHandle)
                    {
                        _mutex.ReleaseMutex();
                    }
                    // Leaves without loading the session or starting the loading task.
                    return;
                }

                // Registered before the loading task starts. After the load it builds the tray
                // icon and then checks the desktop size.
                DialogConnector.Obj.SessionLoaded += delegate
                {
                    SetNotifyIcon();

                    // Check for minimum screen resolution
                    if (!MsCmdLineStates.Unattended && MainWindow != null)
                    {
                        var mainWindow = (MainWindow)MainWindow;
                        // Minimum is 1024 by 768: a 1280 by 720 desktop fails because 720 < 768,
                        // while 1024 by 768 passes.
                        if (mainWindow.StartupDesktopResHeight < 768 ||
                            mainWindow.StartupDesktopResWidth < 1024)
                        {
                            DsErrorState.IncrementErrorCount();
                            var errMsg = string.Format(
                                        Resources.Screen_resolution_to_small,
                                        DialogConnector.Obj.ItemNamePlural);

                            Logger.Instance.LogErrorMessage(errMsg);

                            if (!MsCmdLineStates.Unattended)
                            {
                                if (Dispatcher.Thread.Equals(Thread.CurrentThread))
                                {
                                    Release.ThreadedOnSessionLoadedCancelled(false);
                                    ModernDialog.ShowMessage(errMsg, Resources.torneTec_Master_Setup, MessageBoxButton.OK);
                                }
                                else
                                {
                                    Dispatcher.Invoke(() =>
                                    {
                                        Release.ThreadedOnSessionLoadedCancelled(false);
                                        ModernDialog.ShowMessage(errMsg, Resources.torneTec_Master_Setup, MessageBoxButton.OK);
                                    });
                                }
                            }

                            MsResult = 1;
                            DsErrorState.IncrementErrorCount();
                            // The handler may run on a worker thread, so Shutdown is marshalled to
                            // the dispatcher when needed.
                            if (Dispatcher.Thread.Equals(Thread.CurrentThread))
                            {
                                Application.Current.Shutdown(1);
                            }
                            else
                            {
                                Dispatcher.Invoke(() => { Application.Current.Shutdown(1); });
                            }
                        }
                    }
                };

                // start loading of MS asynchronously
                var t = new Task(() =>
                {
                    // Runs on a thread-pool thread, so every dialog and Shutdown below takes the
                    // Dispatcher.Invoke branch.
                    var res = false;

                    // A StartUp result of -1 or less skips MasterSetupMain and is treated as a
                    // failed load; 0 or more goes on.
                    if (ms.StartUp() > -1)
                    {
                        res = ms.MasterSetupMain();
                        // The loaded event is raised only after MasterSetupMain succeeds.
                        if (res) ms.TriggerRaiseInstallSessionLoaded();
                    }

                    if (!res)
                    {
                        DsErrorState.IncrementErrorCount();
                        Logger.Instance.LogErrorMessage(Resources.OnStartup_Errors + " " + DsBasicInformation.CurrentLogPath);
                        var errMsg = Resources.OnStartup_Errors_ln;
                        // If an error message is defined, then show this.
                        if (!string.IsNullOrEmpty(DsErrorState.Message))
                        {
                            errMsg = DsErrorState.Message;
                            DsErrorState.ClearMessage();
                        }

                        if (!MsCmdLineStates.Unattended)
                        {
                            if (Dispatcher.Thread.Equals(Thread.CurrentThread))
                            {
                                Release.ThreadedOnSessionLoadedCancelled(false);
                                DsModernDialog.ShowMessage(errMsg, DsBasicInformation.CurrentLogPath, Resources.torneTec_Master_Setup, MessageBoxButton.OK);
                            }
                            else
                            {
                                Dispatcher.Invoke(() =>
                                {
                                    Release.ThreadedOnSessionLoadedCancelled(false);
                                    DsModernDialog.ShowMessage(errMsg, DsBasicInformation.CurrentLogPath, Resources.torneTec_Master_Setup, MessageBoxButton.OK);
                                });
                            }
                        }

                        // Failed load: result 3, and because Shutdown also gets 3, OnExit keeps 3
                        // as the exit code.
                        MsResult = 3;
                        DsErrorState.IncrementErrorCount();
                        if (Dispatcher.Thread.Equals(Thread.CurrentThread))
                        {
                            Current?.Shutdown(3);
                        }
                        else
                        {
                            Dispatcher.Invoke(() => { Current?.Shutdown(3); });
                        }

                        return;
                    }

                    // The load succeeded but errors were counted along the way: result 2, while
                    // the program keeps running.
                    if (DsErrorState.ErrorCount > 0)
                    {
                        MsResult = 2;
                    }

                    // Unattended runs start the installation right away on this task and shut down
                    // with exit code 0 once Start returns; OnExit then turns any counted errors
                    // into result 2.
                    if (MsCmdLineStates.Unattended)
                    {
                        DialogConnector.Obj.Start();
                        if (Dispatcher.Thread.Equals(Thread.CurrentThread))
                        {
                            Current?.Shutdown();
                        }
                        else
                        {
                            Dispatcher.Invoke(() => { Current?.Shutdown(); });
                        }
                    }
                });

                // Started without waiting, so OnStartup returns and the dispatcher keeps running
                // while the session loads.
                t.Start();
            }
            catch (Exception ex)
            {
                // The log file may not exist yet when startup fails early; the same messages then
                // go to FallBackLogger as plain text.
                if (Logger.Instance.LogFile != null)
                {
                    Logger.Instance.LogErrorMessage(Resources.Error_in_Startup, ex.Message);
                    Logger.Instance.LogErrorMessage(Resources.Stack_trace, Logger.Instance.GetFullStackTrace(ex));
                    Logger.Instance.LogErrorMessage(Resources.OnStartup_Errors + " " + DsBasicInformation.CurrentLogPath);
                }
                else
                {
                    FallBackLogger.LogPlainText(string.Format(Resources.Error_in_Startup, ex.Message));
                    FallBackLogger.LogPlainText(string.Format(Resources.Stack_trace, Logger.Instance.GetFullStackTrace(ex)));
                    FallBackLogger.LogPlainText(string.Format(Resources.OnStartup_Errors + " " + DsBasicInformation.CurrentLogPath));
                }
                // Error message
                if (!MsCmdLineStates.Unattended)
                {
                    if (Dispatcher.Thread.Equals(Thread.CurrentThread))
                    {
                        Release.ThreadedOnSessionLoadedCancelled(false);
                        DsModernDialog.ShowMessage(Resources.OnStartup_Errors_ln, DsBasicInformation.CurrentLogPath, Resources.torneTec_Master_Setup, MessageBoxButton.OK);
                    }
                    else
                    {
                        Dispatcher.Invoke(() =>
                        {
                            Release.ThreadedOnSessionLoadedCancelled(false);
                            DsModernDialog.ShowMessage(Resources.OnStartup_Errors_ln, DsBasicInformation.CurrentLogPath, Resources.torneTec_Master_Setup, MessageBoxButton.OK);
                        });
                    }
                }

                // OnExit takes the nonzero exit code from Shutdown(3) over MsResult, so the result
                // reported at exit is 3.
                MsResult = 1;
                // Exit application
                Application.Current.Shutdown(3);
            }
        }

        /// <summary>
        /// Builds the tray icon from the embedded icon resource; without that resource the program
        /// counts an error and shuts down with 3. It is called from the SessionLoaded handler,
        /// which may run off the UI thread, so that shutdown goes through Obj.Dispatcher.Invoke.
        /// </summary>
        internal static void SetNotifyIcon()
        {
            AppDomain.CurrentDomain.UnhandledException += MsExceptions.HandleUnknownException;
            NotifyIcon = new System.Windows.Forms.NotifyIcon();

            // get icon from resource
            var streamResourceInfo = Application.GetResourceStream(new Uri("pack://application:,,,/Resources/_RC_Tool_B20BX.ico"));
            // A missing resource info or stream leads to the error branch below.
            var stream = streamResourceInfo?.Stream;

            if (stream != null)
            {
                NotifyIcon.Icon = new System.Drawing.Icon(stream);

                // Cascaded children keep their icon hidden, so only the parent's icon shows.
                if (!cascadedCall)
                {
                    NotifyIcon.Visible = true;
                }

                NotifyIcon.SetLongText(Resources.torneTec_setup_is_running);

                var contexMenu = new System.Windows.Forms.ContextMenu();

                // The only menu item, Abort, sits at index 0, which OnDisableAbort addresses
                // directly.
                contexMenu.MenuItems.Add(Resources.Abort, Obj.OnNotifyIconAbortClick);

                NotifyIcon.ContextMenu = contexMenu;
                // Double-click brings the main window back only in interactive runs.
                if (!MsCmdLineStates.Unattended)
                {
                    NotifyIcon.DoubleClick +=
                        delegate
                        {
                            if (MasterSetup.MainWindow.Obj != null)
                            {
                                MasterSetup.MainWindow.Obj.Show();
                                MasterSetup.MainWindow.Obj.WindowState = WindowState.Normal;
                                MasterSetup.MainWindow.Obj.Activate();
                            }
                        };
                }
                // These handlers keep the Abort item and the tooltip in step with the
                // installation.
                DialogConnector.Obj.DisableAbort += Obj.OnDisableAbort;
                DialogConnector.Obj.InstallationStepDescriptionChanged += Obj.OnInstallationStepDescriptionChanged;
                DialogConnector.Obj.InstallationFinished += Obj.OnInstallationFinished;
            }
            else
            {
                DsErrorState.IncrementErrorCount();
                FallBackLogger.LogPlainText(string.Format(Resources.Icon_Path_not_found, "pack://application:,,,/Resources/_RC_Tool_B20BX.ico"));
                FallBackLogger.LogPlainText(Resources.torneTec_Setup_aborts);

                Obj.Dispatcher.Invoke(() => { Application.Current.Shutdown(3); });
            }
        }

        /// <summary>
        /// args.Value is a bool and true disables Abort. The item is enabled only when Value is
        /// false and the installation is not aborted; for example Value false with
        /// InstallationAborted true leaves it disabled.
        /// </summary>
        private void OnDisableAbort(object sender, Base.Events.ValueEventArgs args)
        {
            AppDomain.CurrentDomain.UnhandledException += MsExceptions.HandleUnknownException;
            if (Dispatcher.Thread.Equals(Thread.CurrentThread))
            {
                NotifyIcon.ContextMenu.MenuItems[0].Enabled = !(bool)args.Value &&
                                                              !DialogConnector.Obj.InstallationAborted;

                // When this runs on the UI thread and abort is being disabled, any open
                // DsModernDialog is closed as well.
                if ((bool)args.Value && DsModernDialog.Dialog != null)
                {
                    DsModernDialog.Dialog.Close();
                }
            }
            else
            {
                Dispatcher.Invoke(() =>
                {
                    NotifyIcon.ContextMenu.MenuItems[0].Enabled = !(bool)args.Value && !DialogConnector.Obj.InstallationAborted;
                });
            }
        }

        /// <summary>
        /// Abort from the tray acts like the main window's close button.
        /// </summary>
        private void OnNotifyIconAbortClick(object sender, EventArgs eventArgs)
        {
            AppDomain.CurrentDomain.UnhandledException += MsExceptions.HandleUnknownException;
            // If the close button is visible, we execute the code behind.
            // Underlying view models are updated by binding updates.
            if (MasterSetup.MainWindow.CloseButton != null && MasterSetup.MainWindow.CloseButton.IsEnabled)
            {
                MasterSetup.MainWindow.CloseButton.Command.Execute(null);
            }
            else
            {
                // When the button is missing or disabled, a new CloseButtonCommand built from the
                // installation-started and unattended flags runs instead.
                var commandHandler = new CloseButtonCommand(
                  DialogConnector.Obj.InstallationStarted, MsCmdLineStates.Unattended);
                commandHandler.Execute(null);
            }
        }

        /// <summary>
        /// Puts each new step description into the tooltip through the informs text, on the UI
        /// thread.
        /// </summary>
        private void OnInstallationStepDescriptionChanged(object sender, Base.Events.ValueEventArgs e)
        {
            AppDomain.CurrentDomain.UnhandledException += MsExceptions.HandleUnknownException;
            if (Dispatcher.Thread.Equals(Thread.CurrentThread))
            {
                NotifyIcon.SetLongText(string.Format(Resources.A_torneTec_setup_informs, e.Value));
            }
            else
            {
                Dispatcher.Invoke(() =>
                {
                    NotifyIcon.SetLongText(string.Format(Resources.A_torneTec_setup_informs, e.Value));
                });
            }
        }

        /// <summary>
        /// Holds ContentBase.LockHandle while it stores e.Value as the finish state and sets the
        /// tooltip to the finish message, on the UI thread. The state is stored before the message
        /// is built.
        /// </summary>
        protected void OnInstallationFinished(object sender, Base.Events.ValueEventArgs e)
        {
            AppDomain.CurrentDomain.UnhandledException += MsExceptions.HandleUnknownException;
            lock (ContentBase.LockHandle)
            {
                if (Dispatcher.Thread.Equals(Thread.CurrentThread))
                {
                    DialogConnector.Obj.FinishState = (Base.Enums.FinishStateEnum)e.Value;
                    NotifyIcon.SetLongText(string.Format(Resources.A_torneTec_setup_informs, FinishViewModel.GetMessage(null)));
                }
                else
                {
                    Dispatcher.Invoke(() =>
                    {
                        DialogConnector.Obj.FinishState = (Base.Enums.FinishStateEnum)e.Value;
                        NotifyIcon.SetLongText(string.Format(Resources.A_torneTec_setup_informs, FinishViewModel.GetMessage(null)));
                    });
                }
            }
        }

        /// <summary>
        /// Steps in order: hide the icon, uninstall if allowed, settle the result, log it, shut
        /// down or reboot the machine if requested, and release the mutex last.
        /// </summary>
        protected override void OnExit(ExitEventArgs e)
        {
            AppDomain.CurrentDomain.UnhandledException += MsExceptions.HandleUnknownException;
            Console.WriteLine(Resources.Finishing_torneTec_Master_Setup);
            // Keep this order!
            if (NotifyIcon != null)
            {
                NotifyIcon.Visible = false;
            }

            // Uninstall runs only for an initialized session that allows it; the ARP entry is
            // removed before the setup itself.
            if (ms != null &&
                ms.IsInitialized &&
                ms.CanUninstallMasterSetupAtFinish)
            {
                Console.WriteLine(Resources.Removing_torneTec_Setup);
                ms.RemoveReleaseArp();
                ms.UninstallMasterSetup();
            }

            if (e.ApplicationExitCode != 0)
            {
                // Trust the given exit code
                MsResult = e.ApplicationExitCode;
            }
            else if (DsErrorState.ErrorCount > 0)
            {
                // Or return the general error 
                MsResult = 2;
                // Writes 2 back so the process exit code matches; for example, exit code 0 with
                // three counted errors ends as 2.
                e.ApplicationExitCode = MsResult;
            }

            base.OnExit(e);

            var returnMessage = string.Format(Resources.GlobalReturn, MsResult);
            // Any nonzero result is logged as an error, 0 only as a trace.
            if (MsResult != 0)
            {
                Logger.Instance.LogErrorMessage(returnMessage);
            }
            else
            {
                Logger.Instance.LogTraceMessage(returnMessage);
            }

            DsLogFile.AddLogfiles();
            Console.WriteLine(returnMessage);
            Console.WriteLine();
            Console.Write(Resources.Press_ENTER_to_continue);

            // Shutdown gets the settled result; the machine shutdown or reboot below still runs
            // within this handler.
            Current.Shutdown(MsResult);

            // Machine shutdown needs an initialized session and takes precedence; the reboot
            // depends only on the DialogConnector flag.
            if (ms != null && ms.IsInitialized && ms.CanShutDownMachineAtFinish)
            {
                Console.WriteLine(Resources.Shutting_down);
                WindowsController.InitiateSystemShutdownNow();
            }
            else if (DialogConnector.Obj.RebootSystemOnAppExit)
            {
                Console.WriteLine(Resources.Rebooting_operating_system);
                Console.WriteLine(Resources.Rebooting);
                WindowsController.InitiateSystemRebootNow();
            }

            // Only the owning process releases the mutex.
            if (hasHandle)
            {
                _mutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Last handler for exceptions on the UI thread. It appends UTF-8 text straight to the
        /// default log file without Logger, then reports the file path on standard error.
        /// </summary>
        private void Application_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs args)
        {
            var ex = args.Exception;
            var logPath = Path.Combine(Path.GetTempPath(), "torneTecMasterSetup", "torneTec_MasterSetup.log");
            // The timestamp uses the invariant culture, so the line looks the same on every
            // machine.
            var strErrMsg = DateTime.Now.ToString(CultureInfo.InvariantCulture) + " ERROR torneTec.SetupGen.MasterSetup: Execution ended with error";

            using (TextWriter file = new StreamWriter(logPath, true, Encoding.UTF8))
            {
                file.WriteLine(strErrMsg);

                // Walks the inner-exception chain from the outermost exception in, writing one
                // message, source and stack trace block for each.
                while (ex != null)
                {
                    file.Write("Error message : ");
                    file.WriteLine(ex.Message);
                    file.Write("Error source  : ");
                    file.WriteLine(ex.Source);
                    file.Write("Stack trace   : ");
                    file.WriteLine(ex.StackTrace);

                    ex = ex.InnerException;
                }

                file.WriteLine();
                file.Close();
            }

            Console.Error.WriteLine(strErrMsg);
            Console.Error.WriteLine("See log file \"{0}\" for details", logPath);

            // Marking the exception handled keeps the dispatcher running instead of ending the
            // process.
            args.Handled = true;
        }
    }
}
