/*
 * Implements the console commands of a firmware update tool: choosing a registered platform or an
 * installed archive, loading archive and inventory, and viewing, programming, repairing, updating
 * or restoring boot firmware. Init creates a command list in the IFwUpdateManager, registers the
 * static progress, message, reboot and yes/no callbacks on it, and returns the ProcessId that
 * every later command passes back. Program, Repair and Update share one shape: generate version
 * info, print it as a grid, get the user's choice or consent, start a transaction on the affected
 * platforms, start the command, poll its status every 200 ms, then print a summary and the overall
 * result. The static fields hold the progress animation state and the reboot flag, so every call
 * in the process shares them. Failures are turned into command-specific exception types for the
 * caller.
 */
using System;
using System.IO;
using System.Linq;
using torneTec.PlatformManagement.Foundation.Utils;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.Internal;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.FwUpdateManager;
using torneTec.PlatformManagement.FwManagerCmd.Messages;
using torneTec.PlatformManagement.Automation;
using System.Collections.Generic;
using System.Threading;
using static torneTec.PlatformManagement.FwManagerCmd.ConsoleOutput;

using System.Windows.Forms;
using torneTec.InterfaceDefinitions.PlatformManagement.MPPlatformInterfaces;

namespace torneTec.PlatformManagement.FwManagerCmd
{
    /// <summary>
    /// Static class providing all commands of the firmware update manager for the 
    /// command line tool
    /// </summary>
    internal static class FwUpdateManagerCommands
    {
        /// <summary>
        /// Animation step of the progress line: -1 until the first message arrives, 255 right after
        /// a message (the cursor position must be captured again), and 0 to 11 while the dot
        /// animation cycles. The field is static, so every command list that uses these callbacks
        /// shares it.
        /// </summary>
        static int progressState = -1;
        /// <summary>
        /// Cursor position captured when progress output restarts after a message. Each later
        /// progress call jumps back here, so the progress line is redrawn in place instead of
        /// scrolling. It stays 0,0 when the console refuses to report the position.
        /// </summary>
        static int outputXPos = 0;
        static int outputYPos = 0;

        /// <summary>
        /// Set once a reboot notice has been shown to the user. RebootDialog sets it, as do the
        /// success paths of Program, Repair and Update when the result carries user info, and
        /// RestoreBfw. Nothing in this class clears it.
        /// </summary>
        static bool rebootDialogExecuted = false;

        /// <summary>
        /// Logging sink for the platform selection listings; when it is null, those log writes are
        /// skipped. Messages printed through MToS elsewhere use ConsoleOutput.msgHandlerAccessor or
        /// a method parameter, not this field.
        /// </summary>
        internal static MessageHandlerAccessor msgHandlerAccessor = null;

        /// <summary>
        /// Plain read/write access to the logging sink. Setting it is what enables the
        /// platform-selection logging in ConnectedPlatformUserSelect.
        /// </summary>
        public static MessageHandlerAccessor MsgHandlerAccessor
        {
            get
            {
                return msgHandlerAccessor;
            }

            set
            {
                msgHandlerAccessor = value;
            }
        }

        /// <summary>
        /// Read-only view of the reboot flag, so callers can tell after a command whether the user
        /// was already told to reboot or power cycle.
        /// </summary>
        public static bool RebootDialogExecuted
        {
            get
            {
                return rebootDialogExecuted;
            }
        }

        /// <summary>
        /// Progress callback registered in Init for the command list. It redraws a single line
        /// showing CmdProgress as a right-aligned percentage, followed by one to six dots that grow
        /// every second call. Nothing is printed when input is redirected or console output is
        /// disabled, so the cursor moves never run in scripted use.
        /// </summary>
        public static void CmdProgressListener(uint CmdListIndex, uint CmdProgress)
        {
            if (!ConsoleEx.IsInputRedirected && ConsoleOutput.ConsoleOutputEnable)
            {
                // First call after a message: remember where the cursor now sits, on the line
                // below the message, and restart the animation. Progress is then drawn under the
                // newest message instead of over it.
                if (progressState == 255)
                {
                    outputXPos = 0;
                    outputYPos = 0;

                    // CursorLeft and CursorTop can throw when there is no real console. The error
                    // is ignored and the position stays 0,0.
                    try
                    {
                        outputXPos = System.Console.CursorLeft;
                        outputYPos = System.Console.CursorTop;
                    }
                    catch
                    {
                    }

                    progressState = 0;
                }
                else
                {
                    // Every other call returns to the captured position before writing, so the
                    // same line is overwritten. While progressState is still -1 (no message yet),
                    // this moves the cursor to 0,0, and none of the branches below matches, so no
                    // text is written.
                    try
                    {
                        System.Console.SetCursorPosition(outputXPos, outputYPos);
                    }
                    catch
                    {
                    }
                }

                // Twelve states, two per dot count: states 0 and 1 show one dot, 2 and 3 show two
                // dots, and so on up to states 10 and 11 with six. Every string is padded to the
                // same width, so a shorter dot run fully covers a longer one from the previous
                // call.
                if (progressState == 0)
                {
                    // Example: CmdProgress 7 in state 0 prints four spaces, "Progress:", two
                    // spaces and "7%", then one dot. The {0, 3} format right-aligns the value in
                    // three characters, so 100 fits without shifting the dots.
                    System.Console.Write("\r    Progress: {0, 3}%       .      ", CmdProgress);
                    progressState = 1;
                }
                else if (progressState == 1)
                {
                    System.Console.Write("\r    Progress: {0, 3}%       .      ", CmdProgress);
                    progressState = 2;
                }
                else if (progressState == 2)
                {
                    System.Console.Write("\r    Progress: {0, 3}%       ..     ", CmdProgress);
                    progressState = 3;
                }
                else if (progressState == 3)
                {
                    System.Console.Write("\r    Progress: {0, 3}%       ..     ", CmdProgress);
                    progressState = 4;
                }
                else if (progressState == 4)
                {
                    System.Console.Write("\r    Progress: {0, 3}%       ...    ", CmdProgress);
                    progressState = 5;
                }
                else if (progressState == 5)
                {
                    System.Console.Write("\r    Progress: {0, 3}%       ...    ", CmdProgress);
                    progressState = 6;
                }
                else if (progressState == 6)
                {
                    System.Console.Write("\r    Progress: {0, 3}%       ....   ", CmdProgress);
                    progressState = 7;
                }
                else if (progressState == 7)
                {
                    System.Console.Write("\r    Progress: {0, 3}%       ....   ", CmdProgress);
                    progressState = 8;
                }
                else if (progressState == 8)
                {
                    System.Console.Write("\r    Progress: {0, 3}%       .....  ", CmdProgress);
                    progressState = 9;
                }
                else if (progressState == 9)
                {
                    System.Console.Write("\r    Progress: {0, 3}%       .....  ", CmdProgress);
                    progressState = 10;
                }
                else if (progressState == 10)
                {
                    System.Console.Write("\r    Progress: {0, 3}%       ...... ", CmdProgress);
                    progressState = 11;
                }
                else if (progressState == 11)
                {
                    System.Console.Write("\r    Progress: {0, 3}%       ...... ", CmdProgress);
                    // State 11 wraps to 0, so after reaching six dots the animation restarts at
                    // one.
                    progressState = 0;
                }
            }
        }

        /// <summary>
        /// Message callback registered in Init. It prints the message on its own line and sets
        /// progressState to 255, a marker outside the 0 to 11 range. The next progress call then
        /// captures the new cursor position below the message. When console output is disabled,
        /// neither step happens.
        /// </summary>
        public static void CmdMessageListener(string Message)
        {
            if (ConsoleOutput.ConsoleOutputEnable)
            {
                progressState = 255;
                // The leading carriage return starts at column 0 and writes over any partly drawn
                // progress line. The trailing newline leaves the cursor on a fresh line for later
                // progress output.
                System.Console.Write("\r{0}\n", Message);
            }
        }

        /// <summary>
        /// Reboot callback. With non-null text it prints the text, blocks until a key is pressed,
        /// then records that the reboot notice was shown. Null text does nothing and leaves the
        /// flag as it was.
        /// </summary>
        public static void RebootDialog(string UserInfo)
        {
            if (UserInfo != null)
            {
                ConsoleOutput.TextOutput(UserInfo);

                ConsoleInput.waitForKeyPressed("Press any key to continue.\n");

                rebootDialogExecuted = true;
            }
        }

        /// <summary>
        /// Yes/no callback: asks the user to acknowledge UserInfo and returns the answer. Null text
        /// returns false without prompting.
        /// </summary>
        public static bool YesNoDialog(string UserInfo)
        {
            if (UserInfo != null)
            {
                return ConsoleInput.userAcknowledgeGet(UserInfo);
            }

            return false;
        }

        /// <summary>
        /// Creates a command list for this tool, wires the four console callbacks to it, optionally
        /// lets the user pick an installed archive, then loads archive and inventory for the
        /// platform. Returns true when the run must stop: user quit, no archive chosen, platform
        /// access error, or a load that reported termination. ErrorOccurred is true only for the
        /// platform access error. ProcessId identifies the command list for every later call. Any
        /// other exception becomes an InitializationException.
        /// </summary>
        public static bool Init(IFwUpdateManager FwUpdateInstance, PlatformObjectBExtended CurrentPlatform, string ArchiveFileName, 
                                string PlatformTypeString, CommandOptions commandOptions, 
                                out uint ProcessId, out string SelectedArchiveFileName, out bool ErrorOccurred)
        {
            // The outputs get defaults first, so they are assigned even when a call below throws
            // before setting them.
            ProcessId = 0;
            SelectedArchiveFileName = null;

            bool terminationFlag = false;
            ErrorOccurred = false;

            // do firmware archive management
            try
            {
                // create command list and init progress and message listeners
                FwUpdateInstance.FwUpdateManagerCmdListCreate(out ProcessId);
                // Callbacks are registered before any load, so messages, progress and dialogs
                // raised during loading already reach the console. The yes/no setter exists only
                // on IFwUpdateManagerCmdTool. For other implementations the 'as' cast yields null,
                // and the resulting NullReferenceException ends in the outer catch as an
                // InitializationException.
                FwUpdateInstance.FwUpdateManagerCmdListCmdProgressListenerSet(ProcessId, CmdProgressListener);
                FwUpdateInstance.FwUpdateManagerCmdListMessageListenerSet(ProcessId, CmdMessageListener);
                FwUpdateInstance.FwUpdateManagerCmdListUserRebootDialogSet(ProcessId, RebootDialog);
                (FwUpdateInstance as IFwUpdateManagerCmdTool).FwUpdateManagerCmdListUserYesNoDialogSet(ProcessId, YesNoDialog);

                // put selected platform object into list
                List<IPlatformObjectBase> PlatformList = null;
                // PlatformList holds the selected child object, if any, as a one-element filter.
                // PlatformGroup is the parent and is passed unfiltered. Both stay null when no
                // platform was selected.
                IPlatformObject PlatformGroup = null; // take this for programming without filtering

                if (CurrentPlatform != null)
                {
                    if (CurrentPlatform.child != null)
                    {
                        PlatformList = new List<IPlatformObjectBase>();
                        PlatformList.Add(CurrentPlatform.child);
                    }

                    // This is a hard cast: a parent that does not implement IPlatformObject throws
                    // InvalidCastException, which the outer catch turns into an
                    // InitializationException. A null parent simply stays null.
                    PlatformGroup = (IPlatformObject)CurrentPlatform.parent;
                }

                string SelectedArchive;
                // Platform type used to look up installed archives. It stays PlatformUndefined
                // unless SmartAPIUpdatePlatformCheck accepts the type, and PlatformUndefined
                // switches off the archive selection below.
                PlatformType PlatformTypeForInstalledArchives = FwEnumValues.PlatformUndefined;
                if (PlatformGroup != null)
                {
                    // With a selected platform, the type comes from the platform group itself.
                    if (CommonUtils.SmartAPIUpdatePlatformCheck(PlatformGroup.ProvidedPlatformType))
                    {
                        PlatformTypeForInstalledArchives = PlatformGroup.ProvidedPlatformType;
                    }
                }
                else
                {
                    // Without a platform, the type comes from the command line string. Any
                    // exception from checking or parsing it is swallowed and the type stays
                    // PlatformUndefined, so interactive archive selection is skipped.
                    try
                    {
                        if (CommonUtils.SmartAPIUpdatePlatformCheck(commandOptions.PlatformType))
                        {
                            PlatformTypeForInstalledArchives =
                                CommonUtils.GetPlatformtypeFromString(commandOptions.PlatformType);
                        }
                    }
                    catch
                    {
                    }
                }

                // Interactive archive choice runs only when AttribArcSelect requests it and the
                // platform type is known. Otherwise the ArchiveFileName passed by the caller is
                // used unchanged.
                if (commandOptions.AttribArcSelect && PlatformTypeForInstalledArchives != FwEnumValues.PlatformUndefined)
                {
                    // user selection of installed archive
                    FwUpdateManagerCommands.InstalledArchiveUserSelect(FwUpdateInstance,
                        PlatformTypeForInstalledArchives, out SelectedArchive);

                    // InstalledArchiveUserSelect returns string.Empty for a quit, for no installed
                    // archives and for any internal error, so all three end the run here.
                    if (SelectedArchive == string.Empty)
                    {
                        terminationFlag = true;
                    }
                    else
                    {
                        ArchiveFileName = SelectedArchive;
                    }
                }

                // After a cancelled archive selection, loading is skipped entirely and the abort
                // message below is printed.
                if (!terminationFlag)
                {
                    // load archive and inventory and get (filtered) platform update model for display
                    try
                    {
                        if (PlatformGroup != null)
                        {
                            // The numeric argument picks a load variant from the view options: 1
                            // for a view with both archive and hardware, 2 for archive only, 3 for
                            // hardware only. Each needs the group type to pass
                            // SmartAPIUpdatePlatformCheck. All other combinations use the overload
                            // without that argument. The returned value becomes terminationFlag.
                            if (commandOptions.CmdView && commandOptions.AttribArchive &&
                                commandOptions.AttribHardware &&
                                CommonUtils.SmartAPIUpdatePlatformCheck(PlatformGroup.ProvidedPlatformType))
                            {
                                terminationFlag =
                                    (FwUpdateInstance as IFwUpdateManagerCmdTool).
                                    FwUpdateManagerCmdListArchiveAndInventoryLoad(ProcessId, PlatformGroup,
                                    PlatformList, ArchiveFileName,
                                    1,
                                    out SelectedArchiveFileName, PlatformTypeString);
                            }
                            else if (commandOptions.CmdView && commandOptions.AttribArchive &&
                                CommonUtils.SmartAPIUpdatePlatformCheck(PlatformGroup.ProvidedPlatformType))
                            {
                                // Variant 2: a view with the archive attribute but not hardware,
                                // since the first branch already took the case with both.
                                terminationFlag =
                                    (FwUpdateInstance as IFwUpdateManagerCmdTool).
                                    FwUpdateManagerCmdListArchiveAndInventoryLoad(ProcessId, PlatformGroup,
                                    PlatformList, ArchiveFileName,
                                    2,
                                    out SelectedArchiveFileName, PlatformTypeString);
                            }
                            else if ((commandOptions.CmdView && commandOptions.AttribHardware && 
                                     CommonUtils.SmartAPIUpdatePlatformCheck(PlatformGroup.ProvidedPlatformType)))
                            {
                                // Variant 3: a view with the hardware attribute only, since both
                                // earlier branches needed AttribArchive.
                                terminationFlag =
                                    (FwUpdateInstance as IFwUpdateManagerCmdTool).
                                    FwUpdateManagerCmdListArchiveAndInventoryLoad(ProcessId, PlatformGroup, 
                                    PlatformList, ArchiveFileName, 
                                    3,
                                    out SelectedArchiveFileName, PlatformTypeString);
                            }
                            else
                            {
                                // Default load for non-view commands, and for platform groups that
                                // SmartAPIUpdatePlatformCheck rejects.
                                terminationFlag =
                                    (FwUpdateInstance as IFwUpdateManagerCmdTool).
                                    FwUpdateManagerCmdListArchiveAndInventoryLoad(ProcessId, PlatformGroup, 
                                    PlatformList, ArchiveFileName, 
                                    out SelectedArchiveFileName, PlatformTypeString);
                            }
                        }
                        else
                        {
                            // PlatformTypeString must not be null on this path. Equals is called
                            // on it, and the resulting NullReferenceException would end as an
                            // InitializationException.
                            if (PlatformTypeString.Equals("DS1403"))
                            {
                                PlatformTypeString = "DS1403";
                            }

                            // No platform is selected here: PlatformGroup and PlatformList are
                            // null, so the load works from the archive file and PlatformTypeString
                            // alone.
                            terminationFlag =
                                (FwUpdateInstance as IFwUpdateManagerCmdTool).
                                FwUpdateManagerCmdListArchiveAndInventoryLoad(ProcessId, PlatformGroup, 
                                PlatformList, ArchiveFileName, 
                                out SelectedArchiveFileName, PlatformTypeString);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A platform access failure is the only exception handled locally. It
                        // prints the access and reboot notice through
                        // ConsoleOutput.msgHandlerAccessor, sets ErrorOccurred, and stops the run
                        // with the abort message instead of throwing.
                        if (ex is PfHandlingPfAccessException)
                        {
                            terminationFlag = true;
                            ConsoleOutput.TextOutput(ConsoleOutput.msgHandlerAccessor.MToS(new
                                torneTec.PlatformManagement.FwManagerCmd.Messages.SCALEXIOAccessRebootInfo()));
                            ErrorOccurred = true;
                        }

                        if (!terminationFlag)
                        {
                            // Every other exception propagates to the outer catch, which wraps it.
                            throw ex;
                        }
                    }
                }

                // reset command list
                if (!terminationFlag)
                {
                    (FwUpdateInstance as IFwUpdateManagerCmdTool).FwUpdateManagerCmdListReset(ProcessId);
                }
                else
                {
                    // Reached when termination was requested; the command list is then not reset.
                    // On the normal path the reset above runs instead.
                    ConsoleOutput.TextOutputAndLog("Operation aborted. Exiting without any changes.\n");
                }
            }
            catch (Exception ex)
            {
                // Only an FwUpdateManagerException is kept as the inner exception. Any other
                // cause, including the ones rethrown above, is replaced by a bare
                // InitializationException.
                if (ex is FwUpdateManagerException)
                {
                    throw new InitializationException(ex);
                }
                else
                {
                    throw new InitializationException();
                }
            }

            // True tells the caller to stop without running the command. ProcessId is valid even
            // then.
            return terminationFlag;
        }

        /// <summary>
        /// Resolves a platform by its registered name for non-interactive use. A null name or a
        /// single space counts as missing. Any failure, including an unknown name or an exception
        /// from the lookup, becomes a RegisterSpecifiedPlatformException. FwUpdateInstance is not
        /// read here.
        /// </summary>
        public static void ConnectedPlatformByPlatformNameSelect(PlatformManagementAccessor pmAccessor,
                                                                IFwUpdateManager FwUpdateInstance, 
                                                                string PlatformString,
                                                                ref PlatformObjectBExtended CurrentPlatform)
        {
            // check connected platform(s)
            try
            {
                // Only an exact single space is rejected along with null. An empty string or other
                // whitespace goes on to the lookup.
                if (PlatformString != null && !PlatformString.Equals(" "))
                {
                    PlatformObjectBExtended ResultPlatform;
                    pmAccessor.RegisteredPlatformByPlatformNameGet(PlatformString, out ResultPlatform);

                    // The caller's ref variable is overwritten before the null check. After an
                    // unknown name it holds null, even though the method then throws.
                    CurrentPlatform = (PlatformObjectBExtended)ResultPlatform;

                    if (CurrentPlatform == null)
                    {
                        // Throwing here only routes the unknown-name case into the common catch
                        // below.
                        throw new Exception();
                    }
                }
                else
                {
                    throw new Exception();
                }
            }
            catch
            {
                // The original exception is dropped; callers only learn that the named platform
                // could not be resolved.
                throw new RegisterSpecifiedPlatformException();
            }
        }

        /// <summary>
        /// Chooses the platform to work on. With no registered platforms it reports an error and
        /// sets terminationFlag. With exactly one, it takes it without asking. With several, it
        /// prints an indexed table and reads the user's choice; 0 (quit) sets terminationFlag and
        /// leaves CurrentPlatform null. A terminationFlag already true on entry skips the
        /// selection. Every exception becomes a ConnectedPlatformUserSelectException.
        /// </summary>
        public static void ConnectedPlatformUserSelect(PlatformManagementAccessor pmAccessor,
                                                       IFwUpdateManager FwUpdateInstance,
                                                       ref PlatformObjectBExtended CurrentPlatform, 
                                                       ref bool terminationFlag)
        {
            // check connected platform(s)
            try
            {
                List<PlatformObjectBExtended> PlatformList;
                List<bool> IsAllocatedByThisAppPlatform;

                // The two lists are parallel: IsAllocatedByThisAppPlatform[i] tells whether
                // PlatformList[i] is allocated by this application, shown as (*) in the type
                // column.
                pmAccessor.GetRegisteredPlatforms(out PlatformList, out IsAllocatedByThisAppPlatform);

                // An empty registry is reported as an error; CurrentPlatform is still reset to
                // null below.
                if (PlatformList.Count == 0)
                {
                    ConsoleOutput.errorOutputAndLog("No platform connected.\n");

                    terminationFlag = true;
                }

                int PlatformIndex;
                // Cleared before the checks, so any path that ends without a choice hands back
                // null.
                CurrentPlatform = null;

                if (!terminationFlag)
                {
                    // With one platform, no table, prompt or log header is produced; only the
                    // final selected-platform log entry is written.
                    if (PlatformList.Count == 1)
                    {
                        CurrentPlatform = PlatformList[0];
                    }
                    else
                    {
                        ConsoleOutput.TextOutputAndLog("\nThe following platforms are registered at the Host PC:");

                        string PlatformName;
                        string PlatformSerial;
                        string PlatformType;
                        string ConnectionType;                        

                        // Column layout for the table. Order numbers the columns independently of
                        // the list order, Width sets the field width, and Headline the title. The
                        // five formats match the five string lists built below.
                        List<fwOutputFormat> fwFormatList = new List<fwOutputFormat>();

                        // Order, Width, Spacing, Alignment, Headline
                        fwFormatList.Add(new fwOutputFormat() {Order = 1, Width = 8, Spacing=1, Alignment = -1, Headline = "Index"});
                        fwFormatList.Add(new fwOutputFormat() {Order = 2, Width = 17, Spacing=1, Alignment = -1, Headline = "Platform Name"});
                        fwFormatList.Add(new fwOutputFormat() {Order = 3, Width = 12, Spacing=1, Alignment = -1, Headline = "Platform Type"});
                        fwFormatList.Add(new fwOutputFormat() {Order = 4, Width = 12, Spacing=1, Alignment = -1, Headline = "Connection Type"});
                        fwFormatList.Add(new fwOutputFormat() {Order = 5, Width = 12, Spacing=1, Alignment = -1, Headline = "Serial Number"});

                        List<List<string>> fwStringListList = new List<List<string>>();

                        // One list per column; entry i of each list describes PlatformList[i].
                        for (int i = 0; i < 5; i++)
                        {
                            List<string> StringList = new List<string>();
                            fwStringListList.Add(StringList);
                        }

                        // log CS_TOOL_SupportFiles if enabled
                        if (msgHandlerAccessor != null)
                        {
                            // Log write failures are ignored, so logging cannot stop the
                            // selection.
                            try
                            {
                                msgHandlerAccessor.WriteToLog(new COMMON_INFO_STRING("Available platforms:"));
                            }
                            catch
                            {
                            }
                        }

                        // Name and serial fall back to 'unknown' when reading them throws. Type
                        // and connection fall back to the parent object when the access object
                        // lacks them, but have no catch of their own. A failure there aborts the
                        // whole selection with ConnectedPlatformUserSelectException.
                        for (PlatformIndex = 0; PlatformIndex < PlatformList.Count; PlatformIndex++)
                        {
                            try
                            {
                                // accessObject() is called again for each value. The 'as' cast
                                // yields null for an object without IPlatformInformation, and the
                                // resulting NullReferenceException is caught here as 'unknown'.
                                PlatformName = (PlatformList[PlatformIndex].accessObject() as IPlatformInformation).GetPlatformInformation(PlatformInformation.PlatformName).ToString();
                            }
                            catch
                            {
                                PlatformName = "unknown";
                            }

                            try
                            {
                                PlatformSerial = (PlatformList[PlatformIndex].accessObject() as IPlatformInformation).GetPlatformInformation(PlatformInformation.SerialNumber).ToString();
                            }
                            catch
                            {
                                PlatformSerial = "unknown";
                            }

                            // HasPlatformInformation decides between the object and its parent.
                            // The parent's value is read without a further check.
                            if ((PlatformList[PlatformIndex].accessObject() as IPlatformInformation).HasPlatformInformation(PlatformInformation.PhysicalPlatformType))
                            {
                                PlatformType = (PlatformList[PlatformIndex].accessObject() as IPlatformInformation).GetPlatformInformation(PlatformInformation.PhysicalPlatformType).ToString();
                            }
                            else
                            {
                                PlatformType = (PlatformList[PlatformIndex].parent as IPlatformInformation).GetPlatformInformation(PlatformInformation.PhysicalPlatformType).ToString();
                            }

                            if ((PlatformList[PlatformIndex].accessObject() as IPlatformInformation).HasPlatformInformation(PlatformInformation.ConnectionType))
                            {
                                ConnectionType = (PlatformList[PlatformIndex].accessObject() as IPlatformInformation).GetPlatformInformation(PlatformInformation.ConnectionType).ToString();
                            }
                            else
                            {
                                ConnectionType = (PlatformList[PlatformIndex].parent as IPlatformInformation).GetPlatformInformation(PlatformInformation.ConnectionType).ToString();
                            }

                            // log CS_TOOL_SupportFiles if enabled
                            if (msgHandlerAccessor != null)
                            {
                                try
                                {
                                    string LogString = " Name:" + PlatformName + " Ser.Nr.:" + PlatformSerial +
                                                       " Type:" + PlatformType + " Conn.Type:" + ConnectionType;
                                    msgHandlerAccessor.WriteToLog(new COMMON_INFO_STRING(LogString));
                                }
                                catch
                                {
                                }
                            }

                            // Displayed indexes are 1-based, such as (1) and (2), so 0 stays free
                            // as the quit answer. The choice is mapped back with -1 below.
                            fwStringListList[0].Add("(" + (PlatformIndex + 1).ToString() + ")");
                            fwStringListList[1].Add(PlatformName);
                            if (IsAllocatedByThisAppPlatform[PlatformIndex])
                            {
                                fwStringListList[2].Add(PlatformType + " (*)");
                            }
                            else
                            {
                                fwStringListList[2].Add(PlatformType);
                            }
                            fwStringListList[3].Add(ConnectionType);
                            fwStringListList[4].Add(PlatformSerial);
                        }

                        ConsoleOutput.TextOutput();

                        List<List<List<string>>> OutputGrid;
                        // 9999 is the 'all' value for the selected component, as in the firmware
                        // summaries. Archive and platform name are null because this table lists
                        // platforms, not firmware versions.
                        ConsoleOutput.fwUpdateInfoOutput(fwStringListList,
                                                         fwFormatList,
                                                         9999,
                                                         null,
                                                         null,
                                                         out OutputGrid);
                        ConsoleOutput.TextOutput();

                        // After the loop, PlatformIndex equals the number of platforms, which is
                        // passed as the highest valid index. Example: three platforms allow 1 to
                        // 3, and an answer of 2 selects PlatformList[1].
                        PlatformIndex =
                            ConsoleInput.indexInputGet(PlatformIndex, "Enter index of platform (or q to quit): ");

                        // 0 is the quit answer.
                        if (PlatformIndex != 0)
                        {
                            CurrentPlatform = PlatformList[PlatformIndex - 1];
                        }
                        else
                        {
                            ConsoleOutput.TextOutputAndLog("\nExiting without any changes.\n");
                            CurrentPlatform = null;
                            terminationFlag = true;
                        }
                    }
                }

                // log CS_TOOL_SupportFiles if enabled
                if (CurrentPlatform != null && msgHandlerAccessor != null)
                {
                    // The selected platform is logged with the same fallbacks as the table. The
                    // whole block is wrapped, so a log failure never undoes the selection.
                    try
                    {
                        string PlatformName;
                        string PlatformSerial;
                        string PlatformType;
                        string ConnectionType;

                        try
                        {
                            PlatformName = (CurrentPlatform.accessObject() as IPlatformInformation).GetPlatformInformation(PlatformInformation.PlatformName).ToString();
                        }
                        catch
                        {
                            PlatformName = "unknown";
                        }

                        try
                        {
                            PlatformSerial = (CurrentPlatform.accessObject() as IPlatformInformation).GetPlatformInformation(PlatformInformation.SerialNumber).ToString();
                        }
                        catch
                        {
                            PlatformSerial = "unknown";
                        }

                        if ((CurrentPlatform.accessObject() as IPlatformInformation).HasPlatformInformation(PlatformInformation.PhysicalPlatformType))
                        {
                            // The selected platform's physical type may be present but null; the
                            // ProvidedPlatformType enum is then logged instead.
                            object PlTypeObj = (CurrentPlatform.accessObject() as IPlatformInformation).GetPlatformInformation(PlatformInformation.PhysicalPlatformType);
                            if (PlTypeObj != null)
                            {
                                PlatformType = PlTypeObj.ToString();
                            }
                            else
                            {
                                PlatformType = CurrentPlatform.accessObject().ProvidedPlatformType.ToString();
                            }
                        }
                        else
                        {
                            PlatformType = (CurrentPlatform.parent as IPlatformInformation).GetPlatformInformation(PlatformInformation.PhysicalPlatformType).ToString();
                        }

                        if ((CurrentPlatform.accessObject() as IPlatformInformation).HasPlatformInformation(PlatformInformation.ConnectionType))
                        {
                            ConnectionType = (CurrentPlatform.accessObject() as IPlatformInformation).GetPlatformInformation(PlatformInformation.ConnectionType).ToString();
                        }
                        else
                        {
                            ConnectionType = (CurrentPlatform.parent as IPlatformInformation).GetPlatformInformation(PlatformInformation.ConnectionType).ToString();
                        }

                        string LogString = " Name:" + PlatformName + " Ser.Nr.:" + PlatformSerial +
                                           " Type:" + PlatformType + " Conn.Type:" + ConnectionType;
                        msgHandlerAccessor.WriteToLog(new COMMON_INFO_STRING("Selected platform:"));
                        msgHandlerAccessor.WriteToLog(new COMMON_INFO_STRING(LogString));
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
                // The original exception is dropped; callers only see that the selection failed.
                throw new ConnectedPlatformUserSelectException();
            }
        }

        /// <summary>
        /// Lets the user pick one installed archive for PlatformType and returns its full path, or
        /// string.Empty when nothing was chosen. The metadata comes from
        /// FwUpdateManagerInstalledArchivesInfoGet as a sorted map of sorted maps. Each leaf is a
        /// key/value set read for FILENAME, TORNETEC_RELEASE, BELONGS_TO_ACTIVE_RCP_HIL and
        /// ROOT_DIRECTORY. Exceptions inside are all caught and yield string.Empty.
        /// </summary>
        public static void InstalledArchiveUserSelect(IFwUpdateManager FwUpdateInstance,
                                                      PlatformType PlatformType,  
                                                      out string ArchiveFileName)
        {
            SortedDictionary<string, SortedDictionary<string, Dictionary<string, string>>> ArchiveInfoMap = 
                new SortedDictionary<string, SortedDictionary<string, Dictionary<string, string>>>();
            Dictionary<string, string> VectorArchiveRootDirectory = new Dictionary<string, string>();

            bool terminationFlag = false;
            // string.Empty is the 'no archive' result that Init tests for. It is preset so every
            // early exit returns it.
            ArchiveFileName = string.Empty;

            try
            {
                // The manager fills both out maps. An exception from this call goes to the catch
                // and yields an empty name.
                FwUpdateInstance.FwUpdateManagerInstalledArchivesInfoGet(PlatformType, 
                    out ArchiveInfoMap, out VectorArchiveRootDirectory);

                int ArchiveIndex;

                // check if archive info available
                bool BreakLoop = false;

                // BreakLoop ends up true when the outer map is empty or every inner map is empty,
                // meaning there is no archive to list at all.
                if (ArchiveInfoMap.Count != 0)
                {
                    BreakLoop = true;

                    // The emptiness scan has its own catch. If it throws, BreakLoop stays true and
                    // the method reports no archives.
                    try
                    {
                        // Stops at the first inner map that has entries; the result only needs to
                        // know that one exists.
                        foreach(var VectorArchiveInfoMap in ArchiveInfoMap)
                        {
                            if (VectorArchiveInfoMap.Value.Count != 0)
                            {
                                BreakLoop = false;
                                break;
                            }
                        }
                    }
                    catch
                    {
                    }
                }
                else
                {
                    BreakLoop = true;
                }

                // No archives: report the error and return with the empty name.
                if (BreakLoop)
                {
                    ConsoleOutput.errorOutputAndLog("\nNo installed archives found.\n");

                    terminationFlag = true;
                }

                if (!terminationFlag)
                {
                    ConsoleOutput.TextOutputAndLog("\nThe following installed archives are available:");

                    // Four columns: index, file name, release string, and whether the archive
                    // belongs to the active release. The four string lists below follow the same
                    // order.
                    List<fwOutputFormat> fwFormatList = new List<fwOutputFormat>();

                    fwFormatList.Add(new fwOutputFormat()
                    {
                        Order = 1,
                        Width = 8,
                        Spacing = 1,
                        Alignment = -1,
                        Headline = "Index"
                    });
                    fwFormatList.Add(new fwOutputFormat()
                    {
                        Order = 2,
                        Width = 30,
                        Spacing = 1,
                        Alignment = -1,
                        Headline = "Archive Filename"
                    });
                    fwFormatList.Add(new fwOutputFormat()
                    {
                        Order = 3,
                        Width = 15,
                        Spacing = 1,
                        Alignment = -1,
                        Headline = "torneTec Release"
                    });
                    fwFormatList.Add(new fwOutputFormat()
                    {
                        Order = 4,
                        Width = 26,
                        Spacing = 1,
                        Alignment = -1,
                        Headline = "Archive of active release"
                    });

                    List<List<string>> fwStringListList = new List<List<string>>();

                    for (int i = 0; i < 4; i++)
                    {
                        List<string> StringList = new List<string>();
                        fwStringListList.Add(StringList);
                    }

                    // Full paths in display order, so displayed index n maps to ArchiveFileList[n
                    // - 1].
                    List<string> ArchiveFileList = new List<string>();
                    ArchiveIndex = 0;

                    // Both levels are SortedDictionary, so archives are listed by outer key, then
                    // by inner key, and the numbering runs across groups. Example: two groups with
                    // 2 and 1 archives give indexes (1), (2) and (3).
                    foreach (var VectorArchiveInfoMap in ArchiveInfoMap)
                    {
                        foreach(var ArchiveList in VectorArchiveInfoMap.Value)
                        {
                            string FileName;
                            // TryGetValue leaves the string null when a key is missing. A missing
                            // FILENAME or ROOT_DIRECTORY makes Path.Combine throw, and a missing
                            // flag makes the Equals call throw. Either way the catch returns an
                            // empty name.
                            ArchiveList.Value.TryGetValue("FILENAME", out FileName);
                            string ReleaseString;
                            ArchiveList.Value.TryGetValue("TORNETEC_RELEASE", out ReleaseString);
                            string FlagString;
                            ArchiveList.Value.TryGetValue("BELONGS_TO_ACTIVE_RCP_HIL", out FlagString);
                            string RootDirectoryString;
                            ArchiveList.Value.TryGetValue("ROOT_DIRECTORY", out RootDirectoryString);

                            ArchiveFileList.Add(Path.Combine(RootDirectoryString, FileName));

                            fwStringListList[0].Add("(" + (ArchiveIndex + 1).ToString() + ")");
                            fwStringListList[1].Add(FileName);
                            fwStringListList[2].Add(ReleaseString);

                            // Only the exact, case-sensitive text TRUE shows as yes; any other
                            // value shows as no.
                            if (FlagString.Equals("TRUE"))
                            {
                                fwStringListList[3].Add("yes");
                            }
                            else
                            {
                                fwStringListList[3].Add("no");
                            }

                            ArchiveIndex++;
                        }
                    }

                    // create output entry remark
                    ConsoleOutput.TextOutput();

                    List<List<List<string>>> OutputGrid;
                    ConsoleOutput.fwUpdateInfoOutput(fwStringListList,
                                                     fwFormatList,
                                                     9999,
                                                     null,
                                                     null,
                                                     out OutputGrid);
                    ConsoleOutput.TextOutput();

                    // ArchiveIndex now equals the number of listed archives and is the highest
                    // accepted index. 0 means quit and leaves the empty name.
                    int ArchiveIndexInput = ConsoleInput.indexInputGet(ArchiveIndex, "Enter index of archive (or q to quit): ");

                    if (ArchiveIndexInput != 0)
                    {
                        // Example: an answer of 3 returns ArchiveFileList[2], the root directory
                        // combined with the file name of the third listed archive.
                        ArchiveFileName = ArchiveFileList[ArchiveIndexInput - 1];
                    }
                }
            }

            catch
            {
                // Any failure, from querying the manager to building the list, reads as 'no
                // archive selected'.
                ArchiveFileName = string.Empty;
            }
        }

        /// <summary>
        /// Takes the file name part of archiveFileName and returns, through platformType,
        /// everything before the first occurrence of FwArchive. Example: dir/XYZFwArchive_v2.zip
        /// yields XYZ. Without that marker, the whole file name, extension included, is returned; a
        /// name starting with the marker yields an empty string.
        /// </summary>
        public static void PlatformTypeFromArchiveFilenameGet(string archiveFileName,ref string platformType)
        {
            string archiveFileNameWithoutPath = Path.GetFileName(archiveFileName);
            string[] fileNameArray = archiveFileNameWithoutPath.Split(new string[] { "FwArchive" }, StringSplitOptions.None);
            platformType = fileNameArray[0];
        }

        /// <summary>
        /// Decides which platform type to work with. A non-empty PlatformType option wins.
        /// Otherwise, and only when no archive file was given, the installed archives are asked
        /// which types they support: none ends the run, one is taken as is, several are listed for
        /// the user to pick. When an archive file was given but no type, platformTypeString is left
        /// as the caller passed it. Any exception becomes
        /// ArchiveSupportedPlatformUserSelectException.
        /// </summary>
        public static void ArchiveSupportedPlatformUserSelect(IFwUpdateManager FwUpdateInstance, CommandOptions commandOptions, ref string platformTypeString, ref bool terminationFlag)
        {
            // archive selection
            try
            {
                // Both null and an empty string count as no type given.
                if (commandOptions.PlatformType != null && !commandOptions.PlatformType.Equals(""))
                {
                    platformTypeString = commandOptions.PlatformType;
                }
                else if (commandOptions.ArchiveFileName == null)
                {
                    List<string> supportedTypes;
                    (FwUpdateInstance as IFwUpdateManagerCmdTool).FwUpdateManagerArchiveSupportedPlatformTypeNamesGet(out supportedTypes);

                    // No supported types: print the error and the exit notice, and set
                    // terminationFlag for the caller to act on.
                    if (supportedTypes.Count == 0)
                    {
                        ConsoleOutput.TextOutput();
                        ConsoleOutput.errorOutputAndLog("No archive(s) found.\n");
                        ConsoleOutput.TextOutput();
                        ConsoleOutput.TextOutputAndLog("Exiting without any changes.\n");
                        terminationFlag = true;
                    }
                    else if (supportedTypes.Count == 1)
                    {
                        // A single type is taken without asking, even DS1103, because the removal
                        // below runs only in the multi-type branch.
                        platformTypeString = supportedTypes[0];
                    }
                    else
                    {
                        List<fwOutputFormat> fwFormatList = new List<fwOutputFormat>();

                        fwFormatList.Add(new fwOutputFormat()
                        {
                            Order = 1,
                            Width = 8,
                            Spacing = 1,
                            Alignment = -1,
                            Headline = "Index"
                        });
                        fwFormatList.Add(new fwOutputFormat()
                        {
                            Order = 2,
                            Width = 9,
                            Spacing = 1,
                            Alignment = -1,
                            Headline = "Platform Type"
                        });

                        List<List<string>> fwStringListList = new List<List<string>>();

                        for (int i = 0; i < 2; i++)
                        {
                            List<string> StringList = new List<string>();
                            fwStringListList.Add(StringList);
                        }

                        // Entries equal to DS1103 are removed before listing. The loop runs
                        // backwards, so RemoveAt does not shift entries that still have to be
                        // checked. The count test above has already passed, so the menu may end up
                        // with a single entry.
                        for (int i = supportedTypes.Count - 1; i >= 0; i--)
                        {
                            if (supportedTypes[i].Equals("DS1103"))
                            {
                                supportedTypes.RemoveAt(i);
                            }
                        }

                        int Index;
                        // Rows are numbered from 1. After the loop, Index equals the number of
                        // remaining types and is passed as the highest accepted answer.
                        for (Index = 0; Index < supportedTypes.Count; Index++)
                        {
                            string SupportedType = supportedTypes[Index];

                            if (SupportedType.Equals("DS1403"))
                            {
                                SupportedType = "DS1403";
                            }

                            fwStringListList[0].Add("(" + (Index + 1).ToString() + ")");
                            fwStringListList[1].Add(SupportedType);
                        }

                        ConsoleOutput.TextOutput();
                        ConsoleOutput.TextOutputAndLog("Installed firmware archives support the following platform types:");
                        ConsoleOutput.TextOutput();

                        List<List<List<string>>> OutputGrid;
                        ConsoleOutput.fwUpdateInfoOutput(fwStringListList,
                                                         fwFormatList,
                                                         9999,
                                                         null,
                                                         null,
                                                         out OutputGrid);
                        ConsoleOutput.TextOutput();

                        // 0 quits. Any other answer n selects supportedTypes[n - 1] from the
                        // filtered list, so the numbers match what was shown.
                        int PlatformTypeIndex = ConsoleInput.indexInputGet(Index,
                                                                           "Enter index of platform type to be displayed (or q to quit): ");

                        if (PlatformTypeIndex != 0)
                        {
                            platformTypeString = supportedTypes[PlatformTypeIndex - 1];
                        }
                        else
                        {
                            ConsoleOutput.TextOutputAndLog("\nExiting without any changes.\n");
                            terminationFlag = true;
                        }
                    }
                }
            }
            catch
            {
                throw new ArchiveSupportedPlatformUserSelectException();
            }
        }

        /// <summary>
        /// Prints firmware versions for the view command: archive versions, hardware versions, or
        /// both side by side, as chosen by AttribArchive and AttribHardware, using the command list
        /// Init loaded. When the boot firmware is reported incomplete, '0.0.0' entries are shown as
        /// '---' and a notice follows. With AttribHardware and the platform in golden code mode, a
        /// secured-mode warning is printed and exitCode becomes 1. Any exception becomes
        /// ViewVersionsException.
        /// </summary>
        public static void ViewVersions(uint ProcessId,
            MessageHandlerAccessor messageHandlerAccessor, 
                                        IFwUpdateManager FwUpdateInstance, 
                                        CommandOptions commandOptions,
                                        string selectedArchiveFileName,
                                        string currentPlatformName,
                                        IPlatformObjectBase currentPlatform,
                                        bool scalexioSystemFlag,
                                        out bool terminationFlag,
                                        out int exitCode)
        {
            bool AbortFlag = false;
            bool CorruptBootFirmware = false;

            terminationFlag = false;
            exitCode = 0;

            try
            {
                List<List<string>> fwStringListList = new List<List<string>>();
                List<Dictionary<string, string>> fwDictionaryList = new List<Dictionary<string, string>>();
                List<fwOutputFormat> fwFormatList = new List<fwOutputFormat>();

                if (commandOptions.AttribArchive && commandOptions.AttribHardware)
                {
                    // Order numbers the columns independently of the list order. Here the
                    // description has Order 1, archive 2 and hardware 3.
                    fwFormatList.Add(new fwOutputFormat() { Order = 2, Width = 12, Spacing = 2, Alignment = 1, Headline = "Available Version in Archive" });
                    fwFormatList.Add(new fwOutputFormat() { Order = 3, Width = 12, Spacing = 1, Alignment = 1, Headline = "Current Version on Hardware" });
                    fwFormatList.Add(new fwOutputFormat() { Order = 1, Width = 44, Spacing = 2, Alignment = -1, Headline = "Firmware Description" });

                    (FwUpdateInstance as IFwUpdateManagerCmdTool).FwUpdateManagerCmdListUpdateInfoGenerate(ProcessId,
                                                     FWUpdateInfoType.eFW_UPDATE_INFO_VIEW_ARCHIVE_AND_HARDWARE,
                                                     out AbortFlag,
                                                     out CorruptBootFirmware,
                                                     out fwStringListList,
                                                     out fwDictionaryList);
                }
                else if (commandOptions.AttribArchive)
                {
                    // Archive-only view: this overload returns no boot firmware flag, so
                    // CorruptBootFirmware keeps its false value and the '---' replacement and
                    // notice are skipped.
                    fwFormatList.Add(new fwOutputFormat() { Order = 2, Width = 12, Spacing = 2, Alignment = 1, Headline = "Available Version in Archive" });
                    fwFormatList.Add(new fwOutputFormat() { Order = 1, Width = 44, Spacing = 2, Alignment = -1, Headline = "Firmware Description" });

                    (FwUpdateInstance as IFwUpdateManagerCmdTool).FwUpdateManagerCmdListUpdateInfoGenerate(ProcessId,
                                                     FWUpdateInfoType.eFW_UPDATE_INFO_VIEW_ARCHIVE,
                                                     out AbortFlag,
                                                     out fwStringListList,
                                                     out fwDictionaryList);
                }
                else if (commandOptions.AttribHardware)
                {
                    // Hardware-only view. With neither attribute set, no info is generated and the
                    // lists stay empty.
                    fwFormatList.Add(new fwOutputFormat() { Order = 2, Width = 12, Spacing = 2, Alignment = 1, Headline = "Current Version on Hardware" });
                    fwFormatList.Add(new fwOutputFormat() { Order = 1, Width = 44, Spacing = 2, Alignment = -1, Headline = "Firmware Description" });

                    (FwUpdateInstance as IFwUpdateManagerCmdTool).FwUpdateManagerCmdListUpdateInfoGenerate(ProcessId,
                                                     FWUpdateInfoType.eFW_UPDATE_INFO_VIEW_HARDWARE,
                                                     out AbortFlag,
                                                     out CorruptBootFirmware,
                                                     out fwStringListList,
                                                     out fwDictionaryList);
                }

                if (!terminationFlag)
                {
                    if (CorruptBootFirmware) // is TRUE if not all sub versions (FPGA, SMDUs, SMBoard, optional CPUOS etc. are available)
                    {
                        // Entries equal to '0.0.0' in the second returned list are printed as
                        // '---' instead.
                        fwUpdateInfoFirmwareVersionsModify(fwStringListList[1], "0.0.0", "---");
                    }

                    List<List<List<string>>> OutputGrid;
                    List<string> LogOutput;
                    // ViewType 1 with the 9999 'all' selection prints the full grid, with the
                    // archive file name and platform name passed along for the printout. The two
                    // false flags leave component filtering off, as in the other non-selective
                    // calls.
                    fwUpdateInfoOutput(fwStringListList,
                                                     fwFormatList,
                                                     9999,
                                                     selectedArchiveFileName,
                                                     currentPlatformName,
                                                     1,
                                                     scalexioSystemFlag, // ScalexioSystemFlag
                                                     out OutputGrid,
                                                     out LogOutput,
                                                     false, false
                                                     );

                    ConsoleOutput.TextOutput();

                    if (CorruptBootFirmware)
                    {
                        ConsoleOutput.TextOutputAndLog(messageHandlerAccessor.MToS(
                            new CorruptBootFirmwareIncompleteInventory()));
                    }
                }

                // golden code mode active?
                if (commandOptions.AttribHardware && (FwUpdateInstance as IFwUpdateManagerCmdTool).FwUpdateManagerGoldenCodeModeActive(ProcessId)) // is TRUE if platform is in golden code mode
                {
                    // The DS1007 variant of the warning is used for eMicroLabBoxFactory platforms;
                    // all others get the general one. currentPlatform must not be null when
                    // AttribHardware is set, since its type is read here.
                    if (currentPlatform.ProvidedPlatformType == FwEnumValues.eMicroLabBoxFactory && !terminationFlag)
                    {
                        ConsoleOutput.TextOutputAndLog(messageHandlerAccessor.MToS(
                            new SecuredModeViewWarningDS1007()));
                    }
                    else
                    {
                        ConsoleOutput.TextOutputAndLog(messageHandlerAccessor.MToS(
                            new SecuredModeViewWarning()));
                    }

                    // A platform in golden code mode makes the view return exitCode 1 even though
                    // the versions were printed.
                    exitCode = 1;
                }
            }
            catch
            {
                throw new ViewVersionsException();
            }
        }

        /// <summary>
        /// Programs firmware from the loaded archive onto CurrentPlatform. With AttribSelect it
        /// lists all components and programs the one the user picks. Otherwise it shows the
        /// differing components (or, with AttribRepair, all elements) and programs them after a
        /// confirmation. Nothing starts when no programming is needed or taHelper is null. exitCode
        /// is 1 for a partial archive without allow_partial, a failure or secured mode. It is 2
        /// after a successful silent run on SmartAPIUpdatePlatformCheck platforms, otherwise 0.
        /// </summary>
        public static void Program(uint ProcessId, 
                                    MessageHandlerAccessor messageHandlerAccessor,
                                    PlatformManagementAccessor pmAccessor,
                                    IFwUpdateManager FwUpdateInstance, 
                                    CommandOptions commandOptions,
                                    string selectedArchiveFileName,
                                    string currentPlatformName,
                                    IPlatformObjectBase CurrentPlatform,
                                    TransactionHelper taHelper, 
                                    bool scalexioSystemFlag,
                                    out bool terminationFlag,
                                    out int exitCode)
        {
            List<List<string>> fwStringListList = new List<List<string>>();
            List<Dictionary<string, string>> fwDictionaryList = new List<Dictionary<string, string>>();
            List<fwOutputFormat> fwFormatList = new List<fwOutputFormat>();
            List<string> LogOutput = null;

            bool AbortFlag = false;
            terminationFlag = false;
            exitCode = 0;

            // Polled after the command starts; any state other than eFW_CMD_RUNNING ends the wait.
            FWCommandState FwCommandState = FWCommandState.eFW_CMD_NOT_RUNNING;

            try
            {
                // fill in list element for progress per update component => 0%
                if (commandOptions.AttribSelect)
                {
                    // Selective mode adds an Index column so the user can name a component. Its
                    // info type lists all components, not only those that differ.
                    fwFormatList.Add(new fwOutputFormat() { Order = 4, Width = 12, Spacing = 2, Alignment = 1, Headline = "Current Version on Hardware" });
                    fwFormatList.Add(new fwOutputFormat() { Order = 3, Width = 12, Spacing = 1, Alignment = 1, Headline = "Available Version in Archive" });
                    fwFormatList.Add(new fwOutputFormat() { Order = 2, Width = 44, Spacing = 2, Alignment = -1, Headline = "Firmware Description" });
                    fwFormatList.Add(new fwOutputFormat() { Order = 1, Width = 6, Spacing = 2, Alignment = -1, Headline = "Index" });

                    (FwUpdateInstance as IFwUpdateManagerCmdTool).FwUpdateManagerCmdListUpdateInfoGenerate(ProcessId,
                                                     FWUpdateInfoType.eFW_UPDATE_INFO_PROGRAM_ALLCOMPONENTS,
                                                     out AbortFlag,
                                                     out fwStringListList,
                                                     out fwDictionaryList);
                }
                else
                {
                    // Non-selective listings have no Index column; the description is column 1.
                    fwFormatList.Add(new fwOutputFormat() { Order = 3, Width = 12, Spacing = 2, Alignment = 1, Headline = "Current Version on Hardware" });
                    fwFormatList.Add(new fwOutputFormat() { Order = 2, Width = 12, Spacing = 1, Alignment = 1, Headline = "Available Version in Archive" });
                    fwFormatList.Add(new fwOutputFormat() { Order = 1, Width = 44, Spacing = 2, Alignment = -1, Headline = "Firmware Description" });

                    // AttribRepair lists all elements, the default only the differing ones. Both
                    // overloads also return LogOutput, the informational lines shown before the
                    // confirmation.
                    if (commandOptions.AttribRepair)
                    {
                        (FwUpdateInstance as IFwUpdateManagerCmdTool).FwUpdateManagerCmdListUpdateInfoGenerate(ProcessId,
                                                     FWUpdateInfoType.eFW_UPDATE_INFO_REPAIR_ELEMENTSALL,
                                                     out AbortFlag,
                                                     out fwStringListList,
                                                     out fwDictionaryList,
                                                     out LogOutput);
                    }
                    else
                    {
                        (FwUpdateInstance as IFwUpdateManagerCmdTool).FwUpdateManagerCmdListUpdateInfoGenerate(ProcessId,
                                                     FWUpdateInfoType.eFW_UPDATE_INFO_PROGRAM_DIFFELEMENTSALL,
                                                     out AbortFlag,
                                                     out fwStringListList,
                                                     out fwDictionaryList,
                                                     out LogOutput);
                    }
                }

                // display version grid
                List<List<List<string>>> OutputGrid;
                List<string> OutputList;
                if (commandOptions.AttribSelect)
                {
                    // The OutputList from this call is what UpdateIndexCalculate uses below to
                    // turn the displayed index into a component index.
                    fwUpdateInfoOutput(fwStringListList,
                        fwFormatList,
                        9999,
                        selectedArchiveFileName,
                        currentPlatformName,
                        2, // VIEWTYPE_PROGRAM_ALLCOMPONENTS
                        scalexioSystemFlag,
                        out OutputGrid,
                        out OutputList,
                        false, false
                        );
                }
                else
                {
                    fwUpdateInfoOutput(fwStringListList,
                        fwFormatList,
                        9999,
                        selectedArchiveFileName, 
                        currentPlatformName,
                        1, // VIEWTYPE_PROGRAM_DIFFCOMPONENTS
                        scalexioSystemFlag,
                        out OutputGrid,
                        out OutputList,
                        false, false
                        );
                }

                ConsoleOutput.TextOutput();

                // TotalIndexProgramming is the index as typed, with 0 meaning quit. ActualIndex is
                // what UpdateIndexCalculate returns for it, and the command receives ActualIndex
                // minus one.
                int TotalIndexProgramming = 0;
                int ActualIndex = 0;

                // any programming required?
                if (fwStringListList[0].Count != 0) // entry used as flag if programming or repair (differential elements only) required or not
                {
                    // Without a TransactionHelper, the grid is only shown and nothing is asked or
                    // programmed. The golden code check at the end still runs.
                    if (taHelper != null)
                    {
                        // input update
                        if (commandOptions.AttribSelect)
                        {
                            // The number of entries in the first list is the highest accepted
                            // index.
                            TotalIndexProgramming = ConsoleInput.indexInputGet(fwStringListList[0].Count,
                                "Enter index of firmware to be programmed on\n" +
                                "platform " + currentPlatformName + " (or q to quit): ");

                            if (TotalIndexProgramming == 0) // quit entered?
                            {
                                ConsoleOutput.TextOutputAndLog("\nExiting without any changes.\n");

                                terminationFlag = true;
                            }
                            else
                            {
                                // new Micolabbox code modification
                                if (CommonUtils.SmartAPIUpdatePlatformCheck(CurrentPlatform.ProvidedPlatformType))
                                {
                                    ConsoleOutput.DoxBoxClearScreen();
                                }

                                // null means there is no list of equal indexes, unlike Repair,
                                // which passes its filtered indexes here.
                                ActualIndex = CommonUtils.UpdateIndexCalculate(TotalIndexProgramming, OutputList, null);
                            }
                        }
                        else if (AbortFlag && // exit without any changes in silent mode
                                    !commandOptions.AttribAllowPartial)
                        {
                            // A non-selective run whose archive lacks firmware for some updatable
                            // components (AbortFlag) stops here with exitCode 1 unless
                            // /allow_partial was given, and changes nothing.
                            ConsoleOutput.errorOutputAndLog("Selected archive does not contain firmware for all " +
                                                            "updatable components\nof platform " + currentPlatformName + ".");
                            ConsoleOutput.errorOutputAndLog("Use the /allow_partial option to enable partial programming.\n");

                            terminationFlag = true;
                            exitCode = 1;
                        }
                        else
                        {
                            // user acknowledge dialog
                            if (LogOutput != null && LogOutput.Count != 0)
                            {
                                // Informational lines from the info generation are written
                                // straight to the console, not logged, so the user sees them
                                // before answering.
                                Console.WriteLine();
                                Console.WriteLine();
                                Console.WriteLine("The following informational messages are available:");
                                Console.WriteLine();

                                foreach (string LogString in LogOutput)
                                {
                                    Console.WriteLine(LogString);
                                }

                                Console.WriteLine();
                            }

                            // Declining sets terminationFlag but leaves exitCode at 0.
                            if (!ConsoleInput.userAcknowledgeGet(
                                "Platform " + currentPlatformName +
                                " will be programmed with the displayed firmware components.\n" +
                                "Continue ?"))
                            {
                                terminationFlag = true;
                            }
                            // new Micolabbox code modification
                            else if (CommonUtils.SmartAPIUpdatePlatformCheck(CurrentPlatform.ProvidedPlatformType))
                            {
                                // The screen is cleared only after a yes, and only for platforms
                                // that pass SmartAPIUpdatePlatformCheck.
                                ConsoleOutput.DoxBoxClearScreen();
                            }
                        }

                        // Every path above that set terminationFlag skips the whole programming
                        // block. Otherwise the run continues to the application stop check.
                        if (!terminationFlag)
                        {
                            ConsoleOutput.TextOutput();

                            // FwUpdateManagerCmdListApplStopCheck must return true before anything
                            // is written. False prints the abort message and ends with
                            // terminationFlag set.
                            if (FwUpdateInstance.FwUpdateManagerCmdListApplStopCheck(ProcessId))
                            {
                                // query stop of end user applications and services
                                // PlatformShutdown in Programming process
                                List<string> affectedPlatforms;
                                // The transaction covers every name AffectedPlatformsGet returns.
                                // For an eScalexioFactory platform this can include other
                                // platforms with the same parent value, not only CurrentPlatform.
                                AffectedPlatformsGet(pmAccessor, CurrentPlatform, out affectedPlatforms);

                                // A false result throws PlatformAllocatedByOtherTool. It is not
                                // among the types rethrown by name below, so it ends as a
                                // ProgramException unless it derives from one of them.
                                if (taHelper.StartTransaction(affectedPlatforms))
                                {
                                    if (commandOptions.AttribSelect)
                                    {
                                        // prepare update components for selective programming
                                        List<uint> fwUpdateComponentsToProgram = new List<uint>();

                                        // Only one component is prepared. Example: ActualIndex 3
                                        // prepares and programs component 2 of the manager's
                                        // 0-based list.
                                        fwUpdateComponentsToProgram.Add((uint)(ActualIndex - 1));

                                        // FwUpdateManagerCmdListStartPrepare must succeed before
                                        // FwUpdateManagerCmdListStart; false aborts without
                                        // programming.
                                        if (FwUpdateInstance.FwUpdateManagerCmdListStartPrepare(ProcessId,
                                                                                                     fwUpdateComponentsToProgram))
                                        {
                                            // start programming (index ranges from 1 to n, command from FwUpdateManager starts with 0, so ranges 
                                            // from 0 to n-1 => therefore index - 1)
                                            if (!commandOptions.AttribSilent)
                                            {
                                                // Selective programming always asks for an exclusive
                                                // lock.
                                                FwUpdateInstance.FwUpdateManagerCmdListStart(ProcessId,
                                                    FWCommand.eFW_CMD_PROGRAM_SELECTED,
                                                    FWCommandModifier.eFW_CMD_MOD_NONE |
                                                    FWCommandModifier.eFW_CMD_MOD_EXCLUSIVE_LOCK,
                                                    (uint)(ActualIndex - 1));
                                            }
                                            else
                                            {
                                                // Silent selective programming uses the single
                                                // combined modifier instead of ORing SILENT with
                                                // EXCLUSIVE_LOCK.
                                                FwUpdateInstance.FwUpdateManagerCmdListStart(ProcessId,
                                                    FWCommand.eFW_CMD_PROGRAM_SELECTED,
                                                    FWCommandModifier.eFW_CMD_MOD_SILENT_EXCLUSIVE_LOCK,
                                                    (uint)(ActualIndex - 1));
                                            }
                                        }
                                        else
                                        {
                                            ConsoleOutput.TextOutputAndLog("Operation aborted. Exiting without any changes.\n");
                                            terminationFlag = true;
                                        }
                                    }
                                    else
                                    {                                        
                                        ConsoleOutput.TextOutput();

                                        // prepare all update components for programming
                                        List<uint> fwUpdateComponentsToProgram = null; // must be null if all elements are applied

                                        if (FwUpdateInstance.FwUpdateManagerCmdListStartPrepare(ProcessId,
                                                                                                     fwUpdateComponentsToProgram))
                                        {
                                            // In the all-elements path, only repair runs take the
                                            // exclusive lock; a plain program run uses NONE or
                                            // SILENT.
                                            if (commandOptions.AttribRepair)
                                            {
                                                if (!commandOptions.AttribSilent)
                                                {
                                                    FwUpdateInstance.FwUpdateManagerCmdListStart(ProcessId,
                                                    FWCommand.eFW_CMD_PROGRAM_SELECTED,
                                                    FWCommandModifier.eFW_CMD_MOD_NONE |
                                                    FWCommandModifier.eFW_CMD_MOD_EXCLUSIVE_LOCK);
                                                }
                                                else
                                                {
                                                    FwUpdateInstance.FwUpdateManagerCmdListStart(ProcessId,
                                                    FWCommand.eFW_CMD_PROGRAM_SELECTED,
                                                    FWCommandModifier.eFW_CMD_MOD_SILENT_EXCLUSIVE_LOCK);
                                                }
                                            }
                                            else if (!commandOptions.AttribSilent)
                                            {
                                                // A plain, non-silent program run adds no extra
                                                // modifier.
                                                FwUpdateInstance.FwUpdateManagerCmdListStart(ProcessId,
                                                FWCommand.eFW_CMD_PROGRAM_SELECTED,
                                                FWCommandModifier.eFW_CMD_MOD_NONE);
                                            }
                                            else
                                            {
                                                FwUpdateInstance.FwUpdateManagerCmdListStart(ProcessId,
                                                FWCommand.eFW_CMD_PROGRAM_SELECTED,
                                                FWCommandModifier.eFW_CMD_MOD_SILENT);
                                            }
                                        }
                                        else
                                        {
                                            ConsoleOutput.TextOutputAndLog("Operation aborted. Exiting without any changes.\n");
                                            terminationFlag = true;
                                        }
                                    }

                                    ConsoleOutput.TextOutput();
                                    ConsoleOutput.TextOutput();

                                    // wait for process end
                                    if (!terminationFlag)
                                    {
                                        // Blocks the calling thread, checking the status every 200
                                        // ms until it leaves eFW_CMD_RUNNING. There is no time
                                        // limit; the loop ends only when the state changes.
                                        do
                                        {
                                            System.Threading.Thread.Sleep(200);
                                            FwUpdateInstance.FwUpdateManagerCmdListStatusGet(ProcessId,
                                                                                              ref FwCommandState);
                                        } while (FwCommandState == FWCommandState.eFW_CMD_RUNNING);

                                        // release PM allocation
                                        taHelper.FinishTransaction(new string[] {CurrentPlatform.PoName});

                                        // reload actual inventory
                                        try
                                        {
                                            // The transaction is finished for
                                            // CurrentPlatform.PoName before the inventory is
                                            // reloaded. Reading the platform type is guarded and
                                            // falls back to eUndefinedPlatform, which leads to the
                                            // plain reload path.
                                            PlatformType TmpPlatformType = FwEnumValues.eUndefinedPlatform;

                                            try
                                            {
                                                TmpPlatformType = CurrentPlatform.ProvidedPlatformType;
                                            }
                                            catch
                                            {
                                                TmpPlatformType = FwEnumValues.eUndefinedPlatform;
                                            }

                                            // For selective runs on the eMicroLabBoxFactory and
                                            // eMicroLabBoxProduction types, the reload runs on a
                                            // worker thread. Meanwhile this thread calls
                                            // Application.DoEvents every 100 ms until the worker
                                            // ends, so queued Windows messages on this thread keep
                                            // being processed during the reload.
                                            if (commandOptions.AttribSelect && // SCALEXIO and MicroLabBox A need special handling if only one element in release if updated
                                                    (TmpPlatformType == FwEnumValues.eMicroLabBoxFactory ||
                                                     TmpPlatformType == FwEnumValues.eMicroLabBoxProduction))
                                            {
                                                Exception reloadException = null;
                                                // The worker stores any exception instead of letting
                                                // it escape; an unhandled exception on a worker
                                                // thread would end the process rather than reach
                                                // this code. It is rethrown on this thread once the
                                                // worker has finished.
                                                Thread SeperateThread = new Thread(() => { try { FwUpdateInstance.FwUpdateManagerCmdListInventoryReload(ProcessId); } catch (Exception e) { reloadException = e; } });
                                                SeperateThread.Start();
                                                do
                                                {
                                                    System.Windows.Forms.Application.DoEvents();
                                                    System.Threading.Thread.Sleep(100);
                                                }
                                                while (SeperateThread.IsAlive);
                                                // Checked only after IsAlive turns false, so the
                                                // captured value is final.
                                                if (reloadException != null)
                                                {
                                                    throw reloadException;
                                                }
                                            }
                                            else
                                            {
                                                // All other platform types, and non-selective runs,
                                                // reload on the calling thread.
                                                FwUpdateInstance.FwUpdateManagerCmdListInventoryReload(ProcessId);
                                            }
                                        }
                                        catch
                                        {
                                            // Any failure of the reload above, threaded or not,
                                            // gets one more plain reload. If that one throws too,
                                            // the exception leaves through the outer catch.
                                            FwUpdateInstance.FwUpdateManagerCmdListInventoryReload(ProcessId);
                                        }

                                        // get summary
                                        fwStringListList = new List<List<string>>();
                                        // Summary columns: description, then previous, new and
                                        // expected version on hardware, then the result.
                                        fwFormatList = new List<fwOutputFormat>();

                                        fwFormatList.Add(new fwOutputFormat() { Order = 2, Width = 12, Spacing = 4, Alignment = 1, Headline = "Previous Version on Hardware" });
                                        fwFormatList.Add(new fwOutputFormat() { Order = 3, Width = 12, Spacing = 3, Alignment = 1, Headline = "New Version on Hardware" });
                                        fwFormatList.Add(new fwOutputFormat() { Order = 4, Width = 12, Spacing = 2, Alignment = 1, Headline = "Expected Version on Hardware" });
                                        fwFormatList.Add(new fwOutputFormat() { Order = 5, Width = 8, Spacing = 3, Alignment = 1, Headline = "Update Result" });
                                        fwFormatList.Add(new fwOutputFormat() { Order = 1, Width = 44, Spacing = 2, Alignment = -1, Headline = "Firmware Description" });

                                        // Selective and repair runs get the single-component
                                        // summary; default runs get the differential summary.
                                        if (commandOptions.AttribSelect)
                                        {
                                           (FwUpdateInstance as IFwUpdateManagerCmdTool).FwUpdateManagerCmdListUpdateInfoGenerate(ProcessId,
                                                                                                        FWUpdateInfoType.eFW_UPDATE_INFO_PROGRAM_SINGLECOMPONENT,
                                                                                                        out AbortFlag,
                                                                                                        out fwStringListList,
                                                                                                        out fwDictionaryList);
                                        }
                                        else if (commandOptions.AttribRepair)
                                        {
                                           (FwUpdateInstance as IFwUpdateManagerCmdTool).FwUpdateManagerCmdListUpdateInfoGenerate(ProcessId,
                                                                                                        FWUpdateInfoType.eFW_UPDATE_INFO_PROGRAM_SINGLECOMPONENT,
                                                                                                        out AbortFlag,
                                                                                                        out fwStringListList,
                                                                                                        out fwDictionaryList);
                                        }
                                        else
                                        {
                                           (FwUpdateInstance as IFwUpdateManagerCmdTool).FwUpdateManagerCmdListUpdateInfoGenerate(ProcessId,
                                               FWUpdateInfoType.eFW_UPDATE_INFO_PROGRAM_DIFFELEMENTS,
                                               out AbortFlag,
                                               out fwStringListList,
                                               out fwDictionaryList);
                                        }

                                        ConsoleOutput.TextOutput();

                                        // display version grid
                                        if (commandOptions.AttribSelect)
                                        {
                                            // The typed index minus one, not ActualIndex, is
                                            // passed as the selected component.
                                            fwUpdateInfoOutput(fwStringListList,
                                                fwFormatList,
                                                TotalIndexProgramming - 1, // SelectedComponent
                                                selectedArchiveFileName,
                                                currentPlatformName,
                                                1,                         // ViewType
                                                scalexioSystemFlag,
                                                out OutputGrid,
                                                out OutputList,
                                                false, false
                                                );
                                        }
                                        else
                                        {
                                            // 9999 shows every summary row.
                                            fwUpdateInfoOutput(fwStringListList,
                                                fwFormatList,
                                                9999,                      // SelectedComponent 9999 => all
                                                selectedArchiveFileName,
                                                currentPlatformName,
                                                1,                         // ViewType
                                                scalexioSystemFlag,
                                                out OutputGrid,
                                                out OutputList,
                                                false, false
                                                );
                                        }

                                        ConsoleOutput.TextOutput();

                                        // display overall result
                                        bool IsOverallResultSuccess;
                                        string UserInfoString;
                                        uint ReturnCode;
                                                                             
                                        // IsOverallResultSuccess decides between the success text
                                        // and the failure text; UserInfoString is the final user
                                        // message.
                                        FwUpdateInstance.FwUpdateManagerCmdListOverallResultGet(ProcessId,
                                                                                                   out IsOverallResultSuccess,
                                                                                                   out ReturnCode,
                                                                                                   out UserInfoString);

                                        if (IsOverallResultSuccess)
                                        {
                                            ConsoleOutput.TextOutputAndLog("\nPlatform " + currentPlatformName + 
                                                " has been programmed successfully.");
                                            ConsoleOutput.TextOutput();
                                            ConsoleOutput.finalUserMessageDisplay(UserInfoString);
                                            ConsoleOutput.TextOutput();

                                            // reboot dialog executed
                                            if (UserInfoString != null)
                                            {
                                                // A non-null user message counts as the reboot
                                                // notice having been shown, which callers see
                                                // through RebootDialogExecuted.
                                                rebootDialogExecuted = true;
                                            }
                                        }
                                        else
                                        {
                                            ConsoleOutput.errorOutputAndLog("\nProgramming of platform " + 
                                                currentPlatformName + " failed.");

                                            // display reboot dialog on command tool, execution environment: e.g. ControlDesk Next Generation special notification
                                            try
                                            {
                                                // The power-down hint is only for platforms that
                                                // SmartAPIUpdatePlatformCheck accepts; an exception
                                                // while checking just skips it.
                                                if (CommonUtils.SmartAPIUpdatePlatformCheck(CurrentPlatform.ProvidedPlatformType))
                                                {
                                                    ConsoleOutput.errorOutputAndLog("\nPower down the platform.\n" +
                                                        "Then, switch it on again and repeat the update process, " +
                                                        "if necessary.");
                                                }
                                            }
                                            catch
                                            {
                                            }

                                            // exitCode 1 marks the failed run and makes the
                                            // silent-run branch below skip it.
                                            exitCode = 1;
                                        }

                                        ConsoleOutput.TextOutput();

                                        // application message on silent update of SCALEXIO LabBox
                                        if (CommonUtils.SmartAPIUpdatePlatformCheck(CurrentPlatform.ProvidedPlatformType))
                                        {
                                            // revert to original desktop in case of a console application being started in a batch using /q option
                                            if (commandOptions.AttribSilent && exitCode != 1)
                                            {
                                                // After a successful silent run on these platforms,
                                                // the reboot notice is printed and exitCode becomes
                                                // 2, distinct from plain success.
                                                ConsoleOutput.TextOutput(ConsoleOutput.msgHandlerAccessor.MToS(
                                                    new
                                                    torneTec.PlatformManagement.FwManagerCmd.Messages.
                                                        SCALEXIOUpdFinishRebootInfo()));

                                                exitCode = 2;
                                            }
                                        }

                                        ConsoleOutput.TextOutput();
                                    }
                                }
                                else
                                {
                                    throw new PlatformAllocatedByOtherTool();
                                }
                            }
                            else
                            {
                                // Reached when FwUpdateManagerCmdListApplStopCheck returns false.
                                ConsoleOutput.TextOutputAndLog("Operation aborted. Exiting without any changes.\n");
                                terminationFlag = true;
                            }
                        }
                    }
                }
                else
                {
                    // No programming is needed. The repair info for all elements is generated only
                    // to tell an archive without firmware for this platform apart from one whose
                    // versions already match.
                    ConsoleOutput.TextOutput();

                    (FwUpdateInstance as IFwUpdateManagerCmdTool).FwUpdateManagerCmdListUpdateInfoGenerate(ProcessId,
                                                 FWUpdateInfoType.eFW_UPDATE_INFO_REPAIR_ELEMENTSALL,
                                                 out AbortFlag,
                                                 out fwStringListList,
                                                 out fwDictionaryList);

                    if (fwStringListList[0].Count == 0) // check versions in archive - no firmware versions in archive available?
                    {
                        ConsoleOutput.TextOutputAndLog(
                            "Selected archive does not contain any firmware for\n" +
                            "platform " + currentPlatformName + ".\n" +
                            "\n" +
                            "Exiting without any changes.\n");
                    }
                    else // check versions in archive against versions on hardware - no newer firmware versions in archive available?
                    {
                        ConsoleOutput.TextOutputAndLog(
                            "Versions in archive are equal to versions on platform " + currentPlatformName + ".\n" +
                            "\n" +
                            "Exiting without any changes.\n");
                    }
                }

                // golden code mode active?
                if ((FwUpdateInstance as IFwUpdateManagerCmdTool).FwUpdateManagerGoldenCodeModeActive(ProcessId)) // is TRUE if platform is in golden code mode
                {
                    // Checked on every path that did not throw, including quit and nothing-to-do.
                    // The DS1007 variant is used for eMicroLabBoxFactory unless the run already
                    // failed. exitCode is then forced to 1, replacing a 0 or 2.
                    if (CurrentPlatform.ProvidedPlatformType == FwEnumValues.eMicroLabBoxFactory && exitCode != 1)
                    {
                        ConsoleOutput.TextOutputAndLog(messageHandlerAccessor.MToS(
                            new SecuredModeFirmwareUpdateWarningDS1007()));
                    }
                    else
                    {
                        ConsoleOutput.TextOutputAndLog(messageHandlerAccessor.MToS(
                            new SecuredModeFirmwareUpdateWarning()));
                    }

                    // if security mode was detected an error code is set for Program, Repair, Update and RestoreBfw
                    exitCode = 1;
                }
            }
            catch (Exception ex)
            {
                // Each listed exception type is rethrown as a new instance of the same type,
                // without the caught one attached, so callers can still branch on the type. The
                // order of the checks matters only where the types inherit from each other.
                if (ex is CommonControlDeskNGInstanceRunningException)
                {
                    throw new CommonControlDeskNGInstanceRunningException();
                }
                else if (ex is CommonControlDeskInstanceRunningException)
                {
                    throw new CommonControlDeskInstanceRunningException();
                }
                else if (ex is CommonFwManagerGuiInstanceRunningException)
                {
                    throw new CommonFwManagerGuiInstanceRunningException();
                }
                else if (ex is CommonFwManagerCmdInstanceRunningException)
                {
                    throw new CommonFwManagerCmdInstanceRunningException();
                }
                else if (ex is CommonAutomationDeskInstanceRunningException)
                {
                    throw new CommonAutomationDeskInstanceRunningException();
                }
                else if (ex is CommonModelDeskInstanceRunningException)
                {
                    throw new CommonModelDeskInstanceRunningException();
                }
                else if (ex is CommonMotionDeskInstanceRunningException)
                {
                    throw new CommonMotionDeskInstanceRunningException();
                }
                else if (ex is CommonFwManagerCmdExitWithoutAnyChangesException)
                {
                    throw new CommonFwManagerCmdExitWithoutAnyChangesException();
                }
                else if (ex is ArcHandlingGoldenCodeAndSilentModeException)
                {
                    throw new ArcHandlingGoldenCodeAndSilentModeException();
                }
                else if (ex is ArcHandlingCorruptBootFirmwareAndSilentModeException)
                {
                    throw new ArcHandlingCorruptBootFirmwareAndSilentModeException();
                }
                else if (ex is ArcHandlingUnsupportedArchiveFormatException)
                {
                    throw new ArcHandlingUnsupportedArchiveFormatException();
                }
                else if (ex is ArcHandlingArchiveDoesNotSupport64BitException)
                {
                    throw new ArcHandlingArchiveDoesNotSupport64BitException();
                }
                else if (ex is ArcHandlingArchiveDoesNotSupport32BitException)
                {
                    throw new ArcHandlingArchiveDoesNotSupport32BitException();
                }
                else if (ex is PfHandlingPfInUpdateModeException)
                {
                    throw new PfHandlingPfInUpdateModeException();
                }
                else if (ex is PfHandlingInventoryInconsistentAfterUpdateException)
                {
                    throw new PfHandlingInventoryInconsistentAfterUpdateException();
                }
                else if (ex is PfHandlingRootInventoryLoadError)
                {
                    throw new PfHandlingRootInventoryLoadError();
                }
                else if (ex is PfHandlingSCALEXIORootInventoryLoadError)
                {
                    throw new PfHandlingSCALEXIORootInventoryLoadError();
                }
                else if (ex is ArcHandlingInconsistentArchiveException)
                {
                    // non-commonized Exception from firmware update
                    throw new ArcHandlingInconsistentArchiveException();
                }
                else if (ex is CommonFwManagerRepairCommandInSecuredModeException)
                {
                    throw new CommonFwManagerRepairCommandInSecuredModeException();
                }
                else if (ex is CommonFwManagerRepairCommandAndCorruptBootFirmwareException)
                {
                    throw new CommonFwManagerRepairCommandAndCorruptBootFirmwareException();
                }
                else if (ex is CommonFwManagerProgramCommandAndCorruptBootFirmwareException)
                {
                    throw new CommonFwManagerProgramCommandAndCorruptBootFirmwareException();
                }
                else if (ex is FwUpdateManagerException)
                {
                    // Only an FwUpdateManagerException is kept as the inner exception; every other
                    // failure becomes a bare ProgramException.
                    throw new ProgramException(ex);
                }
                else
                {
                    throw new ProgramException();
                }
            }
        }

        /// <summary>
        /// Repairs firmware using the same prompt, transaction, start, poll, reload and summary
        /// steps as Program. Selective repair offers only the rows the output filter returns. If
        /// there are none, it prints that no repair is possible and quits. Repair uses no exclusive
        /// lock, no partial-archive check and no informational lines. Exit codes are 1 on failure
        /// or secured mode and 2 after a successful silent run on SmartAPIUpdatePlatformCheck
        /// platforms.
        /// </summary>
        public static void Repair(uint ProcessId, 
                                    MessageHandlerAccessor messageHandlerAccessor,
                                    PlatformManagementAccessor pmAccessor,
                                    IFwUpdateManager FwUpdateInstance, 
                                    CommandOptions commandOptions,
                                    string selectedArchiveFileName,
                                    string currentPlatformName,
                                    IPlatformObjectBase CurrentPlatform,
                                    TransactionHelper taHelper, 
                                    bool scalexioSystemFlag,
                                    out bool terminationFlag,
                                    out int exitCode)
        {
            List<List<string>> fwStringListList = new List<List<string>>();
            List<Dictionary<string, string>> fwDictionaryList = new List<Dictionary<string, string>>();
            List<fwOutputFormat> fwFormatList = new List<fwOutputFormat>();

            bool AbortFlag = false;
            // Filled by fwUpdateInfoOutput in selective mode only; it stays null otherwise and is
            // read only in selective mode.
            List<int> EqualIndexes = null;
            terminationFlag = false;
            exitCode = 0;

            FWCommandState FwCommandState = FWCommandState.eFW_CMD_NOT_RUNNING;

            try
            {
                // fill in list element for progress per update component => 0%
                if (commandOptions.AttribSelect)
                {
                    fwFormatList.Add(new fwOutputFormat() { Order = 4, Width = 12, Spacing = 2, Alignment = 1, Headline = "Current Version on Hardware" });
                    fwFormatList.Add(new fwOutputFormat() { Order = 3, Width = 12, Spacing = 1, Alignment = 1, Headline = "Available Version in Archive" });
                    fwFormatList.Add(new fwOutputFormat() { Order = 2, Width = 44, Spacing = 2, Alignment = -1, Headline = "Firmware Description" });
                    fwFormatList.Add(new fwOutputFormat() { Order = 1, Width = 6, Spacing = 2, Alignment = -1, Headline = "Index" });

                    (FwUpdateInstance as IFwUpdateManagerCmdTool).FwUpdateManagerCmdListUpdateInfoGenerate(ProcessId,
                                                     FWUpdateInfoType.eFW_UPDATE_INFO_PROGRAM_ALLCOMPONENTS,
                                                     out AbortFlag,
                                                     out fwStringListList,
                                                     out fwDictionaryList);
                }
                else
                {
                    // Non-selective repair uses the differential repair info type.
                    fwFormatList.Add(new fwOutputFormat() { Order = 3, Width = 12, Spacing = 2, Alignment = 1, Headline = "Current Version on Hardware" });
                    fwFormatList.Add(new fwOutputFormat() { Order = 2, Width = 12, Spacing = 1, Alignment = 1, Headline = "Available Version in Archive" });
                    fwFormatList.Add(new fwOutputFormat() { Order = 1, Width = 44, Spacing = 2, Alignment = -1, Headline = "Firmware Description" });

                    (FwUpdateInstance as IFwUpdateManagerCmdTool).FwUpdateManagerCmdListUpdateInfoGenerate(ProcessId,
                                                     FWUpdateInfoType.eFW_UPDATE_INFO_REPAIR_DIFFELEMENTSALL,
                                                     out AbortFlag,
                                                     out fwStringListList,
                                                     out fwDictionaryList);
                }

                // display version grid
                List<List<List<string>>> OutputGrid;
                List<string> OutputList;
                if (commandOptions.AttribSelect)
                {
                    // With both filter flags set, fwUpdateInfoOutput also returns the indexes the
                    // user may pick from. An empty result below means nothing can be repaired.
                    EqualIndexes = fwUpdateInfoOutput(fwStringListList,
                                                     fwFormatList,
                                                     9999,
                                                     selectedArchiveFileName,
                                                     currentPlatformName,
                                                     2, // VIEWTYPE_PROGRAM_ALLCOMPONENTS
                                                     scalexioSystemFlag,
                                                     out OutputGrid, out OutputList,
                                                     true, true); // filter components
                }
                else
                {
                    // Non-selective repair prints every row, without filtering.
                    fwUpdateInfoOutput(fwStringListList,
                                                     fwFormatList,
                                                     9999,
                                                     selectedArchiveFileName,
                                                     currentPlatformName,
                                                     1,
                                                     scalexioSystemFlag,
                                                     out OutputGrid, out OutputList,
                                                     false, false); // VIEWTYPE_REPAIR_DIFFCOMPONENTS
                }

                ConsoleOutput.TextOutput();

                int TotalIndexProgramming = 0;
                int ActualIndex = 0;

                // any repair possible?
                if (fwStringListList[0].Count != 0) // entry used as flag if programming or repair (differential elements only) required or not
                {
                    if (taHelper != null)
                    {
                        // input update
                        if (commandOptions.AttribSelect)
                        {
                            // The prompt appears only when at least one index is offered.
                            // Otherwise TotalIndexProgramming is forced to 0 and the run takes the
                            // quit path below.
                            if (EqualIndexes.Count != 0)
                            {
                                TotalIndexProgramming = ConsoleInput.indexInputGet(fwStringListList[0].Count,
                                                            "\n\nEnter index of firmware to be repaired on\n" +
                                                            "platform " + currentPlatformName + " (or q to quit): ");
                            }
                            else
                            {
                                TotalIndexProgramming = 0;
                                ConsoleOutput.TextOutputAndLog("No repair possible, because no equal firmware versions on platform and in archive.\n");
                            }

                            if (TotalIndexProgramming == 0) // quit entered?
                            {
                                ConsoleOutput.TextOutputAndLog("\nExiting without any changes.\n");

                                terminationFlag = true;
                            }
                            else
                            {
                                // new Micolabbox code modification
                                if (CommonUtils.SmartAPIUpdatePlatformCheck(CurrentPlatform.ProvidedPlatformType))
                                {
                                    ConsoleOutput.DoxBoxClearScreen();
                                }

                                // EqualIndexes is passed so the typed index is resolved against
                                // the filtered rows.
                                ActualIndex = CommonUtils.UpdateIndexCalculate(TotalIndexProgramming, OutputList, EqualIndexes);
                            }
                        }
                        else
                        {
                            // user acknowledge dialog
                            if (!ConsoleInput.userAcknowledgeGet(
                                "Platform " + currentPlatformName +
                                " will be repaired with the displayed firmware components.\n" +
                                "Continue ?"))
                            {
                                terminationFlag = true;
                            }
                            // new Micolabbox code modification
                            else if (CommonUtils.SmartAPIUpdatePlatformCheck(CurrentPlatform.ProvidedPlatformType))
                            {
                                ConsoleOutput.DoxBoxClearScreen();
                            }
                        }

                        if (!terminationFlag)
                        {
                            ConsoleOutput.TextOutput();

                            if (FwUpdateInstance.FwUpdateManagerCmdListApplStopCheck(ProcessId))
                            {
                                // query stop of end user applications and services
                                // PlatformShutdown in Programming process
                                List<string> affectedPlatforms;
                                AffectedPlatformsGet(pmAccessor, CurrentPlatform, out affectedPlatforms);

                                // As in Program, a false transaction start throws
                                // PlatformAllocatedByOtherTool, which then goes through the catch
                                // below.
                                if (taHelper.StartTransaction(affectedPlatforms))
                                {
                                    if (commandOptions.AttribSelect)
                                    {
                                        // prepare update components for selective programming
                                        List<uint> fwUpdateComponentsToProgram = new List<uint>();

                                        fwUpdateComponentsToProgram.Add((uint)(ActualIndex - 1));

                                        if (FwUpdateInstance.FwUpdateManagerCmdListStartPrepare(ProcessId,
                                                                                                     fwUpdateComponentsToProgram))
                                        {
                                            // start selective repairing (index ranges from 1 to n, command from FwUpdateManager starts with 0, so ranges 
                                            // from 0 to n-1 => therefore index - 1)
                                            if (!commandOptions.AttribSilent)
                                            {
                                                // Selective repair passes ActualIndex - 1 as the
                                                // component, like Program, but with only NONE or
                                                // SILENT as modifier.
                                                FwUpdateInstance.FwUpdateManagerCmdListStart(ProcessId,
                                                    FWCommand.eFW_CMD_REPAIR_SELECTED,
                                                    FWCommandModifier.eFW_CMD_MOD_NONE,
                                                    (uint)(ActualIndex - 1));
                                            }
                                            else
                                            {
                                                FwUpdateInstance.FwUpdateManagerCmdListStart(ProcessId,
                                                    FWCommand.eFW_CMD_REPAIR_SELECTED,
                                                    FWCommandModifier.eFW_CMD_MOD_SILENT,
                                                    (uint)(ActualIndex - 1));
                                            }
                                        }
                                        else
                                        {
                                            ConsoleOutput.TextOutputAndLog("Operation aborted. Exiting without any changes.\n");
                                            terminationFlag = true;
                                        }
                                    }
                                    else
                                    {                                        
                                        ConsoleOutput.TextOutput();

                                        // prepare differential update components for repairing
                                        List<uint> fwUpdateComponentsToProgram = null; // must be null if all elements are applied

                                        if (FwUpdateInstance.FwUpdateManagerCmdListStartPrepare(ProcessId,
                                                                                                     fwUpdateComponentsToProgram))
                                        {
                                            // start differential repairing
                                            if (!commandOptions.AttribSilent)
                                            {
                                                // No component index is passed; the null list given
                                                // to the preparation stands for all elements.
                                                FwUpdateInstance.FwUpdateManagerCmdListStart(ProcessId,
                                                FWCommand.eFW_CMD_REPAIR_SELECTED,
                                                FWCommandModifier.eFW_CMD_MOD_NONE);
                                            }
                                            else
                                            {
                                                FwUpdateInstance.FwUpdateManagerCmdListStart(ProcessId,
                                                FWCommand.eFW_CMD_REPAIR_SELECTED,
                                                FWCommandModifier.eFW_CMD_MOD_SILENT);
                                            }
                                        }
                                        else
                                        {
                                            ConsoleOutput.TextOutputAndLog("Operation aborted. Exiting without any changes.\n");
                                            terminationFlag = true;
                                        }
                                    }

                                    ConsoleOutput.TextOutput();
                                    ConsoleOutput.TextOutput();

                                    // wait for process end
                                    if (!terminationFlag)
                                    {
                                        do
                                        {
                                            // Same 200 ms polling without a time limit as in
                                            // Program.
                                            System.Threading.Thread.Sleep(200);
                                            FwUpdateInstance.FwUpdateManagerCmdListStatusGet(ProcessId,
                                                                                              ref FwCommandState);
                                        } while (FwCommandState == FWCommandState.eFW_CMD_RUNNING);

                                        // release PM allocation
                                        taHelper.FinishTransaction(new string[] {CurrentPlatform.PoName});

                                        // reload actual inventory
                                        try
                                        {
                                            PlatformType TmpPlatformType = FwEnumValues.eUndefinedPlatform;

                                            try
                                            {
                                                TmpPlatformType = CurrentPlatform.ProvidedPlatformType;
                                            }
                                            catch
                                            {
                                                TmpPlatformType = FwEnumValues.eUndefinedPlatform;
                                            }

                                            if (commandOptions.AttribSelect && // SCALEXIO and MicroLabBox A need special handling if only one element in release if updated
                                                    (TmpPlatformType == FwEnumValues.eMicroLabBoxFactory ||
                                                     TmpPlatformType == FwEnumValues.eMicroLabBoxProduction))
                                            {
                                                Exception reloadException = null;
                                                // Same worker-thread reload with
                                                // Application.DoEvents as in Program, for selective
                                                // runs on the two MicroLabBox types, with a plain
                                                // retry on failure.
                                                Thread SeperateThread = new Thread(() => { try { FwUpdateInstance.FwUpdateManagerCmdListInventoryReload(ProcessId); } catch (Exception e) { reloadException = e; } });
                                                SeperateThread.Start();
                                                do
                                                {
                                                    System.Windows.Forms.Application.DoEvents();
                                                    System.Threading.Thread.Sleep(100);
                                                }
                                                while (SeperateThread.IsAlive);
                                                if (reloadException != null)
                                                {
                                                    throw reloadException;
                                                }
                                            }
                                            else
                                            {
                                                FwUpdateInstance.FwUpdateManagerCmdListInventoryReload(ProcessId);
                                            }
                                        }
                                        catch
                                        {
                                            FwUpdateInstance.FwUpdateManagerCmdListInventoryReload(ProcessId);
                                        }

                                        // get summary
                                        fwStringListList = new List<List<string>>();
                                        fwFormatList = new List<fwOutputFormat>();

                                        fwFormatList.Add(new fwOutputFormat() { Order = 2, Width = 12, Spacing = 4, Alignment = 1, Headline = "Previous Version on Hardware" });
                                        fwFormatList.Add(new fwOutputFormat() { Order = 3, Width = 12, Spacing = 3, Alignment = 1, Headline = "New Version on Hardware" });
                                        fwFormatList.Add(new fwOutputFormat() { Order = 4, Width = 12, Spacing = 2, Alignment = 1, Headline = "Expected Version on Hardware" });
                                        // The result column here is 'Repair Result' and 7
                                        // characters wide, instead of 8.
                                        fwFormatList.Add(new fwOutputFormat() { Order = 5, Width = 7, Spacing = 3, Alignment = 1, Headline = "Repair Result" });
                                        fwFormatList.Add(new fwOutputFormat() { Order = 1, Width = 44, Spacing = 2, Alignment = -1, Headline = "Firmware Description" });

                                        // Selective repair gets the single-component summary;
                                        // otherwise the differential repair summary is used.
                                        if (commandOptions.AttribSelect)
                                        {
                                           (FwUpdateInstance as IFwUpdateManagerCmdTool).FwUpdateManagerCmdListUpdateInfoGenerate(ProcessId,
                                               FWUpdateInfoType.eFW_UPDATE_INFO_PROGRAM_SINGLECOMPONENT,
                                               out AbortFlag,
                                               out fwStringListList,
                                               out fwDictionaryList);
                                        }
                                        else
                                        {
                                           (FwUpdateInstance as IFwUpdateManagerCmdTool).FwUpdateManagerCmdListUpdateInfoGenerate(ProcessId,
                                               FWUpdateInfoType.eFW_UPDATE_INFO_REPAIR_DIFFELEMENTS,
                                               out AbortFlag,
                                               out fwStringListList,
                                               out fwDictionaryList);
                                        }

                                        ConsoleOutput.TextOutput();

                                        // display version grid
                                        if (commandOptions.AttribSelect)
                                        {
                                            fwUpdateInfoOutput(fwStringListList,
                                                fwFormatList,
                                                TotalIndexProgramming - 1, // SelectedComponent
                                                selectedArchiveFileName,
                                                currentPlatformName,
                                                1,                         // ViewType
                                                scalexioSystemFlag,
                                                out OutputGrid, out OutputList,
                                                true, false); // filter components
                                        }
                                        else
                                        {
                                            fwUpdateInfoOutput(fwStringListList,
                                                fwFormatList,
                                                9999,                      // SelectedComponent 9999 => all
                                                selectedArchiveFileName,
                                                currentPlatformName,
                                                1,                         // ViewType
                                                scalexioSystemFlag,
                                                out OutputGrid, out OutputList,
                                                false, false); // filter don't apply
                                        }

                                        ConsoleOutput.TextOutput();

                                        // display overall result
                                        bool IsOverallResultSuccess;
                                        string UserInfoString;
                                        uint ReturnCode;
                                                                             
                                        FwUpdateInstance.FwUpdateManagerCmdListOverallResultGet(ProcessId,
                                                                                                   out IsOverallResultSuccess,
                                                                                                   out ReturnCode,
                                                                                                   out UserInfoString);

                                        if (IsOverallResultSuccess)
                                        {
                                            ConsoleOutput.TextOutputAndLog("\nPlatform " + currentPlatformName +
                                                " has been repaired successfully.");
                                            ConsoleOutput.TextOutput();
                                            ConsoleOutput.finalUserMessageDisplay(UserInfoString);
                                            ConsoleOutput.TextOutput();

                                            if (UserInfoString != null)
                                            {
                                                rebootDialogExecuted = true;
                                            }
                                        }
                                        else
                                        {
                                            ConsoleOutput.errorOutputAndLog("\nRepair of platform " + 
                                                currentPlatformName + " failed.");
                                            // A failed repair gets exitCode 1 but, unlike Program
                                            // and Update, no power-down hint.
                                            exitCode = 1;
                                        }

                                        ConsoleOutput.TextOutput();

                                        // application message on silent update of SCALEXIO LabBox
                                        if (CommonUtils.SmartAPIUpdatePlatformCheck(CurrentPlatform.ProvidedPlatformType))
                                        {
                                            // revert to original desktop in case of a console application being started in a batch using /q option
                                            if (commandOptions.AttribSilent && exitCode != 1)
                                            {
                                                ConsoleOutput.TextOutput(ConsoleOutput.msgHandlerAccessor.MToS(
                                                   new
                                                   torneTec.PlatformManagement.FwManagerCmd.Messages.
                                                       SCALEXIOUpdFinishRebootInfo()));

                                                // Silent success on SmartAPIUpdatePlatformCheck
                                                // platforms prints the reboot notice and sets
                                                // exitCode 2, as in Program.
                                                exitCode = 2;
                                            }
                                        }

                                        ConsoleOutput.TextOutput();
                                    }
                                }
                                else
                                {
                                    throw new PlatformAllocatedByOtherTool();
                                }
                            }
                            else
                            {
                                ConsoleOutput.TextOutputAndLog("Operation aborted. Exiting without any changes.\n");
                                terminationFlag = true;
                            }
                        }
                    }
                }
                else
                {
                    ConsoleOutput.TextOutput();

                    (FwUpdateInstance as IFwUpdateManagerCmdTool).FwUpdateManagerCmdListUpdateInfoGenerate(ProcessId,
                                                     FWUpdateInfoType.eFW_UPDATE_INFO_REPAIR_ELEMENTSALL,
                                                     out AbortFlag,
                                                     out fwStringListList,
                                                     out fwDictionaryList);

                    if (fwStringListList[0].Count == 0) // check versions in archive - no firmware versions in archive available?
                    {
                        ConsoleOutput.TextOutputAndLog(
                            "Selected archive does not contain any firmware for\n" +
                            "platform " + currentPlatformName + ".\n" +
                            "\n" +
                            "Exiting without any changes.\n");
                    }
                    else // check versions in archive against versions on hardware - no newer firmware versions in archive available?
                    {
                        // Archive info is not empty but nothing can be repaired, so the message
                        // says no versions are equal.
                        ConsoleOutput.TextOutputAndLog(
                            "No repair possible, because no equal firmware versions on platform and in archive.\n" +
                            "\n" +
                            "Exiting without any changes.\n");
                    }
                }

                // golden code mode active?
                if ((FwUpdateInstance as IFwUpdateManagerCmdTool).FwUpdateManagerGoldenCodeModeActive(ProcessId)) // is TRUE if platform is in golden code mode
                {
                    if (CurrentPlatform.ProvidedPlatformType == FwEnumValues.eMicroLabBoxFactory && exitCode != 1)
                    {
                        ConsoleOutput.TextOutputAndLog(messageHandlerAccessor.MToS(
                            new SecuredModeFirmwareUpdateWarningDS1007()));
                    }
                    else
                    {
                        ConsoleOutput.TextOutputAndLog(messageHandlerAccessor.MToS(
                            new SecuredModeFirmwareUpdateWarning()));
                    }

                    // if security mode was detected an error code is set for Program, Repair, Update and RestoreBfw
                    exitCode = 1;
                }
            }
            catch (Exception ex)
            {
                // Same rethrow-by-type mapping as Program, minus the 'instance running' types;
                // anything else becomes a RepairException.
                if (ex is CommonFwManagerCmdExitWithoutAnyChangesException)
                {
                    throw new CommonFwManagerCmdExitWithoutAnyChangesException();
                }
                else if (ex is ArcHandlingGoldenCodeAndSilentModeException)
                {
                    throw new ArcHandlingGoldenCodeAndSilentModeException();
                }
                else if (ex is ArcHandlingCorruptBootFirmwareAndSilentModeException)
                {
                    throw new ArcHandlingCorruptBootFirmwareAndSilentModeException();
                }
                else if (ex is ArcHandlingUnsupportedArchiveFormatException)
                {
                    throw new ArcHandlingUnsupportedArchiveFormatException();
                }
                else if (ex is ArcHandlingArchiveDoesNotSupport64BitException)
                {
                    throw new ArcHandlingArchiveDoesNotSupport64BitException();
                }
                else if (ex is ArcHandlingArchiveDoesNotSupport32BitException)
                {
                    throw new ArcHandlingArchiveDoesNotSupport32BitException();
                }
                else if (ex is PfHandlingPfInUpdateModeException)
                {
                    throw new PfHandlingPfInUpdateModeException();
                }
                else if (ex is PfHandlingInventoryInconsistentAfterUpdateException)
                {
                    throw new PfHandlingInventoryInconsistentAfterUpdateException();
                }
                else if (ex is PfHandlingRootInventoryLoadError)
                {
                    throw new PfHandlingRootInventoryLoadError();
                }
                else if (ex is PfHandlingSCALEXIORootInventoryLoadError)
                {
                    throw new PfHandlingSCALEXIORootInventoryLoadError();
                }
                else if (ex is ArcHandlingInconsistentArchiveException)
                {
                    // non-commonized Exception from firmware update
                    throw new ArcHandlingInconsistentArchiveException();
                }
                else if (ex is CommonFwManagerRepairCommandInSecuredModeException)
                {
                    throw new CommonFwManagerRepairCommandInSecuredModeException();
                }
                else if (ex is CommonFwManagerRepairCommandAndCorruptBootFirmwareException)
                {
                    throw new CommonFwManagerRepairCommandAndCorruptBootFirmwareException();
                }
                else if (ex is CommonFwManagerProgramCommandAndCorruptBootFirmwareException)
                {
                    throw new CommonFwManagerProgramCommandAndCorruptBootFirmwareException();
                }
                else if (ex is FwUpdateManagerException)
                {
                    throw new RepairException(ex);
                }
                else
                {
                    throw new RepairException();
                }
            }
        }

        /// <summary>
        /// Updates firmware with the same prompt, transaction, start, poll and summary steps as
        /// Program. When the info generation flags the boot firmware as corrupt, a restore
        /// confirmation replaces the normal choice. That run then ends with restore messages
        /// instead of a summary. AttribOverwriteCustom, AttribPreserveCustom and AttribSilent set
        /// the extra modifiers. Exit codes are 1 on failure, secured mode or a supersilent corrupt
        /// run, and 2 after a successful silent run on SmartAPIUpdatePlatformCheck platforms.
        /// </summary>
        public static void Update(uint ProcessId,
                                    MessageHandlerAccessor messageHandlerAccessor,
                                    PlatformManagementAccessor pmAccessor,
                                    IFwUpdateManager FwUpdateInstance, 
                                    CommandOptions commandOptions,
                                    string selectedArchiveFileName, 
                                    string currentPlatformName,
                                    IPlatformObjectBase CurrentPlatform,
                                    TransactionHelper taHelper,
                                    bool scalexioSystemFlag,
                                    out bool terminationFlag,
                                    out int exitCode)
        {
            List<List<string>> fwStringListList = new List<List<string>>();
            List<Dictionary<string, string>> fwDictionaryList = new List<Dictionary<string, string>>();
            List<fwOutputFormat> fwFormatList = new List<fwOutputFormat>();

            // Set by the info generation. When true, the update turns into a boot firmware restore
            // confirmation instead of a normal component choice.
            bool CorruptBootFirmwareAbort = false;
            bool AbortFlag = false;
            // True when the platform is eScalexioFactory and the first entry of the third list
            // mentions FPGA. It selects the FPGA wording in the confirmation and in the result
            // text.
            bool BootFw = false;

            terminationFlag = false;
            exitCode = 0;
            List<string> LogOutput = null;

            FWCommandState FwCommandState = FWCommandState.eFW_CMD_NOT_RUNNING;

            try
            {
                // fill in list element for progress per update component => 0%
                if (commandOptions.AttribSelect)
                {
                    // Selective update lists all components with an Index column. This info type
                    // also reports whether the boot firmware is corrupt.
                    fwFormatList.Add(new fwOutputFormat() { Order = 4, Width = 12, Spacing = 2, Alignment = 1, Headline = "Current Version on Hardware" });
                    fwFormatList.Add(new fwOutputFormat() { Order = 3, Width = 12, Spacing = 1, Alignment = 1, Headline = "Available Version in Archive" });
                    fwFormatList.Add(new fwOutputFormat() { Order = 2, Width = 44, Spacing = 2, Alignment = -1, Headline = "Firmware Description" });
                    fwFormatList.Add(new fwOutputFormat() { Order = 1, Width = 6, Spacing = 2, Alignment = -1, Headline = "Index" });

                    (FwUpdateInstance as IFwUpdateManagerCmdTool).FwUpdateManagerCmdListUpdateInfoGenerate(ProcessId,
                                                     FWUpdateInfoType.eFW_UPDATE_INFO_UPDATE_ALLCOMPONENTS,
                                                     out AbortFlag,
                                                     out CorruptBootFirmwareAbort,
                                                     out fwStringListList,
                                                     out fwDictionaryList);
                }
                else
                {
                    // Non-selective update lists only the elements to update and returns LogOutput
                    // for the informational block shown before the confirmation.
                    fwFormatList.Add(new fwOutputFormat() { Order = 3, Width = 12, Spacing = 2, Alignment = 1, Headline = "Current Version on Hardware" });
                    fwFormatList.Add(new fwOutputFormat() { Order = 2, Width = 12, Spacing = 1, Alignment = 1, Headline = "Available Version in Archive" });
                    fwFormatList.Add(new fwOutputFormat() { Order = 1, Width = 44, Spacing = 2, Alignment = -1, Headline = "Firmware Description" });

                    (FwUpdateInstance as IFwUpdateManagerCmdTool).FwUpdateManagerCmdListUpdateInfoGenerate(ProcessId,
                                                     FWUpdateInfoType.eFW_UPDATE_INFO_UPDATE_ELEMENTS,
                                                     out AbortFlag,
                                                     out CorruptBootFirmwareAbort,
                                                     out fwStringListList,
                                                     out fwDictionaryList,
                                                     out LogOutput);
                }

                if (CorruptBootFirmwareAbort) // is TRUE if not all sub versions (FPGA, SMDUs, SMBoard, optional CPUOS etc. are available)
                {
                    // Unlike ViewVersions, the first returned list is modified here: its '0.0.0'
                    // entries are printed as '---'.
                    fwUpdateInfoFirmwareVersionsModify(fwStringListList[0], "0.0.0", "---");
                }

                // display version grid
                List<List<List<string>>> OutputGrid;
                List<string> OutputList;
                // Update always prints with ViewType 1, selective or not.
                fwUpdateInfoOutput(fwStringListList,
                                                     fwFormatList,
                                                     9999,
                                                     selectedArchiveFileName,
                                                     currentPlatformName,
                                                     1,
                                                     scalexioSystemFlag,
                                                     out OutputGrid,
                                                     out OutputList,
                                                     false, false);
                                                     
                ConsoleOutput.TextOutput();

                int TotalIndexUpdate = 0;
                int ActualIndex = 0;

                // any update possible?
                if (fwStringListList[0].Count != 0) // entry used as flag if programming or repair (differential elements only) required or not
                {
                    if (taHelper != null)
                    {
                        // input update
                        if (!CorruptBootFirmwareAbort) // user can only go on, if boot firmware is bootable (iall sub FW versions could be read from PF)
                        {
                            if (commandOptions.AttribSelect)
                            {
                                // A quit sets terminationFlag, but UpdateIndexCalculate still runs
                                // below with 0; the flag keeps that result from being used.
                                TotalIndexUpdate = ConsoleInput.indexInputGet(fwStringListList[0].Count,
                                    "Enter index of firmware to be updated on\n" +
                                    "platform " + currentPlatformName + " (or q to quit): ");

                                if (TotalIndexUpdate == 0) // quit entered?
                                {
                                    ConsoleOutput.TextOutputAndLog("\nExiting without any changes.\n");

                                    terminationFlag = true;
                                }

                                ActualIndex = CommonUtils.UpdateIndexCalculate(TotalIndexUpdate, OutputList, null);
                            }
                            else
                            {
                                // user acknowledge dialog
                                if (LogOutput != null && LogOutput.Count != 0)
                                {
                                    Console.WriteLine();
                                    Console.WriteLine();
                                    Console.WriteLine("The following informational messages are available:");
                                    Console.WriteLine();

                                    foreach (string LogString in LogOutput)
                                    {
                                        Console.WriteLine(LogString);
                                    }

                                    Console.WriteLine();
                                }

                                // Declining ends the run with exitCode 0. Agreeing clears the
                                // screen on SmartAPIUpdatePlatformCheck platforms.
                                if (!ConsoleInput.userAcknowledgeGet(
                                    "Platform " + currentPlatformName +
                                    " will be updated with the displayed firmware components. \n" +
                                    "Continue ?"))
                                {
                                    terminationFlag = true;
                                }
                                // new Micolabbox code modification
                                else if (CommonUtils.SmartAPIUpdatePlatformCheck(CurrentPlatform.ProvidedPlatformType))
                                {
                                    ConsoleOutput.DoxBoxClearScreen();
                                }
                            }
                        }
                        else // repair boot firmware option
                        {
                            // Without AttribSupersilent the user is asked to confirm the restore;
                            // with it, the run stops with exitCode 1 instead of asking.
                            if (!commandOptions.AttribSupersilent) // allows to update corrupted BootFw
                            {
                                // BootFW due to FPGA updated failed because FPGA could not be read?
                                try
                                {
                                    // A missing list or entry throws here. The exception is
                                    // ignored and BootFw stays false.
                                    if (CurrentPlatform.ProvidedPlatformType == FwEnumValues.eScalexioFactory &&
                                        fwStringListList[2][0].Contains("FPGA"))
                                    {
                                        BootFw = true;
                                    }
                                }
                                catch
                                {
                                }

                                // Plain boot firmware case: the confirmation text comes from the
                                // BootFwRestoreConfirmation message.
                                if (!BootFw)
                                {
                                    // corrupt boot firmware user acknowledge dialog
                                    if (
                                        !ConsoleInput.userAcknowledgeGet(
                                            messageHandlerAccessor.MToS(
                                                new BootFwRestoreConfirmation(currentPlatformName)))
                                    )
                                    {
                                        terminationFlag = true;
                                    }
                                }
                                else
                                {
                                    // BootFw due to FPGA failed
                                    if (
                                        !ConsoleInput.userAcknowledgeGet("Platform " + currentPlatformName +
                                                                         " is not working.\n" +
                                                                         "You should first cancel the current update process, then start ControlDesk\n" +
                                                                         "or the Firmware Manager GUI and try to enable the platform using 'Refresh Interface Connections'.\n" +
                                                                         "If the platform still does not work, try updating the platform's FPGA code.\n" +
                                                                         "Do you want to update the platform's FPGA code ?"))
                                    {
                                        terminationFlag = true;
                                    }
                                }

                                TotalIndexUpdate = 1;
                            }
                            else
                            {
                                // normally this case never happen - because AbortFlag is not set
                                terminationFlag = true;
                                exitCode = 1;
                            }
                        }

                        if (!terminationFlag)
                        {
                            ConsoleOutput.TextOutput();

                            if (FwUpdateInstance.FwUpdateManagerCmdListApplStopCheck(ProcessId))
                            {
                                // query stop of end user applications and services
                                // PlatformShutdown in Programming process
                                List<string> affectedPlatforms;
                                AffectedPlatformsGet(pmAccessor, CurrentPlatform, out affectedPlatforms);

                                if (taHelper.StartTransaction(affectedPlatforms))
                                {
                                    // Extra modifiers are collected first and ORed into each start
                                    // call. Example: AttribSilent with AttribOverwriteCustom and
                                    // without AttribPreserveCustom gives OVERWRITE_CUSTOM |
                                    // SILENT_REBOOT, and the silent start call adds
                                    // eFW_CMD_MOD_SILENT.
                                    FWCommandModifier FwCommandModifier = FWCommandModifier.eFW_CMD_MOD_NONE;

                                    // additional modifiers?
                                    if (commandOptions.AttribOverwriteCustom && !commandOptions.AttribPreserveCustom)
                                    {
                                        // AttribPreserveCustom wins over AttribOverwriteCustom
                                        // when both are given.
                                        FwCommandModifier |= FWCommandModifier.eFW_CMD_MOD_OVERWRITE_CUSTOM;
                                    }

                                    if (commandOptions.AttribPreserveCustom || commandOptions.AttribSilent)
                                    {
                                        // Preserving custom data also sets the silent reboot
                                        // modifier, even in an interactive run.
                                        FwCommandModifier |= FWCommandModifier.eFW_CMD_MOD_SILENT_REBOOT;
                                    }

                                    if (commandOptions.AttribSelect)
                                    {
                                        // prepare update components for selective programming
                                        List<uint> fwUpdateComponentsToUpdate = new List<uint>();

                                        fwUpdateComponentsToUpdate.Add((uint)(ActualIndex - 1));

                                        if (FwUpdateInstance.FwUpdateManagerCmdListStartPrepare(ProcessId,
                                                                                                     fwUpdateComponentsToUpdate))
                                        {
                                            // start updating (index ranges from 1 to n, command from FwUpdateManager starts with 0, so ranges 
                                            // from 0 to n-1 => therefore index - 1)
                                            if (!commandOptions.AttribSilent)
                                            {
                                                // ActualIndex - 1 is the 0-based component used for
                                                // both the preparation list and the start call.
                                                FwUpdateInstance.FwUpdateManagerCmdListStart(ProcessId,
                                                    FWCommand.eFW_CMD_UPDATE_SELECTED,
                                                    FWCommandModifier.eFW_CMD_MOD_NONE |
                                                    FwCommandModifier,
                                                    (uint)(ActualIndex - 1));
                                            }
                                            else
                                            {
                                                FwUpdateInstance.FwUpdateManagerCmdListStart(ProcessId,
                                                    FWCommand.eFW_CMD_UPDATE_SELECTED,
                                                    FWCommandModifier.eFW_CMD_MOD_SILENT |
                                                    FwCommandModifier,
                                                    (uint)(ActualIndex - 1));
                                            }
                                        }
                                        else
                                        {
                                            ConsoleOutput.TextOutputAndLog("Operation aborted. Exiting without any changes.\n");
                                            terminationFlag = true;
                                        }
                                    }
                                    else
                                    {                                        
                                        ConsoleOutput.TextOutput();

                                        // prepare update components for updating
                                        List<uint> fwUpdateComponentsToUpdate = null; // must be null if all elements are applied

                                        if (FwUpdateInstance.FwUpdateManagerCmdListStartPrepare(ProcessId,
                                                                                                     fwUpdateComponentsToUpdate))
                                        {
                                            // start updating
                                            if (!commandOptions.AttribSilent)
                                            {
                                                // A non-selective start passes no index; the null
                                                // preparation list stands for all elements.
                                                FwUpdateInstance.FwUpdateManagerCmdListStart(ProcessId,
                                                FWCommand.eFW_CMD_UPDATE_SELECTED,
                                                FWCommandModifier.eFW_CMD_MOD_NONE |
                                                FwCommandModifier);
                                            }
                                            else
                                            {
                                                FwUpdateInstance.FwUpdateManagerCmdListStart(ProcessId,
                                                FWCommand.eFW_CMD_UPDATE_SELECTED,
                                                FWCommandModifier.eFW_CMD_MOD_SILENT |
                                                FwCommandModifier);
                                            }
                                        }
                                        else
                                        {
                                            ConsoleOutput.TextOutputAndLog("Operation aborted. Exiting without any changes.\n");
                                            terminationFlag = true;
                                        }
                                    }

                                    ConsoleOutput.TextOutput();
                                    ConsoleOutput.TextOutput();

                                    // wait for process end
                                    if (!terminationFlag)
                                    {
                                        do
                                        {
                                            System.Threading.Thread.Sleep(200);
                                            // Same 200 ms polling without a time limit as in
                                            // Program; the transaction is finished right after it.
                                            FwUpdateInstance.FwUpdateManagerCmdListStatusGet(ProcessId, ref FwCommandState);
                                        }
                                        while (FwCommandState == FWCommandState.eFW_CMD_RUNNING);

                                        // release PM allocation
                                        taHelper.FinishTransaction(new string[] { CurrentPlatform.PoName });

                                        // get status and print it
                                        if (!CorruptBootFirmwareAbort)
                                        {
                                            // reload actual inventory
                                            FwUpdateInstance.FwUpdateManagerCmdListInventoryReload(ProcessId);
                                            
                                            // get summary
                                            fwFormatList = new List<fwOutputFormat>();

                                            // On this path the inventory is reloaded on the
                                            // calling thread, with no worker thread, and the
                                            // differential update summary is printed.
                                            fwFormatList.Add(new fwOutputFormat() { Order = 2, Width = 12, Spacing = 4, Alignment = 1, Headline = "Previous Version on Hardware" });
                                            fwFormatList.Add(new fwOutputFormat() { Order = 3, Width = 12, Spacing = 3, Alignment = 1, Headline = "New Version on Hardware" });
                                            fwFormatList.Add(new fwOutputFormat() { Order = 4, Width = 12, Spacing = 2, Alignment = 1, Headline = "Expected Version on Hardware" });
                                            fwFormatList.Add(new fwOutputFormat() { Order = 5, Width = 8, Spacing = 3, Alignment = 1, Headline = "Update Result" });
                                            fwFormatList.Add(new fwOutputFormat() { Order = 1, Width = 44, Spacing = 2, Alignment = -1, Headline = "Firmware Description" });

                                            (FwUpdateInstance as IFwUpdateManagerCmdTool).FwUpdateManagerCmdListUpdateInfoGenerate(ProcessId,
                                                                                                       FWUpdateInfoType.eFW_UPDATE_INFO_UPDATE_DIFFELEMENTS,
                                                                                                       out AbortFlag,
                                                                                                       out fwStringListList,
                                                                                                       out fwDictionaryList);
                                            ConsoleOutput.TextOutput();

                                            // display version grid
                                            if (commandOptions.AttribSelect)
                                            {
                                                // As in Program, the typed index minus one marks the
                                                // selected component.
                                                fwUpdateInfoOutput(fwStringListList,
                                                    fwFormatList,
                                                    TotalIndexUpdate - 1,           // SelectedComponent
                                                    selectedArchiveFileName,
                                                    currentPlatformName,
                                                    1,                              // ViewType
                                                    scalexioSystemFlag,
                                                    out OutputGrid,
                                                    out OutputList,
                                                    false, false);
                                            }
                                            else
                                            {
                                                fwUpdateInfoOutput(fwStringListList,
                                                    fwFormatList,
                                                    9999,                           // SelectedComponent
                                                    selectedArchiveFileName,
                                                    currentPlatformName,
                                                    1,                              // ViewType
                                                    scalexioSystemFlag,
                                                    out OutputGrid,
                                                    out OutputList,
                                                    false, false);
                                            }

                                            ConsoleOutput.TextOutput();

                                            // display overall result
                                            bool IsOverallResultSuccess;
                                            string UserInfoString;
                                            uint ReturnCode;
                                                                                 
                                            FwUpdateInstance.FwUpdateManagerCmdListOverallResultGet(ProcessId,
                                                                                                       out IsOverallResultSuccess,
                                                                                                       out ReturnCode,
                                                                                                       out UserInfoString);

                                            if (IsOverallResultSuccess)
                                            {
                                                // A successful result with ReturnCode 0 is reported
                                                // as no changes. Any other ReturnCode counts as a
                                                // real update and shows the success text and the
                                                // final user message.
                                                if (ReturnCode == 0)
                                                {
                                                    ConsoleOutput.TextOutputAndLog("\nExiting without any changes.\n");
                                                    ConsoleOutput.TextOutput();
                                                }
                                                else
                                                {
                                                    ConsoleOutput.TextOutputAndLog("\nPlatform " + currentPlatformName +
                                                                                   " has been updated successfully.");
                                                    ConsoleOutput.TextOutput();
                                                    ConsoleOutput.finalUserMessageDisplay(UserInfoString);
                                                    ConsoleOutput.TextOutput();

                                                    // reboot dialog executed
                                                    if (UserInfoString != null)
                                                    {
                                                        rebootDialogExecuted = true;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // A failure adds the power-down hint for
                                                // SmartAPIUpdatePlatformCheck platforms and sets
                                                // exitCode 1.
                                                ConsoleOutput.errorOutputAndLog("\nUpdate of platform " + currentPlatformName +
                                                                                " failed.");

                                                try
                                                {
                                                    if (CommonUtils.SmartAPIUpdatePlatformCheck(CurrentPlatform.ProvidedPlatformType))
                                                    {
                                                        ConsoleOutput.errorOutputAndLog("\nPower down the platform.\n" +
                                                            "Then, switch it on again and repeat the update process, " +
                                                            "if necessary.");
                                                    }
                                                }
                                                catch
                                                {
                                                }

                                                exitCode = 1;
                                            }

                                            ConsoleOutput.TextOutput();

                                            // application message on silent update of SCALEXIO LabBox
                                            if (CommonUtils.SmartAPIUpdatePlatformCheck(CurrentPlatform.ProvidedPlatformType))
                                            {
                                                // revert to original desktop in case of a console application being started in a batch using /q option
                                                if (commandOptions.AttribSilent && exitCode != 1)
                                                {
                                                    ConsoleOutput.TextOutput(ConsoleOutput.msgHandlerAccessor.MToS(
                                                        new
                                                        torneTec.PlatformManagement.FwManagerCmd.Messages.
                                                            SCALEXIOUpdFinishRebootInfo()));

                                                    // Silent success on these platforms prints the
                                                    // reboot notice and sets exitCode 2.
                                                    exitCode = 2;
                                                }
                                            }

                                            ConsoleOutput.TextOutput();
                                        }
                                        else // display last message which is available - only boot fw details have been sent from RCP_HIL => not nice, because unclear
                                        {
                                            // Corrupt boot firmware path: there is no inventory
                                            // reload and no summary grid; only the overall result
                                            // decides which restore message is shown.
                                            bool IsOverallResultSuccess;
                                            string UserInfoString;
                                            uint ReturnCode;
                                                                         
                                            // get flashed boot fw version
                                            string BootFwVersionString;
                                            try
                                            {
                                                // The version shown is the first entry of the second
                                                // list generated before the command started, not a
                                                // fresh read. A missing entry gives an empty string
                                                // and the generic success text.
                                                BootFwVersionString = fwStringListList[1][0];
                                            }
                                            catch
                                            {
                                                BootFwVersionString = string.Empty;
                                            }

                                            FwUpdateInstance.FwUpdateManagerCmdListOverallResultGet(ProcessId,
                                                                                                       out IsOverallResultSuccess,
                                                                                                       out ReturnCode,
                                                                                                       out UserInfoString);

                                            if (IsOverallResultSuccess)
                                            {
                                                // give string depending on fpga or boot fw flashing (fpga flashing gets no version from RCP_HIL)
                                                if (BootFwVersionString != string.Empty)
                                                {
                                                    // BootFw picks the FPGA wording; otherwise the boot
                                                    // firmware message carries the version.
                                                    if (!BootFw)
                                                    {
                                                        ConsoleOutput.TextOutputAndLog(messageHandlerAccessor.MToS(
                                                            new RestoreBootFwSucceededVersionInfo(
                                                                BootFwVersionString)));
                                                    }
                                                    else
                                                    {
                                                        // In the FPGA case, the version string is printed as
                                                        // the current FPGA version.
                                                        ConsoleOutput.TextOutputAndLog("FPGA firmware restored.\n" +
                                                            "Current FPGA firmware version on platform: " + BootFwVersionString);
                                                    }
                                                }
                                                else
                                                {
                                                    ConsoleOutput.TextOutputAndLog(messageHandlerAccessor.MToS(
                                                        new RestoreBootFwSucceeded()));
                                                }

                                                // Every successful restore ends with the power-cycle
                                                // notice.
                                                ConsoleOutput.TextOutputAndLog(messageHandlerAccessor.MToS(
                                                    new PowerCycleAfterRestore()));
                                            }
                                            else
                                            {
                                                // A failed restore only prints the failure message;
                                                // exitCode is not changed on this path.
                                                ConsoleOutput.TextOutputAndLog(messageHandlerAccessor.MToS(
                                                    new RestroeBootFwFailed()));
                                            }
                                        }

                                        ConsoleOutput.TextOutput();
                                    }
                                }
                                else
                                {
                                    throw new PlatformAllocatedByOtherTool();
                                }
                            }
                            else
                            {
                                ConsoleOutput.TextOutputAndLog("Operation aborted. Exiting without any changes.\n");
                                terminationFlag = true;
                            }
                        }
                    }
                }
                else
                {
                    ConsoleOutput.TextOutput();

                    (FwUpdateInstance as IFwUpdateManagerCmdTool).FwUpdateManagerCmdListUpdateInfoGenerate(ProcessId,
                                                     FWUpdateInfoType.eFW_UPDATE_INFO_REPAIR_ELEMENTSALL,
                                                     out AbortFlag,
                                                     out fwStringListList,
                                                     out fwDictionaryList);

                    // Nothing to update. The repair info for all elements is generated to tell an
                    // empty archive apart from up-to-date versions. SmartAPIUpdatePlatformCheck
                    // platforms are told their versions are equal, others 'older or equal'.
                    if (fwStringListList[0].Count == 0) // check versions in archive - no firmware versions in archive available?
                    {
                        ConsoleOutput.TextOutputAndLog(
                            "Selected archive does not contain any firmware for\n" +
                            "platform " + currentPlatformName + ".\n" +
                            "\n" +
                            "Exiting without any changes.\n");
                    }
                    else if (CommonUtils.SmartAPIUpdatePlatformCheck(CurrentPlatform.ProvidedPlatformType))
                    {
                        ConsoleOutput.TextOutputAndLog(
                            "Versions in archive are equal to versions on platform " + currentPlatformName + ".\n" +
                            "\n" +
                            "Exiting without any changes.\n");
                    }
                    else
                    {
                        ConsoleOutput.TextOutputAndLog(
                            "Versions in archive are older or equal to versions on platform " + currentPlatformName + ".\n" +
                            "\n" +
                            "Exiting without any changes.\n");
                    }
                }

                // golden code mode active?
                if ((FwUpdateInstance as IFwUpdateManagerCmdTool).FwUpdateManagerGoldenCodeModeActive(ProcessId)) // is TRUE if platform is in golden code mode
                {
                    // Same secured-mode handling as Program: the warning variant depends on the
                    // platform type, and exitCode is forced to 1.
                    if (CurrentPlatform.ProvidedPlatformType == FwEnumValues.eMicroLabBoxFactory && exitCode != 1)
                    {
                        ConsoleOutput.TextOutputAndLog(messageHandlerAccessor.MToS(
                            new SecuredModeFirmwareUpdateWarningDS1007()));
                    }
                    else
                    {
                        ConsoleOutput.TextOutputAndLog(messageHandlerAccessor.MToS(
                            new SecuredModeFirmwareUpdateWarning()));
                    }

                    // if security mode was detected an error code is set for Program, Repair, Update and RestoreBfw
                    exitCode = 1;
                }
            }
            catch (Exception ex)
            {
                // Same type mapping as Repair; anything else becomes an UpdateException.
                if (ex is CommonFwManagerCmdExitWithoutAnyChangesException)
                {
                    throw new CommonFwManagerCmdExitWithoutAnyChangesException();
                }
                else if (ex is ArcHandlingGoldenCodeAndSilentModeException)
                {
                    throw new ArcHandlingGoldenCodeAndSilentModeException();
                }
                else if (ex is ArcHandlingCorruptBootFirmwareAndSilentModeException)
                {
                    throw new ArcHandlingCorruptBootFirmwareAndSilentModeException();
                }
                else if (ex is ArcHandlingUnsupportedArchiveFormatException)
                {
                    throw new ArcHandlingUnsupportedArchiveFormatException();
                }
                else if (ex is ArcHandlingArchiveDoesNotSupport64BitException)
                {
                    throw new ArcHandlingArchiveDoesNotSupport64BitException();
                }
                else if (ex is ArcHandlingArchiveDoesNotSupport32BitException)
                {
                    throw new ArcHandlingArchiveDoesNotSupport32BitException();
                }
                else if (ex is PfHandlingPfInUpdateModeException)
                {
                    throw new PfHandlingPfInUpdateModeException();
                }
                else if (ex is PfHandlingInventoryInconsistentAfterUpdateException)
                {
                    throw new PfHandlingInventoryInconsistentAfterUpdateException();
                }
                else if (ex is PfHandlingRootInventoryLoadError)
                {
                    throw new PfHandlingRootInventoryLoadError();
                }
                else if (ex is PfHandlingSCALEXIORootInventoryLoadError)
                {
                    throw new PfHandlingSCALEXIORootInventoryLoadError();
                }
                else if (ex is ArcHandlingInconsistentArchiveException)
                {
                    // non-commonized Exception from firmware update
                    throw new ArcHandlingInconsistentArchiveException();
                }
                else if (ex is CommonFwManagerRepairCommandInSecuredModeException)
                {
                    throw new CommonFwManagerRepairCommandInSecuredModeException();
                }
                else if (ex is CommonFwManagerRepairCommandAndCorruptBootFirmwareException)
                {
                    throw new CommonFwManagerRepairCommandAndCorruptBootFirmwareException();
                }
                else if (ex is CommonFwManagerProgramCommandAndCorruptBootFirmwareException)
                {
                    throw new CommonFwManagerProgramCommandAndCorruptBootFirmwareException();
                }
                else if (ex is FwUpdateManagerException)
                {
                    throw new UpdateException(ex);
                }
                else
                {
                    throw new UpdateException();
                }
            }
        }

        /// <summary>
        /// Restores boot firmware, addressing the platform only through command line data (platform
        /// type, port address, net client, serial number). An archive name containing 'Not
        /// available' fails at once with exitCode 1 and no call to the manager. Otherwise it starts
        /// the restore, polls until done, and throws BfwRestoreException when the overall result is
        /// false. A non-empty user message is printed and marks the reboot notice as shown.
        /// </summary>
        public static void RestoreBfw(uint ProcessId,
                                    IFwUpdateManager FwUpdateInstance, 
                                    CommandOptions commandOptions,
                                    string selectedArchiveFileName,
                                    string currentPlatformName,
                                    IPlatformObjectBase CurrentPlatform,
                                    TransactionHelper taHelper,
                                    out bool terminationFlag,
                                    out int exitCode)
        {
            List<List<string>> fwStringListList = new List<List<string>>();
            List<Dictionary<string, string>> fwDictionaryList = new List<Dictionary<string, string>>();
            List<fwOutputFormat> fwFormatList = new List<fwOutputFormat>();

            terminationFlag = false;
            exitCode = 0;

            // Checked before the try block, so a null selectedArchiveFileName throws
            // NullReferenceException straight to the caller instead of a BfwRestoreException.
            if (selectedArchiveFileName.Contains("Not available"))
            {
                ConsoleOutput.TextOutputAndLog("Could not find installed archive. Restore of boot firmware failed.\n");

                exitCode = 1;
                return;
            }

            FWCommandState FwCommandState = FWCommandState.eFW_CMD_NOT_RUNNING;

            try
            {
                bool OverallResultFlag;
                uint OperationReturnCode;
                string UserInfoString;

                (FwUpdateInstance as IFwUpdateManagerCmdTool).FwUpdateManagerCmdBfwRestore(ProcessId,
                                                      commandOptions.PlatformType,
                                                      commandOptions.PlatformType,
                                                      commandOptions.PortAddress,
                                                      commandOptions.NetClient,
                                                      commandOptions.SerialNumber);

                // After the restore call, the status is polled every 200 ms until it leaves
                // eFW_CMD_RUNNING.
                do
                {
                    System.Threading.Thread.Sleep(200);
                    FwUpdateInstance.FwUpdateManagerCmdListStatusGet(ProcessId, ref FwCommandState);
                }
                while (FwCommandState == FWCommandState.eFW_CMD_RUNNING);

                FwUpdateInstance.FwUpdateManagerCmdListOverallResultGet(ProcessId, out OverallResultFlag, out OperationReturnCode, out UserInfoString);
                // The BfwRestoreException thrown here is caught just below and replaced by a new
                // BfwRestoreException. It is kept as inner only if it is an
                // FwUpdateManagerException.
                if (!OverallResultFlag)
                {
                    throw new BfwRestoreException();
                }

                // command line tool: (interactive) user output
                if (UserInfoString != null && UserInfoString != string.Empty && UserInfoString != "")
                {
                    // Any non-empty user message counts as a shown reboot notice.
                    ConsoleOutput.TextOutputAndLog(UserInfoString);
                    rebootDialogExecuted = true; // reboot dialog executed
                }
            }
            catch (Exception ex)
            {
                 if (ex is FwUpdateManagerException)
                {
                    throw new BfwRestoreException(ex);
                }
                else
                {
                    throw new BfwRestoreException();
                }
            }

            // restore boot FW has no platform allocation
        }

        /// <summary>
        /// Returns the names of the platforms the update transaction must cover. For an
        /// eScalexioFactory platform with a ParentPlatformGuidString, these are the registered
        /// eScalexioFactory platforms with the same parent value. If none matches, the children of
        /// registered eScalexioAggregationFactory platforms are searched. Every other platform
        /// yields just its own name, and a null platform yields an empty list.
        /// </summary>
        public static void AffectedPlatformsGet(PlatformManagementAccessor pmAccessor,
                                                IPlatformObjectBase CurrentPlatform, 
                                                out List<string> affectedPlatforms)
        {
            // Always a new list, so callers get an empty list rather than null when
            // CurrentPlatform is null.
            affectedPlatforms = new List<string>();

            if (CurrentPlatform != null)
            {
                if (CurrentPlatform.ProvidedPlatformType == FwEnumValues.eScalexioFactory &&
                    ((IPlatformInformation) CurrentPlatform).HasPlatformInformation(PlatformInformation.ParentPlatformGuidString))
                {
                    // The information value is unboxed to int, so it must be stored as a boxed
                    // int; any other type throws InvalidCastException. Candidates are then matched
                    // by plain int equality.
                    int parentPlatformValue = (int) ((IPlatformInformation) CurrentPlatform)
                        .GetPlatformInformation(PlatformInformation.ParentPlatformGuidString);

                    // Registered platforms are queried through the platform object manager and
                    // filtered by type before the parent comparison.
                    var scalexios = ((IPlatformObjectManager2)pmAccessor.PmCoordinator.FeatureManager.Coordinator.PlatformObjectManager)
                        .GetRegisteredPlatforms(z => z.ProvidedPlatformType == FwEnumValues.eScalexioFactory);

                    // Where is lazy; the comparison runs when AddRange enumerates it on the next
                    // line. Each candidate is cast to IPlatformInformation, which throws
                    // InvalidCastException for one that does not implement it.
                    scalexios = scalexios.Where(x => (int) ((IPlatformInformation)x).GetPlatformInformation(PlatformInformation.ParentPlatformGuidString) == parentPlatformValue);

                    affectedPlatforms.AddRange(scalexios.Select(x => x.PoName));

                    // When no registered eScalexioFactory platform matched, the search looks
                    // inside registered eScalexioAggregationFactory platforms instead.
                    if (affectedPlatforms.Count == 0)
                    {
                        var scalex = ((IPlatformObjectManager2)pmAccessor.PmCoordinator.FeatureManager.Coordinator.PlatformObjectManager)
                            .GetRegisteredPlatforms(z => z.ProvidedPlatformType == FwEnumValues.eScalexioAggregationFactory);

                        var pfcs = new List<IPlatformObject>();
                        foreach (IPlatformObjectBase sx in scalex)
                        {
                            // Each aggregation is cast to IMultiprocessorPlatform, and its
                            // Platforms list is filtered to eScalexioFactory members, which are
                            // collected before the parent comparison.
                            pfcs.AddRange(((IMultiprocessorPlatform) sx).Platforms.FindAll(x =>
                                ((IPlatformObject) x).ProvidedPlatformType == FwEnumValues.eScalexioFactory).Cast<IPlatformObject>());
                        }
                        // The same parent value comparison is applied to the collected aggregation
                        // members, and their names are added on the next line.
                        scalexios = pfcs.Where(x => (int) ((IPlatformInformation)x).GetPlatformInformation(PlatformInformation.ParentPlatformGuidString) == parentPlatformValue);

                        affectedPlatforms.AddRange(scalexios.Select(x => x.PoName));
                    }
                }
                else
                {
                    // Default case: the transaction covers only the platform itself.
                    affectedPlatforms.Add(CurrentPlatform.PoName);
                }
            }
        }
    }
}
