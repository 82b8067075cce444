using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using torneTec.SetupGen.MasterSetup.Base.CmdLine;
using torneTec.SetupGen.MasterSetup.Base.Enums;
using torneTec.SetupGen.MasterSetup.Core.Entities;
using torneTec.SetupGen.MasterSetup.DialogConfiguration;
using torneTec.SetupGen.MasterSetup.DialogConfiguration.Export;
using torneTec.SetupGen.MasterSetup.Helper.Errors;
using torneTec.SetupGen.MasterSetup.Helper.LogFiles;
using torneTec.SetupGen.MasterSetup.Main.Session;

namespace torneTec.Tests.MasterSetupEngine.Host
{
    /// <summary>
    /// Test helper: the Linux stand-in for the start of the WPF program 053 (App.OnStartup, which
    /// can't run on Mono): StartUp, MasterSetupMain, the loaded event, and in unattended mode the
    /// dialog connector's Start; prints the session's events; exit codes as the program's: 0 done,
    /// 2 errors counted, 3 session not loaded.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US", false);
            DsLogFile.InitLogfile(Path.Combine(DsBasicInformation.CurrentLogPath, "torneTec_MasterSetup.log"));
            MasterSetupSession session = MasterSetupSession.Instance;
            IDialogConnector connector = DialogConnector.Obj;
            session.InstallSessionLoaded += (s, e) => Console.WriteLine("Loaded: " + session.SessionState);
            connector.InstallationStepDescriptionChanged += (s, e) => Console.WriteLine("Step: " + e.Value);
            connector.InstallationFinished += (s, e) => Console.WriteLine("Finished: " + e.Value);
            session.InstallationSequenceErrorBase += (s, e) => Console.WriteLine("Error: " + e.Value);

            MasterSetupSession.AutoResetEvent.Set(); // as the main window does once it is shown
            if (session.StartUp() < 0 || !session.MasterSetupMain())
            {
                Console.WriteLine("Not loaded: " + DsErrorState.Message);
                return 3;
            }

            session.TriggerRaiseInstallSessionLoaded();
            foreach (var set in connector.ProductSets)
            {
                Console.WriteLine("Set: " + set.UniqueProductSetName + " " + string.Join(",", set.DsProductSetInstances.Select(i => i.SelectionState)));
            }

            if (MsCmdLineStates.Unattended)
            {
                connector.Start();
            }

            // As App.OnExit: the master setup removes itself when the session allows it; the batch
            // file that deletes its folder needs the Windows shell, which isn't here.
            if (session.IsInitialized && session.CanUninstallMasterSetupAtFinish)
            {
                session.RemoveReleaseArp();
                try
                {
                    session.UninstallMasterSetup();
                }
                catch (System.ComponentModel.Win32Exception e)
                {
                    Console.WriteLine("Master setup folder not removed: " + e.Message);
                }
            }

            DsLogFile.AddLogfiles();

            return DsErrorState.ErrorCount > 0 ? 2 : 0;
        }
    }
}
