/*
 * Runs an external command with its output and error streams redirected, waits for it with a
 * timeout, and returns the exit code, output text and error text as a Triple. The ISteerer
 * supplies the working directory and timeout through Query and receives Trace and Error messages.
 * It also gets a final logExecuteCommand query with the process and both texts.
 * RunWithRespondingApplication runs a delegate on its own thread while pumping the Windows Forms
 * message loop.
 */
using System;

using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.FundamentalTypes;
using System.Text;
using System.Diagnostics;
using System.IO;

namespace torneTec.Common.Foundation.BasicDataStructures.Misc
{
    public static class ProcessHelper
    {
        public static Triple<int, string, string> ExecuteCommand(ISteerer steerer,
            string cmd, string args)
        {
            // Default rule: only exit code 0 counts as success, and any other code is reported
            // through steerer.Error.
            return ExecuteCommand(steerer, cmd, args, (rC) => rC == 0);
        }

        public static Triple<int, string, string> ExecuteCommand(ISteerer steerer,
            string cmd, string args, Functor<int,bool> isExitCodeAllowedFunctor)
        {
            var processInfo = new ProcessStartInfo();
            processInfo.CreateNoWindow = true;

            // The working directory is applied only when the query yields a DirectoryInfo for an
            // existing directory; otherwise the child process inherits the current one.
            var wD = steerer.Query("WorkingDirectory") as DirectoryInfo;
            if ((wD != null) && wD.Exists)
                processInfo.WorkingDirectory = wD.FullName;

            processInfo.RedirectStandardError = true;

            processInfo.RedirectStandardOutput = true;

            // Redirecting the streams requires UseShellExecute to be false.
            processInfo.UseShellExecute = false;

            processInfo.FileName = cmd;
            var what = cmd;
            if (args != null && args != "")
                what = what + " " + args;
            processInfo.Arguments = args;

            steerer.Trace("Executing", what, wD);

            var r = 0;

            var oB = new Process();
            try
            {
                oB.StartInfo = processInfo;
                oB.Start();
            }
            catch (Exception e)
            {
                throw new Exception("Could not start command: '" + cmd +"'", e);
            }

            var sBOutput = new StringBuilder();
            // The handlers run on thread-pool threads, so each builder is locked while appending;
            // the end-of-stream callback carries null Data, which adds a bare line break.
            oB.OutputDataReceived += (sender, e) =>
            {
                lock (sBOutput)
                {
                    sBOutput.AppendLine(e.Data);
                }
            };

            var sBError = new StringBuilder();
            oB.ErrorDataReceived += (sender, e) =>
            {
                lock (sBError)
                {
                    sBError.AppendLine(e.Data);
                }
            };

            oB.BeginOutputReadLine();
            oB.BeginErrorReadLine();

            var timeout = 7200000;// 120min

            // An override must be a boxed int in milliseconds, because the unboxing cast fails for
            // any other type; the default 7,200,000 ms is 120 minutes.
            var timeoutFromQuery = steerer.Query("waitForProcessMilliseconds");
            if (timeoutFromQuery != null)
            {
                timeout = (int)timeoutFromQuery;
            }

            oB.WaitForExit(timeout); 

            // After a timeout the process is killed and given 60,000 ms more to exit, and both
            // steps are reported as errors.
            if (!oB.HasExited)
            {
                steerer.Error("Terminating",oB); 
                oB.Kill(); 
                oB.WaitForExit(60000);//wait some more time ( 60s), sometimes it takes very long
                if (!oB.HasExited)
                {
                    steerer.Error("Termination did not succeed",oB);
                }
            }


            oB.Refresh();
            r = oB.ExitCode;

            // Waits until the asynchronous readers have delivered the last lines before reading is
            // cancelled.
            oB.WaitForExit(); // because sometimes output is not finished

            oB.CancelOutputRead();
            oB.CancelErrorRead();

            string output;
            lock (sBOutput)
            {
                output = sBOutput.ToString();
            }
            string error;
            lock (sBError)
            {
                error = sBError.ToString();
            }
            steerer.Query("logExecuteCommand", oB, output, error);
            // The functor judges the exit code: a rejected code sends the error and output text to
            // steerer.Error, while an accepted one only traces them.
            if (!isExitCodeAllowedFunctor(r))
                steerer.Error("Command encountered a problem", oB, error, output);
            else
            {
                steerer.Trace("StandardOutput", output);
                steerer.Trace("StandardError", error);
            }

            oB.Close();

            return new Triple<int, string, string>(r, output, error);
        }

        public static void RunWithRespondingApplication(VoidFunctor f)
        {
            // Blocks the caller by polling every 100 ms until the worker thread reaches Stopped,
            // calling DoEvents each time so the UI keeps processing messages meanwhile.
            var myThread = new System.Threading.Thread(() =>
                    f.Invoke());
            myThread.Start();

            while (myThread.ThreadState != System.Threading.ThreadState.Stopped)
            {
                System.Threading.Thread.Sleep(100);
                System.Windows.Forms.Application.DoEvents();
            }
        }
    }
}
