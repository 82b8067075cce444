/*
 * Sends help commands from a process to the Windows HTML Help viewer, finding the .chm files
 * inside a Help Desk folder. Initialize must run first: it checks the folder layout, stores the
 * paths the other commands use and sets up tracing. Each command traces what it is about to do and
 * calls HtmlHelpApiInterop; on any exception it writes a trace line and rethrows the same
 * exception. The overloads that take a file name pass it through GetPathToChm, which adds a
 * missing .chm extension and fails if the file is absent. Tracing state is static, so all
 * instances share one listener and one sender identifier.
 */
#region Using directives

using System;
using System.Diagnostics;
using System.IO;

using torneTec.Common.Help.HelpAbsLayerHelper.Logging;

#endregion

namespace torneTec.Common.Help.HelpAbsLayerViewers.HelpTypes.Chm
{
    /// <summary>
    /// An instance of <see cref="IHelpDesk"/> for HTML Help. 
    /// </summary>
    public class HelpDeskSenderHtmlHelp : IHelpDesk
    {
        #region Fields

        /// <summary>
        /// Root folder given to the constructor; nothing checks it until Initialize runs.
        /// </summary>
        private readonly string pathToHelpDesk;
        
        /// <summary>
        /// These three stay unset until Initialize succeeds; Open() and Search() without a file
        /// name use pathToTornetecHelpDeskChm, and GetPathToChm uses pathToChmDirectory, so they
        /// all rely on Initialize having been called.
        /// </summary>
        private string pathToChmDirectory;
        private string pathToTornetecHelpDeskExe;
        private string pathToTornetecHelpDeskChm;

        /// <summary>
        /// Static fields are shared by every instance, and each Initialize call overwrites them, so
        /// the latest call decides the process label and the log file.
        /// </summary>
        private static string senderIdentifier;

        private static bool tracingEnabled;
        private static TextWriterTraceListener traceListener;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor needs to get the path to the Help Desk directory.
        /// </summary>
        /// <param name="pathToHelpDesk">The path to the Help Desk directory.</param>
        public HelpDeskSenderHtmlHelp(string pathToHelpDesk)
        {
            this.pathToHelpDesk = pathToHelpDesk;
        }

        #endregion
        
        #region IHelpDesk Members

        public void Initialize()
        {
            try
            {
                // Tags every trace line with the current process ID; for example, process 4120
                // gives 'HelpAbsLayerSender (4120)'.
                senderIdentifier = string.Format("HelpAbsLayerSender ({0})", Process.GetCurrentProcess().Id);
                
                // Tracing is set up before the first trace line and before any folder check, so a
                // failed check below can still reach the log.
                InitializeTracing();
                WriteTraceLine("Initializing...");

                // Checks run in a fixed order and stop at the first missing item: the Help Desk
                // folder, its Online subfolder, torneTecHelpDesk.exe in the Help Desk folder, then
                // torneTecHelpDesk.chm in Online.
                if (!Directory.Exists(pathToHelpDesk))
                {
                    throw new DirectoryNotFoundException("Unable to find Help Desk directory.");
                }

                pathToChmDirectory = Path.Combine(pathToHelpDesk, "Online");
                if (!Directory.Exists(pathToChmDirectory))
                {
                    throw new DirectoryNotFoundException("Unable to find CHM directory in Help Desk directory.");
                }

                pathToTornetecHelpDeskExe = Path.Combine(pathToHelpDesk, "torneTecHelpDesk.exe");
                if (!File.Exists(pathToTornetecHelpDeskExe))
                {
                    throw new FileNotFoundException("Unable to find torneTecHelpDesk.exe in Help Desk directory.");
                }

                pathToTornetecHelpDeskChm = Path.Combine(pathToChmDirectory, "torneTecHelpDesk.chm");
                if (!File.Exists(pathToTornetecHelpDeskChm))
                {
                    throw new FileNotFoundException(
                        "Unable to find torneTecHelpDesk.chm in CHM directory in Help Desk directory.");
                }
            }
            catch (Exception exception)
            {
                // A bare throw keeps the original stack trace; the same trace-then-rethrow pattern
                // wraps each command below.
                WriteTraceLine("Unable to initialize HelpDeskSenderHtmlHelp. Exception: " + exception);
                throw;
            }
        }

        public void Open()
        {
            try
            {
                WriteTraceLine("Performing 'Open' command with '" + pathToTornetecHelpDeskChm + "'.");

                // Shows the contents of the main Help Desk CHM whose path Initialize stored.
                HtmlHelpApiInterop.HtmlHelp_DisplayTOC(0, pathToTornetecHelpDeskChm);
            }
            catch (Exception exception)
            {
                WriteTraceLine("Unable to perform 'Open' command. Exception: " + exception);
                throw;
            }
        }

        /// <summary>
        /// chmFileName is resolved inside the Online folder and may be given with or without the
        /// .chm extension.
        /// </summary>
        public void Open(string chmFileName)
        {
            try
            {
                string pathToChm = GetPathToChm(chmFileName);

                WriteTraceLine("Performing 'Open' command with '" + chmFileName + "'.");

                HtmlHelpApiInterop.HtmlHelp_DisplayTOC(0, pathToChm);
            }
            catch (Exception exception)
            {
                WriteTraceLine("Error in 'Open'. Exception: " + exception);
                throw;
            }
        }

        public void Open(string chmFileName, string topic)
        {
            try
            {
                string pathToChm = GetPathToChm(chmFileName);

                WriteTraceLine("Performing 'Open' command with '" + chmFileName + "' and '" + topic + "'.");
                
                // Opens the given topic inside the resolved CHM instead of showing its table of
                // contents.
                HtmlHelpApiInterop.HtmlHelp_OpenTopic(0, pathToChm, topic);
            }
            catch (Exception exception)
            {
                WriteTraceLine("Error in 'Open'. Exception: " + exception);
                throw;
            }
        }

        public void Open(string chmFileName, string topic, bool showNavigator)
        {
            try
            {
                string pathToChm = GetPathToChm(chmFileName);

                WriteTraceLine(string.Format("Performing 'Open' command with '{0}' and '{1}'. Show naviagtion is '{2}'.", chmFileName, topic, showNavigator));
                
                // Only this overload forwards the navigator flag to the interop call.
                HtmlHelpApiInterop.HtmlHelp_OpenTopic(0, pathToChm, topic, showNavigator);
            }
            catch (Exception exception)
            {
                WriteTraceLine("Error in 'Open'. Exception: " + exception);
                throw;
            }
        }

        public void Search()
        {
            try
            {
                WriteTraceLine("Performing 'Search' command.");
                
                // An empty search text opens the search view of the main CHM with nothing filled
                // in.
                HtmlHelpApiInterop.HtmlHelp_DisplaySearch(0, pathToTornetecHelpDeskChm, string.Empty);
            }
            catch (Exception exception)
            {
                WriteTraceLine("Error in 'Search'. Exception: " + exception);
                throw;
            }
        }

        public void Search(string chmFileName)
        {
            try
            {
                string pathToChm = GetPathToChm(chmFileName);
                
                WriteTraceLine("Performing 'Search' command with '" + chmFileName + "'.");
                
                HtmlHelpApiInterop.HtmlHelp_DisplaySearch(0, pathToChm, string.Empty);
            }
            catch (Exception exception)
            {
                WriteTraceLine("Error in 'Search'. Exception: " + exception);
                throw;
            }
        }

        public void Search(string chmFileName, string searchText)
        {
            try
            {
                string pathToChm = GetPathToChm(chmFileName);
                
                WriteTraceLine("Performing 'Search' command with '" + chmFileName + "' and '" + searchText + "'.");
                
                HtmlHelpApiInterop.HtmlHelp_DisplaySearch(0, pathToChm, searchText);
            }
            catch (Exception exception)
            {
                WriteTraceLine("Error in 'Search'. Exception: " + exception);
                throw;
            }
        }

        public void OpenMedia(string domain)
        {
            try
            {
                WriteTraceLine("Performing 'OpenMedia' command with '" + domain + "'.");

                // HTML Help does not support this command: the request is traced, then the
                // NotSupportedException is caught below, traced again and rethrown, so callers
                // always receive it.
                throw new NotSupportedException();
            }
            catch (Exception exception)
            {
                WriteTraceLine("Error in 'OpenMedia'. Exception: " + exception);
                throw;
            }
        }

        public void Close()
        {
            try
            {
                WriteTraceLine("Performing 'Close' command.");
                
                // Needs no file path, so it does not depend on the paths set by Initialize.
                HtmlHelpApiInterop.HtmlHelp_CloseAll();
            }
            catch (Exception exception)
            {
                WriteTraceLine("Error in 'Close'. Exception: " + exception);
                throw;
            }
        }

        #endregion
        
        #region Tracing

        private static void InitializeTracing()
        {
            // Reset first so a repeated Initialize starts disabled; tracing turns on only when the
            // machine-level variable names a file whose folder exists.
            tracingEnabled = false;

            string traceMessage = "Unable to read value of environment variable 'DS_HAL_TRACELOGFILEPATH_SENDER'. Tracing is disabled.";

            try
            {
                // Read from the machine scope, not the process or user scope; an unset or empty
                // value leaves tracing off.
                string pathToLogFile = Environment.GetEnvironmentVariable("DS_HAL_TRACELOGFILEPATH_SENDER", EnvironmentVariableTarget.Machine);
                if (string.IsNullOrEmpty(pathToLogFile))
                {
                    return;
                }

                string pathStringToLogFile = Path.GetDirectoryName(pathToLogFile);

                if (!string.IsNullOrEmpty(pathStringToLogFile) && Directory.Exists(pathStringToLogFile))
                {
                    tracingEnabled = true;
                    // The listener writes to the file named by the variable and is created only
                    // after the folder check passes.
                    traceListener = new TextWriterTraceListener((pathToLogFile));
                }
                else
                {
                    WriteTraceLine(traceMessage);
                }
            }
            catch (Exception)
            {
                // Any failure leaves tracing off and is rethrown, which makes Initialize fail as
                // well.
                tracingEnabled = false;
                throw;
            }
        }

        private static void WriteTraceLine(string traceMessage)
        {
            try
            {
                // Does nothing until InitializeTracing has enabled a listener, so trace calls made
                // before then are silent.
                if (!tracingEnabled)
                {
                    return;
                }

                // Line format is the local time as yyyy-MM-dd HH:mm:ss, the sender identifier and
                // then the message, separated by ' - '.
                traceListener.WriteLine(string.Format("{0:yyyy-MM-dd HH:mm:ss} - {1} - {2}", DateTime.Now, senderIdentifier, traceMessage));
                // Flushing after each line puts the entry in the file at once.
                traceListener.Flush();
            }
            catch (Exception)
            {
                // A write failure turns tracing off for all instances and is then rethrown to the
                // command that was tracing.
                tracingEnabled = false;
                throw;
            }
        }

        #endregion

        /// <summary>
        /// Maps a file name to a full path in the Online folder, using pathToChmDirectory from
        /// Initialize.
        /// </summary>
        private string GetPathToChm(string chmFileName)
        {
            try
            {
                WriteTraceLine("Getting path for '" + chmFileName + "'.");

                string extension = Path.GetExtension(chmFileName);
                // The comparison ignores case: 'Guide.CHM' is kept, 'Guide' becomes 'Guide.chm'
                // and 'Guide.txt' becomes 'Guide.txt.chm'.
                if (string.IsNullOrEmpty(extension) || !extension.ToLower().Equals(".chm"))
                {
                    chmFileName += ".chm";
                    WriteTraceLine("Chm file name parameter had no '.chm' extension. Adding manually...");
                }

                string chmPath = Path.Combine(pathToChmDirectory, chmFileName);
                // The file must exist; otherwise a FileNotFoundException with the full path is
                // traced here and then traced and rethrown again by the calling command.
                if (!File.Exists(chmPath))
                {
                    throw new FileNotFoundException("Unable to find '" + chmPath + "' in CHM directory in Help Desk directory.");
                }

                return chmPath;
            }
            catch (Exception exception)
            {
                WriteTraceLine("Error in 'GetPathToChm'. Exception: " + exception);
                throw;
            }
        }
    }
}
