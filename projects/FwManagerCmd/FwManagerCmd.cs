/*
 * Runs one firmware command from the command line and turns its outcome into the process exit
 * code. Main parses the arguments before a message handler exists, keeps the parse messages in a
 * list and replays them to log and console once the handler is up; a help request returns 0
 * without creating the handler. The handler reaches the console output, command and command-line
 * helper classes through static properties that are set before Run. Run loads the engine, picks a
 * platform or platform type, calls Init and dispatches one command inside a transaction, mapping
 * any exception to a user message. Run and Main share the static exitCode.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using torneTec.Common.MessageHandler;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.PlatformManagement.Foundation.Utils;
using torneTec.PlatformManagement.FwManagerCmd.Messages;
using torneTec.PlatformManagement.FwManagerCmd.Properties;
using torneTec.PlatformManagement.FwUpdateManager;

namespace torneTec.PlatformManagement.FwManagerCmd
{
    /// <summary>
    /// The start of FwManagerCmd: parses the command line, sets up the message handler, loads the
    /// firmware update engine (FwUpdateManager.dll beside the program), connects the platform
    /// management (product context FwManagerCmd), picks the platform and runs the command.
    /// Exit codes: 0 success, 1 an error, 2 the platform must be rebooted.
    /// </summary>
    static class FwManagerCmd
    {
        /// <summary>
        /// Shared by Main and Run: Main resets it to NO_ERROR, Run keeps it or raises it to a
        /// failure, and Main turns a final NO_ERROR into REBOOT_REQUIRED when a reboot dialog was
        /// shown.
        /// </summary>
        internal static int exitCode;

        [STAThread]
        public static int Main(string[] args)
        {
            // Reset first, because the field is static and keeps its value between calls of Main
            // in one process.
            exitCode = FwManagerCmdConstants.NO_ERROR;
            List<BaseMessage> messageList = new List<BaseMessage>();
            // Parsing runs before the message handler is created, so its messages are collected in
            // messageList and written by the loop below once logging works.
            CommandOptions options = CommandLineHelper.GetCommandOptions(args, ref messageList);
            // Help returns before the handler is created, so a help request is neither logged nor
            // checked for validity.
            if (options.HelpRequired)
            {
                Console.WriteLine(AssemblyInformation + Environment.NewLine);
                Console.WriteLine(options.HelpShortRequired ? Resources.UsageOutputShort : Resources.UsageOutput);
                return FwManagerCmdConstants.NO_ERROR;
            }
            try
            {
                // The using disposes the handler on every exit from this block, including the
                // early return for invalid options.
                using (MessageHandlerAccessor messageHandler = new MessageHandlerAccessor())
                {
                    // All three are set before the log writes and Run below, so those classes hold
                    // this handler while the block runs; it is disposed when the block ends.
                    ConsoleOutput.MsgHandlerAccessor = messageHandler;
                    FwUpdateManagerCommands.MsgHandlerAccessor = messageHandler;
                    CommandLineHelper.MsgHandlerAccessor = messageHandler;
                    // The raw command line is logged first, ahead of the parse messages it
                    // produced.
                    messageHandler.WriteToLog(new CmdLineInputInfo(ProductName + " " + string.Join(" ", args)));
                    foreach (BaseMessage message in messageList)
                    {
                        messageHandler.WriteToLogAndConsole(message);
                    }
                    // Invalid options end here with exit code 1, after their parse messages were
                    // shown; no engine is loaded and no platform is connected.
                    if (!options.IsValid)
                    {
                        Console.WriteLine(Environment.NewLine + Resources.UsageOutputShort);
                        messageHandler.WriteToLog(new AbortingError(ProductName));
                        return FwManagerCmdConstants.ERROR_COMMON;
                    }
                    // Silent turns console input off and supersilent turns console output off; the
                    // two are independent flags.
                    ConsoleInput.ConsoleInputEnable = !options.AttribSilent;
                    ConsoleOutput.ConsoleOutputEnable = !options.AttribSupersilent;
                    // The banner goes straight to Console, not through ConsoleOutput.
                    Console.WriteLine(AssemblyInformation);
                    Run(options, messageHandler);
                    // A reboot is reported only over a clean run: an exit code of 1 stays 1 even
                    // if the reboot dialog was shown, while 0 becomes 2.
                    if (exitCode == FwManagerCmdConstants.NO_ERROR && FwUpdateManagerCommands.RebootDialogExecuted)
                    {
                        exitCode = FwManagerCmdConstants.REBOOT_REQUIRED;
                    }
                }
            }
            catch (MessageHandlerException)
            {
                // The handler cannot be used here, so the message goes straight to the console and
                // nothing is logged.
                Console.WriteLine("The message handler could not be initialized.");
                exitCode = FwManagerCmdConstants.ERROR_COMMON;
            }
            return exitCode;
        }

        /// <summary>Runs the command of the options; its failures become their messages and exit code 1.</summary>
        private static void Run(CommandOptions options, MessageHandlerAccessor messageHandler)
        {
            // Declared outside the try so the finally can dispose it; if the load itself throws it
            // stays null and the dispose is skipped.
            IFwUpdateManager engine = null;
            try
            {
                engine = CommonUtils.FwUpdateManagerDllLoad();
                // The accessor is disposed on every path out of this block, including the early
                // returns.
                using (PlatformManagementAccessor pmAccessor = new PlatformManagementAccessor())
                {
                    // Support info only connects and writes the support file; no platform is
                    // selected, Init is not called and exitCode is left unchanged.
                    if (options.CmdSupportInfo)
                    {
                        pmAccessor.Connect();
                        pmAccessor.SupportInfoFileCreate();
                        return;
                    }
                    // platform stays null and platformTypeString keeps the command-line value
                    // unless a branch below fills them.
                    PlatformObjectBExtended platform = null;
                    string platformTypeString = options.PlatformType;
                    bool terminationFlag = false;
                    if (options.PlatformConnectionRequired)
                    {
                        // With the list attribute the user picks among the connected platforms;
                        // otherwise the platform is looked up by the name given on the command
                        // line.
                        pmAccessor.Connect();
                        if (options.AttribList)
                            FwUpdateManagerCommands.ConnectedPlatformUserSelect(pmAccessor, engine, ref platform, ref terminationFlag);
                        else
                            FwUpdateManagerCommands.ConnectedPlatformByPlatformNameSelect(pmAccessor, engine, options.PlatformString, ref platform);
                    }
                    else if (options.PlatformTypeUserSelect)
                    {
                        // Only when the command line names no platform type does the archive file
                        // name get a chance to supply one, before the user is asked.
                        if (options.ArchiveFileName != null && platformTypeString == null)
                            FwUpdateManagerCommands.PlatformTypeFromArchiveFilenameGet(options.ArchiveFileName, ref platformTypeString);
                        FwUpdateManagerCommands.ArchiveSupportedPlatformUserSelect(engine, options, ref platformTypeString, ref terminationFlag);
                    }
                    // Stops when the user ended a selection, or when a connected platform was
                    // needed but none was chosen.
                    if (terminationFlag || (options.PlatformConnectionRequired && platform == null))
                    {
                        // Only the missing platform is an error: a user who ended the selection
                        // leaves exitCode as it is (0 on a fresh run), while no platform without
                        // termination gives 1.
                        exitCode = options.PlatformConnectionRequired && platform == null && !terminationFlag ? FwManagerCmdConstants.ERROR_COMMON : exitCode;
                        return;
                    }
                    uint processId;
                    string selectedArchive;
                    bool errorOccurred;
                    // Init returning true means stop; with errorOccurred the exit code becomes 1,
                    // otherwise it is kept, so a stop without an error ends with 0 on a fresh run.
                    if (FwUpdateManagerCommands.Init(engine, platform, options.ArchiveFileName, platformTypeString, options, out processId, out selectedArchive, out errorOccurred) || errorOccurred)
                    {
                        exitCode = errorOccurred ? FwManagerCmdConstants.ERROR_COMMON : exitCode;
                        return;
                    }
                    // Without a connected platform, as on the platform-type path, current and
                    // currentName are null and the flag below is false.
                    IPlatformObjectBase current = platform?.accessObject();
                    string currentName = current?.PoName;
                    // True only for an object that implements IPlatformObject and whose provided
                    // platform type passes SmartAPIUpdatePlatformCheck; it is passed to the view,
                    // program, repair and update commands.
                    bool scalexio = current is IPlatformObject && CommonUtils.SmartAPIUpdatePlatformCheck(((IPlatformObject)current).ProvidedPlatformType);
                    // Starts as success; each command sets it through its out parameter.
                    int commandExitCode = FwManagerCmdConstants.NO_ERROR;
                    // The firmware update transaction spans the chosen command and is disposed
                    // before the exit code is computed.
                    using (TransactionHelper taHelper = new TransactionHelper(pmAccessor.PmCoordinator.FeatureManager as ITransactionState, TransactionType.FirmwareUpdate))
                    {
                        // The flags are tested in this order, so if several are set the first one
                        // wins; update runs when none of restore, view, program or repair is set.
                        if (options.CmdRestoreBfw)
                            FwUpdateManagerCommands.RestoreBfw(processId, engine, options, selectedArchive, currentName, current, taHelper, out terminationFlag, out commandExitCode);
                        else if (options.CmdView)
                            FwUpdateManagerCommands.ViewVersions(processId, messageHandler, engine, options, selectedArchive, currentName, current, scalexio, out terminationFlag, out commandExitCode);
                        else if (options.CmdProgram)
                            FwUpdateManagerCommands.Program(processId, messageHandler, pmAccessor, engine, options, selectedArchive, currentName, current, taHelper, scalexio, out terminationFlag, out commandExitCode);
                        else if (options.CmdRepair)
                            FwUpdateManagerCommands.Repair(processId, messageHandler, pmAccessor, engine, options, selectedArchive, currentName, current, taHelper, scalexio, out terminationFlag, out commandExitCode);
                        else
                            FwUpdateManagerCommands.Update(processId, messageHandler, pmAccessor, engine, options, selectedArchive, currentName, current, taHelper, scalexio, out terminationFlag, out commandExitCode);
                    }
                    // A command that ends without changes (n at the confirmation, q at a choice) fails.
                    exitCode = Math.Max(exitCode, terminationFlag ? FwManagerCmdConstants.ERROR_COMMON : commandExitCode);
                }
            }
            catch (Exception exception)
            {
                // The full exception text, stack included, goes to the log only; the user sees the
                // shorter mapped message below.
                messageHandler.WriteToLog(new COMMON_ERROR_STRING(exception.ToString()));
                // When the inner exception is a FwUpdateManagerException it is mapped instead of
                // its wrapper, so an engine failure wrapped by another exception still gets its
                // own message.
                BaseMessage message = ErrorMessageGet(exception.InnerException is FwUpdateManagerException ? exception.InnerException : exception);
                messageHandler.WriteToLogAndConsole(message);
                // Any exception overrides an earlier exit code with 1.
                exitCode = FwManagerCmdConstants.ERROR_COMMON;
            }
            finally
            {
                (engine as IDisposable)?.Dispose();
            }
        }

        /// <summary>The message that tells the user what failed.</summary>
        private static BaseMessage ErrorMessageGet(Exception exception)
        {
            // The checks run top to bottom and is also matches subclasses, so the first listed
            // type that the exception is or derives from decides; a new type must go above any of
            // its base types in the list. Anything unlisted gets the generic message that names
            // the product.
            if (exception is ArcHandlingInconsistentArchiveException) return new ArchiveInconsistencyError();
            if (exception is ArcHandlingPlatformMismatchException) return new ARC_AND_PLATFORM_MISMATCH();
            if (exception is ArcHandlingArcNotFoundException) return new ARC_NOT_FOUND_ERROR();
            if (exception is ArcHandlingDefaultArcNotFoundException) return new NO_ARC_AVAILABLE();
            if (exception is ArcHandlingArcFormatException) return new ARC_FORMAT_ERROR();
            if (exception is ArcHandlingUnsupportedArchiveFormatException) return new UnsupportedArchiveFormat();
            if (exception is ArcHandlingArchiveFormatOutdatedException) return new ARCHIVE_FORMAT_OUTDATED();
            if (exception is ArcHandlingActiveReleaseNotSupportedException) return new ARC_HANDLING_ACTIVE_RELEASE_NOT_SUPPORTED_ERROR();
            if (exception is ArcHandlingActiveReleaseNotSpecifiedException) return new ARC_HANDLING_ACTIVE_RELEASE_NOT_SPECIFIED_ERROR();
            if (exception is ArcHandlingActiveReleaseArchiveNotFoundException) return new ARC_HANDLING_ACTIVE_RELEASE_ARCHIVE_NOT_FOUND_ERROR();
            if (exception is ArcHandlingUpdateServerCommunicationException) return new ARC_HANDLING_UPDATE_SERVER_COMMUNICATION_FAILED();
            if (exception is ArcHandlingPlatformStateUndefinedException) return new ARC_HANDLING_PLATFORM_IN_UNDEFINED_STATE_ERROR();
            if (exception is ArcHandlingArchiveDoesNotSupport64BitException) return new ARC_HANDLING_NO_64BIT_ARCHIVE();
            if (exception is ArcHandlingArchiveDoesNotSupport32BitException) return new ARC_HANDLING_NO_32BIT_ARCHIVE();
            if (exception is ArcHandlingGoldenCodeAndSilentModeException) return new ARC_GOLDEN_CODE_AND_SILENT_MODE();
            if (exception is ArcHandlingCorruptBootFirmwareAndSilentModeException) return new ARC_BOOT_FW_CORRUPT_AND_SILENT_MODE();
            if (exception is ArcHandlingCommonException) return new ARC_HANDLING_ERROR();
            if (exception is PfHandlingPfInUpdateModeException) return new PF_HANDLING_PLATFORM_IN_UPDATE_MODE();
            if (exception is PfHandlingInventoryInconsistentAfterUpdateException) return new PF_HANDLING_INVENTORY_INCONSISTENT();
            // Three platform access and inventory format failures share one message.
            if (exception is PfHandlingPfInventoryFormatException || exception is PfHandlingPfAccessException || exception is PfHandlingPfMpAccessException) return new PF_HANDLING_COMMON_ROOT_INV_LD_ERR();
            if (exception is CommonFwManagerCmdInstanceRunningException) return new FwManagerCmdFound();
            if (exception is CommonFwManagerGuiInstanceRunningException) return new FwManagerGuiFound();
            if (exception is CommonControlDeskNGInstanceRunningException) return new ControlDeskNGInstanceFound();
            if (exception is CommonControlDeskInstanceRunningException) return new ControlDeskInstanceFound();
            if (exception is CommonAutomationDeskInstanceRunningException) return new AutomationDeskFound();
            if (exception is CommonModelDeskInstanceRunningException) return new ModelDeskInstanceFound();
            if (exception is CommonMotionDeskInstanceRunningException) return new MotionDeskInstanceFound();
            if (exception is CommonFwManagerRepairCommandInSecuredModeException) return new SecuredModeNoRepairError();
            if (exception is CommonFwManagerRepairCommandAndCorruptBootFirmwareException) return new CorruptBootFirmwareNoRepairError();
            if (exception is CommonFwManagerProgramCommandAndCorruptBootFirmwareException) return new CorruptBootFirmwareNoProgramError();
            if (exception is CommonFwManagerCmdExitWithoutAnyChangesException) return new EXIT_WITHOUT_CHANGES();
            if (exception is FwUpdateManagerDllLoadException) return new FWUPD_DLL_LOAD_ERROR();
            if (exception is PlatformManagementProductContextException) return new PROD_CONTEXT_INIT_ERROR();
            if (exception is PlatformManagementException) return new PLATFORM_MGR_INIT_ERROR();
            if (exception is RegisterSpecifiedPlatformException) return new PF_REGISTER_ERROR();
            if (exception is ConnectedPlatformUserSelectException) return new PF_SELECTION_ERROR();
            if (exception is ArchiveSupportedPlatformUserSelectException) return new ARC_INFO_ERROR();
            if (exception is PlatformAllocatedByOtherTool) return new PF_ALLOCATED_ERROR();
            if (exception is TransactionHelperException) return new TRANSACTION_HELPER_INIT_ERROR();
            if (exception is TempDirectoryProviderException) return new TEMP_DIR_INIT_ERROR();
            if (exception is DosBoxSizeException) return new CMD_WIN_INIT_ERROR();
            if (exception is InitializationException) return new INITIALIZATION_ERROR();
            if (exception is ViewVersionsException) return new FW_VERSIONS_DISPLAY_ERROR();
            if (exception is ProgramException) return new FW_PROGRAM_ERROR();
            if (exception is RepairException) return new FW_REPAIR_ERROR();
            if (exception is UpdateException) return new FW_UPDATE_ERROR();
            if (exception is BfwRestoreException) return new BFW_RESTORE_ERROR();
            return new ExceptionCaughtError(ProductName);
        }

        /// <summary>
        /// The executing assembly's name, which also heads the banner and the logged command line.
        /// </summary>
        internal static string ProductName => Assembly.GetExecutingAssembly().GetName().Name;

        internal static string AssemblyInformation
        {
            get
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                FileVersionInfo version = FileVersionInfo.GetVersionInfo(assembly.Location);
                return assembly.GetName().Name + " Ver. " + version.FileMajorPart + "." + version.FileMinorPart + " " + version.LegalCopyright;
            }
        }
    }
}
