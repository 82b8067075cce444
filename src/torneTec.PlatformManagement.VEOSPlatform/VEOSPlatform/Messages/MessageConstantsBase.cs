using System;
using torneTec.Common.MessageHandler;

namespace torneTec.PlatformManagement.VEOSPlatform.Messages
{
    /// <summary>
    /// This message is shown if an offline simulation application is running and reference run information are given.
    /// </summary>    
    public class WarningOfflineSimulationApplicationRunning : BaseMessage
    {
        /// <summary>
        /// The five values are added in a fixed order, so callers pass the running application and
        /// its date first, then the platform, then the application to load and its date. Reordering
        /// the AddParameter calls changes which value fills which slot in the shown text.
        /// </summary>
        public WarningOfflineSimulationApplicationRunning(string runningSim, object runningSimDate, object platformName, object simToLoad, object simDateToLoad)
            : base(Severity.Warning)
        {
            // Module name, main module number 6 and submodule number 1842 are the same for every
            // message in this file. Together with MessageCode they identify the message, so
            // changing one of them here detaches this message from the others.
            this.ModuleName = "VEOS";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1842;
            // Codes run from 1 to 33 in this file, each used once. A new message takes the next
            // free number; reusing a code would give two messages the same identity under module 6
            // and submodule 1842.
            this.MessageCode = 1;
            // OkAbort asks the user to choose, so the caller gets an answer before loading over
            // the running application.
            this.DialogFormat = DialogFormat.OkAbort;
            this.AddParameter(runningSim);
            this.AddParameter(runningSimDate);
            this.AddParameter(platformName);
            this.AddParameter(simToLoad);
            this.AddParameter(simDateToLoad);
        }
    }

    /// <summary>
    /// This message is shown if an offline simulation application is loaded.
    /// </summary>    
    public class InfoLoadingOfflineSimulationApplication : BaseMessage
    {
        /// <summary>
        /// The application name is added before the platform name, and callers pass them in that
        /// order.
        /// </summary>
        public InfoLoadingOfflineSimulationApplication(string offsimApp, string platformName)
            : base(Severity.Info)
        {
            this.ModuleName = "VEOS";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1842;
            this.MessageCode = 2;
            // Hide sets this progress notice to be recorded without a dialog, unlike the question
            // messages that need an answer.
            this.DialogFormat = DialogFormat.Hide;
            this.AddParameter(offsimApp);
            this.AddParameter(platformName);
        }
    }

    /// <summary>
    /// This message is shown if an offline simulation application should be unloaded, and if the application is running or not loaded.
    /// </summary>    
    public class QuestionUnloadApplication : BaseMessage
    {
        /// <summary>
        /// The state value tells the user why unloading needs confirmation, for example because the
        /// application is running or is not loaded.
        /// </summary>
        public QuestionUnloadApplication(string applicationName, string applicationState)
            : base(Severity.Question)
        {
            this.ModuleName = "VEOS";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1842;
            this.MessageCode = 3;
            // The user's choice decides whether the unload goes ahead.
            this.DialogFormat = DialogFormat.YesNo;
            this.AddParameter(applicationName);
            this.AddParameter(applicationState);
        }
    }

    /// <summary>
    /// This message is shown if an offline simulation application is reloaded.
    /// </summary>    
    public class QuestReload : BaseMessage
    {
        /// <summary>
        /// Three values are added in the order name, state, platform; the shown text depends on
        /// this order.
        /// </summary>
        public QuestReload(string applicationname, string state, string platformname)
            : base(Severity.Question)
        {
            this.ModuleName = "VEOS";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1842;
            this.MessageCode = 4;
            this.DialogFormat = DialogFormat.YesNo;
            this.AddParameter(applicationname);
            this.AddParameter(state);
            this.AddParameter(platformname);
        }
    }

    /// <summary>
    /// Shows just an info.
    /// </summary>   
    public class InfoUnlocatedOSAOnKernel : BaseMessage
    {
        public InfoUnlocatedOSAOnKernel()
            : base(Severity.Info)
        {
            this.ModuleName = "VEOS";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1842;
            this.MessageCode = 5;
            // Inform shows the message with no choice to make, unlike OkAbort.
            this.DialogFormat = DialogFormat.Inform;
        }
    }

    /// <summary>
    /// Shows just an info if load offline simulation app is cancled.
    /// </summary>   
    public class LoadOffSimAppCancled : BaseMessage
    {
        /// <summary>
        /// If load offline simulation app is cancled.
        /// </summary>
        public LoadOffSimAppCancled()
            : base(Severity.Info)
        {
            this.ModuleName = "VEOS";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1842;
            this.MessageCode = 6;
            this.DialogFormat = DialogFormat.Inform;
        }
    }

    /// <summary>
    /// This message shows an error about unexpected kernel termination.
    /// </summary>
    public class UnexpectedKernlerTermination : BaseMessage
    {
        /// <summary>
        /// Severity is Warning here, so this message is ranked below the Error messages in this
        /// file.
        /// </summary>
        public UnexpectedKernlerTermination()
            : base(Severity.Warning)
        {
            this.ModuleName = "VEOS";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1842;
            this.MessageCode = 7;
            this.DialogFormat = DialogFormat.Inform;
        }
    }

    /// <summary>
    /// If application that should be reloaded was not found.
    /// </summary>
    public class ReloadFailedAppNotFound : BaseMessage
    {
        /// <summary>
        /// The name is added before the path, so the path fills the second slot.
        /// </summary>
        public ReloadFailedAppNotFound(string appName, string appPath)
            : base(Severity.Warning)
        {
            this.ModuleName = "VEOS";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1842;
            this.MessageCode = 8;
            this.DialogFormat = DialogFormat.Inform;
            this.AddParameter(appName);
            this.AddParameter(appPath);
        }
    }

    /// <summary>
    /// If connection with kernel was lost.
    /// </summary>
    public class LostConnectionToKernel : BaseMessage
    {
        /// <summary>
        /// InformViaToast shows this lost-connection notice as a toast instead of a dialog. Code 13
        /// is a separate message with Error severity and Hide.
        /// </summary>
        public LostConnectionToKernel()
            : base(Severity.Info)
        {
            this.ModuleName = "VEOS";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1842;
            this.MessageCode = 9;
            // Changing the display format changes only how the message is shown, not its code or
            // severity.
            this.DialogFormat = DialogFormat.InformViaToast;
        }
    }

    /// <summary>
    /// If there is no registered platform available.
    /// </summary>
    public class NoRegisteredPlatformAvailable : BaseMessage
    {
        public NoRegisteredPlatformAvailable()
            : base(Severity.Error)
        {
            this.ModuleName = "VEOS";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1842;
            this.MessageCode = 10;
            this.DialogFormat = DialogFormat.Inform;
        }
    }

    /// <summary>
    /// If unloading offline simulation app failed.
    /// </summary>
    public class UnloadOffSimAppFailed : BaseMessage
    {
        public UnloadOffSimAppFailed(string platformName)
            : base(Severity.Error)
        {
            this.ModuleName = "VEOS";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1842;
            this.MessageCode = 11;
            this.DialogFormat = DialogFormat.Inform;
            this.AddParameter(platformName);
        }
    }

    /// <summary>
    /// If application could not be loaded to platform.
    /// </summary>
    public class CannotLoadApplicationToPlatform : BaseMessage
    {
        public CannotLoadApplicationToPlatform(string applicationToLoadName, string platform)
            : base(Severity.Error)
        {
            this.ModuleName = "VEOS";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1842;
            this.MessageCode = 12;
            this.DialogFormat = DialogFormat.Inform;
            this.AddParameter(applicationToLoadName);
            this.AddParameter(platform);
        }
    }

    /// <summary>
    /// If connection to VEOS kernel is lost.
    /// </summary>
    public class ConnectionToVeosKernelLost : BaseMessage
    {
        /// <summary>
        /// This message is set to Hide, so it produces no dialog. Code 9 is the separate message
        /// that is shown to the user.
        /// </summary>
        public ConnectionToVeosKernelLost()
            : base(Severity.Error)
        {
            this.ModuleName = "VEOS";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1842;
            this.MessageCode = 13;
            this.DialogFormat = DialogFormat.Hide;
        }
    }

    /// <summary>
    /// If execution of procedure was not possible.
    /// </summary>
    public class UnableToPerformProcedure : BaseMessage
    {
        public UnableToPerformProcedure()
            : base(Severity.Error)
        {
            this.ModuleName = "VEOS";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1842;
            this.MessageCode = 14;
            this.DialogFormat = DialogFormat.Inform;
        }
    }

    /// <summary>
    /// This message shows an error with an unspecified content.
    /// </summary>
    public class UniversalStringError : BaseMessage
    {
        /// <summary>
        /// The only content is the single string passed in, so the caller supplies the whole error
        /// text.
        /// </summary>
        public UniversalStringError(string param1)
            : base(Severity.Error)
        {
            this.ModuleName = "VEOS";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1842;
            this.MessageCode = 15;
            // Hide sets this message to produce no dialog even though its severity is Error.
            this.DialogFormat = DialogFormat.Hide;
            this.AddParameter(param1);
        }
    }

    /// <summary>
    /// If loading offline simulation app failed.
    /// </summary>
    public class LoadOfflineSimulationAppFailed : BaseMessage
    {
        /// <summary>
        /// If loading offline simulation app failed.
        /// </summary>
        public LoadOfflineSimulationAppFailed()
            : base(Severity.Error)
        {
            this.ModuleName = "VEOS";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1842;
            this.MessageCode = 16;
            this.DialogFormat = DialogFormat.Inform;
        }
    }

    /// <summary>
    /// If loading offline simulation app succeeded.
    /// </summary>
    public class InfoLoadingOfflineSimulationApplicationSucceeded : BaseMessage
    {
        /// <summary>
        /// If loading offline simulation app succeeded.
        /// </summary>
        public InfoLoadingOfflineSimulationApplicationSucceeded()
            : base(Severity.Info)
        {
            // The Info messages with codes 17 to 22, 24, 25, 31 and 32 use Hide, so a load,
            // unload, start, stop or pause that runs normally opens no dialogs.
            this.ModuleName = "VEOS";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1842;
            this.MessageCode = 17;
            this.DialogFormat = DialogFormat.Hide;
        }
    }

    /// <summary>
    /// If reloading offline simulation app.
    /// </summary>
    public class InfoReloadingOfflineSimulationApplication : BaseMessage
    {
        /// <summary>
        /// If reloading offline simulation app.
        /// </summary>
        public InfoReloadingOfflineSimulationApplication()
            : base(Severity.Info)
        {
            this.ModuleName = "VEOS";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1842;
            this.MessageCode = 18;
            this.DialogFormat = DialogFormat.Hide;
        }
    }

    /// <summary>
    /// If unloading offline simulation app.
    /// </summary>
    public class InfoUnloadingOfflineSimulationApplication : BaseMessage
    {
        /// <summary>
        /// If unloading offline simulation app.
        /// </summary>
        public InfoUnloadingOfflineSimulationApplication()
            : base(Severity.Info)
        {
            this.ModuleName = "VEOS";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1842;
            this.MessageCode = 19;
            this.DialogFormat = DialogFormat.Hide;
        }
    }

    /// <summary>
    /// If unloading offline simulation app succeeded.
    /// </summary>
    public class InfoUnloadingOfflineSimulationApplicationSucceeded : BaseMessage
    {
        /// <summary>
        /// If unloading offline simulation app succeeded.
        /// </summary>
        public InfoUnloadingOfflineSimulationApplicationSucceeded()
            : base(Severity.Info)
        {
            this.ModuleName = "VEOS";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1842;
            this.MessageCode = 20;
            this.DialogFormat = DialogFormat.Hide;
        }
    }

    /// <summary>
    /// If application is stopped.
    /// </summary>
    public class InfoStoppingApplication : BaseMessage
    {
        /// <summary>
        /// If application is stopped.
        /// </summary>
        public InfoStoppingApplication(string param1)
            : base(Severity.Info)
        {
            this.ModuleName = "VEOS";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1842;
            this.MessageCode = 21;
            this.DialogFormat = DialogFormat.Hide;
            this.AddParameter(param1);
        }
    }

    /// <summary>
    /// If application stopping succeeded.
    /// </summary>
    public class InfoStoppingApplicationSucceeded : BaseMessage
    {
        /// <summary>
        /// If application stopping succeeded.
        /// </summary>
        public InfoStoppingApplicationSucceeded()
            : base(Severity.Info)
        {
            this.ModuleName = "VEOS";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1842;
            this.MessageCode = 22;
            this.DialogFormat = DialogFormat.Hide;
        }
    }

    /// <summary>
    /// If application stopping failed.
    /// </summary>
    public class ErrorStoppingApplicationFailed : BaseMessage
    {
        /// <summary>
        /// If application stopping failed.
        /// </summary>
        public ErrorStoppingApplicationFailed()
            : base(Severity.Error)
        {
            // The failure messages for stop (23), start (26) and pause (33) use Inform, so a
            // failure is shown to the user while the matching progress and success messages stay
            // hidden.
            this.ModuleName = "VEOS";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1842;
            this.MessageCode = 23;
            this.DialogFormat = DialogFormat.Inform;
        }
    }

    /// <summary>
    /// If application starting.
    /// </summary>
    public class InfoStartingApplication : BaseMessage
    {
        /// <summary>
        /// If application starting.
        /// </summary>
        public InfoStartingApplication(string param1)
            : base(Severity.Info)
        {
            this.ModuleName = "VEOS";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1842;
            this.MessageCode = 24;
            this.DialogFormat = DialogFormat.Hide;
            this.AddParameter(param1);
        }
    }

    /// <summary>
    /// If application starting succeeded.
    /// </summary>
    public class InfoStartingApplicationSucceeded : BaseMessage
    {
        /// <summary>
        /// If application starting succeeded.
        /// </summary>
        public InfoStartingApplicationSucceeded()
            : base(Severity.Info)
        {
            this.ModuleName = "VEOS";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1842;
            this.MessageCode = 25;
            this.DialogFormat = DialogFormat.Hide;
        }
    }

    /// <summary>
    /// If application starting failed.
    /// </summary>
    public class ErrorStartingApplicationFailed : BaseMessage
    {
        /// <summary>
        /// If application starting failed.
        /// </summary>
        public ErrorStartingApplicationFailed()
            : base(Severity.Error)
        {
            this.ModuleName = "VEOS";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1842;
            this.MessageCode = 26;
            this.DialogFormat = DialogFormat.Inform;
        }
    }

    /// <summary>
    /// If the extention of the VEOS file was wrong.
    /// </summary>
    public class ErrorWrongFileExtension : BaseMessage
    {
        /// <summary>
        /// If the extention of the VEOS file was wrong.
        /// </summary>
        public ErrorWrongFileExtension()
            : base(Severity.Error)
        {
            this.ModuleName = "VEOS";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1842;
            this.MessageCode = 27;
            this.DialogFormat = DialogFormat.Inform;
        }
    }

    /// <summary>
    /// If the connection with the kernel failed.
    /// </summary>
    public class ErrorConnectToKernel : BaseMessage
    {
        /// <summary>
        /// If the connection with the kernel failed.
        /// </summary>
        public ErrorConnectToKernel()
            : base(Severity.Error)
        {
            this.ModuleName = "VEOS";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1842;
            this.MessageCode = 28;
            this.DialogFormat = DialogFormat.Inform;
        }
    }

    /// <summary>
    /// If the parent is disconnected.
    /// </summary>
    public class ParentDisconnected : BaseMessage
    {
        /// <summary>
        /// If the parent is disconnected.
        /// </summary>
        public ParentDisconnected()
            : base(Severity.Warning)
        {
            this.ModuleName = "VEOS";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1842;
            this.MessageCode = 29;
            this.DialogFormat = DialogFormat.Inform;
        }
    }

    /// <summary>
    /// If an unexpected exception occurred.
    /// </summary>
    public class UnexpectedException : BaseMessage
    {
        /// <summary>
        /// If an unexpected exception occurred.
        /// </summary>
        public UnexpectedException(string param1)
            : base(Severity.Warning)
        {
            // InformViaStatusLine shows the exception text in the status line instead of a dialog.
            // The severity is Warning, not Error.
            this.ModuleName = "VEOS";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1842;
            this.MessageCode = 30;
            this.DialogFormat = DialogFormat.InformViaStatusLine;
            this.AddParameter(param1);
        }
    }

    /// <summary>
    /// If application pausing.
    /// </summary>
    public class InfoPausingApplication : BaseMessage
    {
        /// <summary>
        /// If application pausing.
        /// </summary>
        public InfoPausingApplication(Object param1)
            : base(Severity.Info)
        {
            this.ModuleName = "VEOS";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1842;
            this.MessageCode = 31;
            this.DialogFormat = DialogFormat.Hide;
            this.AddParameter(param1);
        }
    }

    /// <summary>
    /// If application pausing succeeded.
    /// </summary>
    public class InfoPausingApplicationSucceeded : BaseMessage
    {
        /// <summary>
        /// If application pausing succeeded.
        /// </summary>
        public InfoPausingApplicationSucceeded()
            : base(Severity.Info)
        {
            this.ModuleName = "VEOS";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1842;
            this.MessageCode = 32;
            this.DialogFormat = DialogFormat.Hide;
        }
    }

    /// <summary>
    /// If applicaion pausing failed.
    /// </summary>
    public class ErrorPausingApplicationFailed : BaseMessage
    {
        /// <summary>
        /// If application pausing failed.
        /// </summary>
        public ErrorPausingApplicationFailed()
            : base(Severity.Error)
        {
            this.ModuleName = "VEOS";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1842;
            this.MessageCode = 33;
            this.DialogFormat = DialogFormat.Inform;
        }
    }
}
