/*
 * Reports an exception that escaped all handlers. The handler matches the
 * UnhandledExceptionEventHandler signature, appends a timestamped error line and then message,
 * source and stack trace for the exception and each inner one to a log file in the temp folder,
 * and finally prints the summary and log path to stderr.
 */
using System;
using System.IO;
using System.Text;

namespace torneTec.SetupGen.Bootstrapper.Exceptions
{
    public static class BsExceptions
    {
        public static void HandleUnknownException(object sender, UnhandledExceptionEventArgs args)
        {
            // ExceptionObject is typed object, so it is cast to reach Message, Source, StackTrace
            // and InnerException.
            Exception e = (Exception)args.ExceptionObject;

            // The torneTecInstaller subfolder is created here if it does not exist yet, so the
            // StreamWriter can open the log file.
            string filename = Path.Combine(Path.GetTempPath(), "torneTecInstaller", "torneTecInstaller.log");
            Directory.CreateDirectory(Path.GetDirectoryName(filename));

            // InvariantCulture keeps the timestamp format the same on every locale; this same line
            // goes to both the file and stderr.
            String logEntry = DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture) + " ERROR torneTec.SetupGen.BootStrapper: Execution ended with error";

            // Append mode keeps earlier reports, so repeated failures accumulate in one UTF-8
            // file.
            using (TextWriter tw = new StreamWriter(filename, true, Encoding.UTF8))
            {
                tw.WriteLine(logEntry);

                // Walks from the outermost to the innermost exception; e.g. a DatatStoreException
                // wrapping an IOException yields two blocks, the outer one first.
                for (; null != e; e = e.InnerException)
                {
                    tw.Write("Error message : ");
                    tw.WriteLine(e.Message);
                    tw.Write("Error source  : ");
                    tw.WriteLine(e.Source);
                    tw.Write("Stack trace   : ");
                    tw.WriteLine(e.StackTrace);
                }

                // A blank line separates this report from the next one appended.
                tw.WriteLine();
                tw.Close();
            }

            // Only the summary line reaches stderr; the details stay in the file.
            Console.Error.WriteLine(logEntry);
            Console.Error.WriteLine("See log file \"{0}\" for details", filename);
        }
    }
}
