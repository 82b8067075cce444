/*
 * Runs a product's bootstrapper executable, waits for it to finish and returns its exit code,
 * adding --verbose when the verbose command-line flag is set. A missing bootstrapper file raises
 * FileNotFoundException. A launch exception is logged and rethrown wrapped. A null process handle
 * yields -99.
 */
using System;
using System.Diagnostics;
using System.IO;
using Tornetec.SetupGen.Logging;
using torneTec.SetupGen.MasterSetup.Base.CmdLine;
using torneTec.SetupGen.MasterSetup.Core.Entities;

namespace torneTec.SetupGen.MasterSetup.Main.Execute
{
    public static class BootStrapper
    {
        public static int RunBootStrapper(DsProduct product)
        {
            const int errorCode = -99;

            if (File.Exists(product.ProductDvdBsFullName))
            {
                ProcessStartInfo startInfo = new()
                {
                    UseShellExecute = false
                };

                // UseShellExecute must stay false here, because .NET applies EnvironmentVariables
                // to the child process only when the shell is not used.
                startInfo.EnvironmentVariables["SEE_MASK_NOZONECHECKS"] = "1";

                startInfo.FileName = product.ProductDvdBsFullName;

                if (MsCmdLineStates.VerboseCmd)
                {
                    startInfo.Arguments = product.ProductDvdBootStrapperArgs + " --verbose";
                }
                else
                {
                    startInfo.Arguments = product.ProductDvdBootStrapperArgs;
                }

                try
                {
                    Logger.Instance.LogTraceMessage("Executing FileName: <" + startInfo.FileName + ">");
                    Logger.Instance.LogTraceMessage("Commandline Arguments: <" + startInfo.Arguments + ">");

                    using (Process exeProcess = Process.Start(startInfo))
                    {
                        if (exeProcess != null)
                        {
                            // Blocks with no timeout, so the caller gets the real exit code and is
                            // held up for as long as the bootstrapper runs.
                            exeProcess.WaitForExit();

                            // Retrieve the app's exit code
                            return exeProcess.ExitCode;
                        }
                        
                        Logger.Instance.LogErrorMessage("Could not to create process for: " + startInfo.FileName);
                        return errorCode;
                    }
                }
                catch (Exception ex)
                {
                    Logger.Instance.LogErrorMessage("Could not create process for: " + startInfo.FileName + " Reason: " + ex.Message);
                    // The original exception is kept as the inner exception. No error code is
                    // returned on this path, so callers must catch it.
                    throw new Exception("Could not execute of BootStrapper: <" + startInfo.FileName + ">", ex);
                }
            }

            throw new FileNotFoundException("BootStrapper not found : <" + product.ProductDvdBsFullName + ">");
        }
    }
}
