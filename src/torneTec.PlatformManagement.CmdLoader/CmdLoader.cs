/*
 * Serves as the command-line entry point and returns a process exit code from CmdLoaderConstants.
 * A "-version" argument short-circuits everything else. Otherwise a message handler is created and
 * CommandLineHelper parses the arguments into CommandOptions. The raw command line is logged, and
 * the run then either prints help, reports invalid input with exit code 1, or connects a
 * PlatformManagementAccessor and returns its Execute result. The inner catch reports unexpected
 * failures through the handler. The outer catch covers the case where the handler itself cannot be
 * built or disposed, so only the console is left.
 */
using System;
using System.Collections.Generic;
using torneTec.PlatformManagement.CmdLoader.Properties;
using System.Reflection;
using System.Diagnostics;
using torneTec.Common.MessageHandler;
using torneTec.PlatformManagement.CmdLoader.Messages;
using torneTec.Common.ServiceProvider;

namespace torneTec.PlatformManagement.CmdLoader
{
    public class CmdLoader
    {
        /// <summary>
        /// Holds the result that Main returns. Every branch below assigns it before the method
        /// returns.
        /// </summary>
        private static int exitCode;

        [STAThread]
        public static int Main(string[] args)
        {
            // return dedicated exit code displaying version info
            foreach (var item in args)
            {
                // The match ignores case and position. For example, "-P B1 -VERSION" prints the
                // version and returns 0. This happens before any handler exists, so nothing is
                // logged and no other argument is checked.
                if (item.ToLowerInvariant().Equals("-version"))
                {
                    Console.WriteLine(CmdLoader.AssemblyInformation);
                    return CmdLoaderConstants.NO_ERROR;
                }
            }

            exitCode = CmdLoaderConstants.NO_ERROR;
            try
            {
                using (MessageHandlerAccessor messageHandler = new MessageHandlerAccessor())
                {
                    try
                    {
                        var messageList = new List<BaseMessage>();
                        var options = CommandLineHelper.GetCommandOptions(args, ref messageList);
                        messageHandler.OutputLevel = options.OutputLevel;
                        // Rebuilds the command line for the log as the product name plus each
                        // argument joined by single spaces. Quoting of arguments that contain
                        // spaces is not kept.
                        var commandLineInput = ProductName;
                        if (args != null)
                        {
                            foreach (var arg in args)
                            {
                                commandLineInput += " " + arg;
                            }
                        }
                        messageHandler.WriteToLog(new CmdLineInputInfo(commandLineInput));

                        // When help is requested, GetCommandOptions returns without adding
                        // messages. The help branch therefore prints usage with the banner and
                        // writes nothing from messageList.
                        if (!options.HelpRequired)
                        {
                            messageHandler.WriteToLogAndConsole(new OnlyParameterMessageInfo(CmdLoader.AssemblyInformation));
                            foreach (var msg in messageList)
                            {
                                messageHandler.WriteToLogAndConsole(msg);
                            }

                            if (options.IsValid)
                            {
                                messageHandler.WriteToLog(new InstantiatingPlatformManagementInfo());
                                // Connect must run before Execute. The using block disposes the
                                // accessor once Execute has produced the exit code, and also when
                                // either call throws.
                                using (var pmAccessor = new PlatformManagementAccessor(options, messageHandler))
                                {
                                    messageHandler.WriteToLog(new ConnectingPlatformManagementInfo());
                                    pmAccessor.Connect();
                                    exitCode = pmAccessor.Execute();
                                }
                            }
                            else
                            {
                                PrintHelp(false);
                                messageHandler.WriteToLog(new AbortingError(CmdLoader.ProductName));
                                exitCode = CmdLoaderConstants.ERROR_CMDLOADER_OR_LOADING_APP;
                            }
                        }
                        else
                        {
                            PrintHelp(true);
                            messageHandler.WriteToLog(new HelpOptionFoundInfo());
                            exitCode = CmdLoaderConstants.NO_ERROR;
                        }
                    }
                    catch (Exception ex)
                    {
                        // provide only basic output in case of unexpected exception
                        messageHandler.WriteToLog(new OnlyParameterMessageError(ex.ToString()));
                        messageHandler.WriteToLogAndConsole(new ExceptionCaughtError(CmdLoader.ProductName));
                        exitCode = CmdLoaderConstants.ERROR_CMDLOADER_OR_LOADING_APP;
                    }
                }
            }
            catch (Exception)
            {
                // The handler failed, so the resource text is written directly to the console.
                Console.WriteLine(Resources.MessageHandlerInitializationError);
                exitCode = CmdLoaderConstants.ERROR_CMDLOADER_OR_LOADING_APP;
            }
            return exitCode;
        }

        internal static string AssemblyInformation
        {
            get
            {
                var assembly = Assembly.GetExecutingAssembly();
                FileVersionInfo fileVersionInfo = FileVersionInfo.GetVersionInfo(assembly.Location);
                return assembly.GetName().Name + " Ver. " + fileVersionInfo.FileMajorPart + "." + fileVersionInfo.FileMinorPart + " " + fileVersionInfo.LegalCopyright;
            }
        }

        private static void PrintHelp(bool withAssemblyInfo)
        {
            Console.Write(withAssemblyInfo ? "\n" + CmdLoader.AssemblyInformation + "\n\n" + Resources.UsageOutput + "\n" : "\n" + Resources.UsageOutput + "\n");
        }

        internal static string ProductName
        {
            get { return Assembly.GetExecutingAssembly().GetName().Name; }
        }
    }
}
