/*
 * Decides, for one command list entry at a time, whether a firmware command should run and which
 * archive command and parameter go with it. It also builds and refreshes the per-process command
 * list, reads inventory data from the update server into string dictionaries, and builds a tree of
 * FwUpdateElement nodes for display. Every method that takes a ProcessId looks up a
 * PlatformConnectionData, either in Pfcds or in FwUpdateManager.CurrentInstance.Pfcds, and reads
 * or writes shared state there, such as CMDDArray, InventoryList and several flags.
 * fw_update_manager_cmd_list_refresh builds a fresh list from the InventoryList and FWParamDArray
 * already stored on that data. In CreateNewCmdList mode it replaces the stored list; in
 * AddNewVersionInfo mode it passes the stored list to fw_update_manager_cmd_list_merge, which
 * changes it in place.
 */
using torneTec.InterfaceDefinitions.PlatformManagement.ClibAccess;
using torneTec.InterfaceDefinitions.PlatformManagement.Exceptions;
using torneTec.Managers;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.FwUpdateManager.Messages;
using torneTec.PlatformManagement.Sessions;
using FwUpdateManagerInterface;
using Session;
using System;
using System.Collections.Generic;

namespace torneTec.PlatformManagement.FwUpdateManager
{
    public partial class FwUpdateManager : IFwUpdateManager, IDisposable, IFwUpdateManagerCmdTool
    {
        /// <summary>
        /// Entries holding EXECUTION_TRIGGER are control entries. They fire only when an earlier
        /// entry names one of their triggers through UPDATE_CMD_ON_EXECUTION_DEFINE and holds that
        /// named key with the text TRUE. Every other entry is a firmware entry, gated by a version
        /// comparison and a hardware id check. The result is returned only through the out
        /// parameters, and the return value is always 0. Any exception not caught inside resets
        /// every output in the outer catch.
        /// </summary>
        private UInt32 fw_update_manager_cmd_condition_check(UInt32 ProcessId, List<Dictionary<string, Object>> cmdDArray, Int32 cmdDArrayIdx, FWCommand Command, FWCommandModifier CommandModifier, out string archiveCommand, out string[] archiveCommandParams, out string infoMessage, out string archiveCommandKey, out bool fwUpdateFlag, out bool FwCmdTrigger, out bool HwcIdTrigger, out bool ctrlCmdTrigger)
        {
            Object dArrayValue;
            // FwUpdateCheck and customFirmwarePreserveFlag start as false, so they stay false when
            // the try blocks that set them throw.
            bool FwUpdateCheck = false, HWCheck, InventoryIncompleteError, customFirmwarePreserveFlag = false;
            string inventoryVersion, arcVersion;
            Int32 _i3;

            // The connection data is used here only for the custom firmware preserve check in the
            // firmware path.
            PlatformConnectionData PlatformData = Pfcds[ProcessId];

            Dictionary<string, Object> cmdInfo = cmdDArray[cmdDArrayIdx];

            try
            {
                // Control path: outputs start at "nothing to run", with key UNKNOWN_CMD, until an
                // earlier entry is found to fire for this one.
                if (cmdInfo.TryGetValue("EXECUTION_TRIGGER", out dArrayValue))
                {
                    fwUpdateFlag = false;
                    FwCmdTrigger = false;
                    HWCheck = false;
                    ctrlCmdTrigger = false;
                    archiveCommand = null;
                    archiveCommandParams = null;
                    archiveCommandKey = "UNKNOWN_CMD";
                    infoMessage = "";
                    string tmpStr1;
                    // The count defaults to 0 when the key is absent, which leaves the trigger
                    // array empty so no earlier entry can match. The direct cast needs a boxed
                    // UInt32; any other stored type throws and lands in the outer catch.
                    UInt32 executionTriggerCount = 0;
                    if (cmdInfo.TryGetValue("EXECUTION_TRIGGER_COUNT", out dArrayValue))
                    {
                        executionTriggerCount = (UInt32)dArrayValue;
                    }
                    string[] executionTrigger = new string[executionTriggerCount];
                    for (_i3 = 0; _i3 < executionTriggerCount; _i3++)
                    {
                        // Trigger keys are 1-based: a count of 2 reads EXECUTION_TRIGGER[1] and
                        // EXECUTION_TRIGGER[2].
                        tmpStr1 = "EXECUTION_TRIGGER[" + Convert.ToString(_i3 + 1) + "]";
                        executionTrigger[_i3] = (string)cmdInfo[tmpStr1];
                    }
                    // Only entries before this one in the list are scanned, so a control entry
                    // depends on entries placed ahead of it.
                    for (Int32 _i1 = 0; _i1 < cmdDArrayIdx; _i1++)
                    {
                        Dictionary<string, Object> cmdDataElementTmp = cmdDArray[_i1];
                        // The value of UPDATE_CMD_ON_EXECUTION_DEFINE is itself the name of
                        // another key in that same earlier entry, which holds the flag.
                        if (cmdDataElementTmp.TryGetValue("UPDATE_CMD_ON_EXECUTION_DEFINE", out dArrayValue))
                        {
                            try
                            {
                                for (_i3 = 0; _i3 < executionTriggerCount; _i3++)
                                {
                                    if (dArrayValue.ToString().Equals(executionTrigger[_i3]))
                                    {
                                        // The lookup reuses dArrayValue. From here on it holds the
                                        // flag value instead of the define name, and only the
                                        // exact text TRUE sets the trigger.
                                        if (cmdDataElementTmp.TryGetValue(dArrayValue.ToString(), out dArrayValue))
                                        {
                                            if (dArrayValue != null)
                                            {
                                                if (dArrayValue.ToString().Equals("TRUE"))
                                                {
                                                    ctrlCmdTrigger = true;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            catch
                            {
                            }
                            // The first earlier entry that fires ends the scan. Lookup failures
                            // inside the inner try are swallowed, so scanning moves on to the next
                            // entry.
                            if (ctrlCmdTrigger)
                            {
                                break;
                            }
                        }
                    }
                    if (ctrlCmdTrigger)
                    {
                        // Update, program and repair all use UPDATE_CMD, and verify uses
                        // VERIFY_CMD. For any other command the key stays UNKNOWN_CMD, and the
                        // lookups below decide by whether the entry holds that key.
                        switch (Command)
                        {
                            case FWCommand.FW_UPDATE:
                                {
                                    archiveCommandKey = "UPDATE_CMD";
                                    break;
                                }
                            case FWCommand.FW_PROGRAM:
                                {
                                    archiveCommandKey = "UPDATE_CMD";
                                    break;
                                }
                            case FWCommand.FW_REPAIR:
                                {
                                    archiveCommandKey = "UPDATE_CMD";
                                    break;
                                }
                            case FWCommand.FW_VERIFY:
                                {
                                    archiveCommandKey = "VERIFY_CMD";
                                    break;
                                }
                        }
                        // Both the command key and its "_PARAM" twin must exist, for example
                        // UPDATE_CMD and UPDATE_CMD_PARAM. If either is missing the trigger is
                        // cleared, but in this path a command string already found stays set.
                        if (!cmdInfo.TryGetValue(archiveCommandKey, out dArrayValue))
                        {
                            ctrlCmdTrigger = false;
                        }
                        else
                        {
                            archiveCommand = dArrayValue.ToString();
                        }
                        if (!cmdInfo.TryGetValue(archiveCommandKey + "_PARAM", out dArrayValue))
                        {
                            ctrlCmdTrigger = false;
                        }
                        else
                        {
                            // The single parameter string is wrapped as a one-element array.
                            archiveCommandParams = new string[1];
                            archiveCommandParams[0] = dArrayValue.ToString();
                        }
                    }
                }
                else
                {
                    // Firmware path: fwUpdateFlag marks the entry as a firmware entry even when no
                    // command ends up firing.
                    fwUpdateFlag = true;
                    ctrlCmdTrigger = false;
                    bool VERSION_COMPARE_TYPE_not_equal = false;
                    // FIRMWARE_PROPERTY[n] keys are 1-based. If any of them equals
                    // OUTDATED_WHEN_NOT_EQUAL, the outdated test changes from "greater than" to
                    // "not equal".
                    if (cmdInfo.TryGetValue("FIRMWARE_PROPERTY_COUNT", out dArrayValue))
                    {
                        string firmwarePropertyTag;
                        // Convert.ToUInt32 accepts numeric or string values, unlike the direct
                        // cast used for EXECUTION_TRIGGER_COUNT.
                        UInt32 firmwarePropertyCount = (UInt32)Convert.ToUInt32(dArrayValue);
                        if (firmwarePropertyCount > 0)
                        {
                            for(UInt32 _i = 0; _i < firmwarePropertyCount; _i++)
                            {
                                firmwarePropertyTag = "FIRMWARE_PROPERTY[" + Convert.ToString(_i + 1) + "]";
                                if (cmdInfo.TryGetValue(firmwarePropertyTag, out dArrayValue))
                                {
                                    if (dArrayValue.ToString().Equals("OUTDATED_WHEN_NOT_EQUAL"))
                                    {
                                        VERSION_COMPARE_TYPE_not_equal = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    // VERSION is compared against INVENTORY_VERSION; each defaults to the empty
                    // string when its key is absent.
                    inventoryVersion = "";
                    if (cmdInfo.TryGetValue("VERSION", out dArrayValue))
                    {
                        inventoryVersion = dArrayValue.ToString();
                    }
                    arcVersion = "";
                    if (cmdInfo.TryGetValue("INVENTORY_VERSION", out dArrayValue))
                    {
                        arcVersion = dArrayValue.ToString();
                    }
                    // The hardware id check result is required by all four commands below and is
                    // also returned as HwcIdTrigger.
                    HWCheck = FwUpdateCmdList.fw_update_manager_cmd_hwc_id_condition_check(cmdInfo);
                    try
                    {
                        // In the default mode an update is due only when VersionStringCompare
                        // returns a positive value for VERSION against INVENTORY_VERSION.
                        if (!VERSION_COMPARE_TYPE_not_equal)
                        {
                            if (0 < FwUpdateCmdList.VersionStringCompare(inventoryVersion, arcVersion, false))
                            {
                                FwUpdateCheck = true;
                            }
                            else
                            {
                                FwUpdateCheck = false;
                            }
                        }
                        else
                        {
                            // In not-equal mode, a VERSION of exactly "0.0" never counts as
                            // outdated. It is also replaced by "--" in the shared entry
                            // dictionary, which changes what later readers of this entry see.
                            if (inventoryVersion.Equals("0.0"))
                            {
                                FwUpdateCheck = false;
                                try
                                {
                                    // Remove then Add replaces the value; any error here is
                                    // ignored and the check result is unaffected.
                                    cmdInfo.Remove("VERSION");
                                    cmdInfo.Add("VERSION", "--");
                                }
                                catch
                                {
                                }
                            }
                            else if (0 != FwUpdateCmdList.VersionStringCompare(inventoryVersion, arcVersion, false))
                            {
                                FwUpdateCheck = true;
                            }
                            else
                            {
                                FwUpdateCheck = false;
                            }
                        }
                    }
                    catch
                    {
                        // A failing comparison counts as "no update needed".
                        FwUpdateCheck = false;
                    }
                    // This flag is set whenever the two versions differ in either direction,
                    // regardless of the compare mode. Only program and repair use it.
                    InventoryIncompleteError = false;
                    try
                    {
                        if (0 != FwUpdateCmdList.VersionStringCompare(inventoryVersion, arcVersion, false))
                        {
                            InventoryIncompleteError = true;
                        }
                        else
                        {
                            InventoryIncompleteError = false;
                        }
                    }
                    catch
                    {
                        InventoryIncompleteError = false;
                    }
                    try
                    {
                        // The preserve flag changes only the FW_UPDATE info message; it does not
                        // gate the trigger. An exception leaves it false.
                        customFirmwarePreserveFlag = CommonUtils.FwManagerCustomFirmwarePreserveCheck(PlatformData, cmdInfo);
                    }
                    catch
                    {
                    }
                    // Outputs are reset before the switch so an unmatched Command leaves key
                    // UNKNOWN_CMD and no command.
                    FwCmdTrigger = false;
                    archiveCommandKey = "UNKNOWN_CMD";
                    archiveCommand = null;
                    archiveCommandParams = null;
                    infoMessage = "";
                    switch (Command)
                    {
                        case FWCommand.FW_UPDATE:
                            {
                                if (!customFirmwarePreserveFlag)
                                {
                                    // The indexer throws when DESCRIPTION_TEXT_SYSTEM is missing,
                                    // and the outer catch then resets every output.
                                    infoMessage = "Updating " + (cmdInfo["DESCRIPTION_TEXT_SYSTEM"]) + " ...";
                                }
                                else
                                {
                                    infoMessage = "Skipping update of " + (cmdInfo["DESCRIPTION_TEXT_SYSTEM"]) + " ...";
                                }
                                archiveCommandKey = "UPDATE_CMD";
                                // Update fires only when the entry is outdated and the hardware
                                // check passes.
                                if ((true == FwUpdateCheck) && (true == HWCheck))
                                {
                                    FwCmdTrigger = true;
                                }
                                break;
                            }
                        case FWCommand.FW_PROGRAM:
                            {
                                infoMessage = "Programming " + (cmdInfo["DESCRIPTION_TEXT_SYSTEM"]) + " ...";
                                archiveCommandKey = "UPDATE_CMD";
                                // With the FORCE_ACTION_ON_SKIPPED_ELEMENTS bit set, program fires
                                // on the hardware check alone. Without it, program fires only when
                                // the two versions differ.
                                if ((CommandModifier & FWCommandModifier.FORCE_ACTION_ON_SKIPPED_ELEMENTS) > 0)
                                {
                                    if (true == HWCheck)
                                    {
                                        FwCmdTrigger = true;
                                    }
                                }
                                else if ((true == HWCheck) && (true == InventoryIncompleteError))
                                {
                                    FwCmdTrigger = true;
                                }
                                break;
                            }
                        case FWCommand.FW_REPAIR:
                            {
                                infoMessage = "Performing repair for " + (cmdInfo["DESCRIPTION_TEXT_SYSTEM"]) + " ...";
                                archiveCommandKey = "UPDATE_CMD";
                                // Repair is the reverse of unforced program: it fires only when
                                // the two versions are equal and the hardware matches.
                                if ((true == HWCheck) && (false == InventoryIncompleteError))
                                {
                                    FwCmdTrigger = true;
                                }
                                break;
                            }
                        case FWCommand.FW_VERIFY:
                            {
                                infoMessage = "Verifying " + (cmdInfo["DESCRIPTION_TEXT_SYSTEM"]);
                                archiveCommandKey = "VERIFY_CMD";
                                // Verify fires on the hardware check alone, whatever the versions
                                // are.
                                if (true == HWCheck)
                                {
                                    FwCmdTrigger = true;
                                }
                                break;
                            }
                    }
                    // The same rule applies as in the control path: both the command key and its
                    // "_PARAM" key must be present, or the trigger is cleared.
                    if (!cmdInfo.TryGetValue(archiveCommandKey, out dArrayValue))
                    {
                        FwCmdTrigger = false;
                    }
                    else
                    {
                        archiveCommand = dArrayValue.ToString();
                    }
                    if (!cmdInfo.TryGetValue(archiveCommandKey + "_PARAM", out dArrayValue))
                    {
                        FwCmdTrigger = false;
                    }
                    else
                    {
                        archiveCommandParams = new string[1];
                        archiveCommandParams[0] = dArrayValue.ToString();
                    }
                    // Unlike the control path, the firmware path never hands back a command or
                    // parameter when the trigger is false.
                    if (!FwCmdTrigger)
                    {
                        archiveCommand = null;
                        archiveCommandParams = null;
                    }
                }
            }
            catch
            {
                // This catch covers both paths, including missing description keys and invalid
                // casts.
                LogFileHelper.LogFileWrite(new InfoOutputToLog("Unexpected result during update condition check."));
				fwUpdateFlag = false;
                FwCmdTrigger = false;
                HWCheck = false;
                ctrlCmdTrigger = false;
                archiveCommand = null;
                archiveCommandParams = null;
                archiveCommandKey = "UNKNOWN_CMD";
                infoMessage = "";
            }
            // In the control path HWCheck is set to false, so HwcIdTrigger is false there.
            HwcIdTrigger = HWCheck;
            return 0;
        }

        /// <summary>
        /// Dumps the inventory list, then the firmware parameter array, then the command array to
        /// the console. Each dictionary is headed by its list index and followed by each key and
        /// its value text. Always returns 0.
        /// </summary>
        private UInt32 fw_update_manager_cmd_and_param_list_print(List<Dictionary<string, Object>> CMDDArray, List<Dictionary<string, Object>> FWParamDArray, List<Dictionary<string, Object>> InventoryList)
        {
            Object dArrayValue;
            int _i1, numberOfCommands = CMDDArray.Count;

            Console.WriteLine(".\n");
            Console.WriteLine("----- INVENTORY LIST CONTENTS -------------------------------- ");
            for (_i1 = 0; _i1 < InventoryList.Count; _i1++)
            {
                Console.WriteLine("----- ARRAY INDEX: {0} --------------------------------------------- \n", _i1);
                foreach (string dictionaryKey in InventoryList[_i1].Keys)
                {
                    // The key comes from the same dictionary's Keys, so this lookup finds it.
                    if (InventoryList[_i1].TryGetValue(dictionaryKey, out dArrayValue))
                    {
                        Console.WriteLine("-----> INVENTORY KEY:{0}\n          {1}\n", dictionaryKey, dArrayValue.ToString());
                    }
                }
                Console.WriteLine("\n");
            }
            Console.WriteLine(".\n\n\n");
            Console.WriteLine("----- FIRMWARE PARAMETER ARRAY CONTENTS -------------------------------- ");
            for (_i1 = 0; _i1 < FWParamDArray.Count; _i1++)
            {
                Console.WriteLine("----- ARRAY INDEX: {0} --------------------------------------------- \n", _i1);
                foreach (string dictionaryKey in FWParamDArray[_i1].Keys)
                {
                    if (FWParamDArray[_i1].TryGetValue(dictionaryKey, out dArrayValue))
                    {
                        Console.WriteLine("-----> ARCHIVE KEY:{0}\n          {1}\n", dictionaryKey, dArrayValue.ToString());
                    }
                }
                Console.WriteLine("\n");
            }
            
            Console.WriteLine(".\n");
            Console.WriteLine("------------------------------------------------------------------------ ");
            Console.WriteLine("------------------------------------------------------------------------ ");
            Console.WriteLine("------------------------------------------------------------------------ ");
            Console.WriteLine("----- CMD ARRAY CONTENTS ----------------------------------------------- ");
            for (_i1 = 0; _i1 < CMDDArray.Count; _i1++)
            {
                Console.WriteLine("..... ARRAY INDEX: {0} --------------------------------------------- \n", _i1);
                foreach (string dictionaryKey in CMDDArray[_i1].Keys)
                {
                    if (CMDDArray[_i1].TryGetValue(dictionaryKey, out dArrayValue))
                    {
                        Console.WriteLine(".....> CMD KEY:{0}\n          {1}\n", dictionaryKey, dArrayValue.ToString());
                    }
                }
                Console.WriteLine("\n");
            }
            return 0;
        }
        
        /// <summary>
        /// Finds the last "(SN: digits)" group in TestString and returns its start index.
        /// MatchString receives everything from there to the end. Example: "Board (SN: 123)" gives
        /// 6 and "(SN: 123)", and "X (SN: 12) rev" gives "(SN: 12) rev". No digits are needed, so
        /// "(SN: )" also matches.
        /// </summary>
        private int GetMatchPosition(string TestString, out string MatchString)
        {
            int matchStart = -1;
            System.Text.RegularExpressions.Regex regex;

                regex = new System.Text.RegularExpressions.Regex("\\(SN: [0-9]*\\)");
            MatchString = string.Empty;
            System.Text.RegularExpressions.MatchCollection matches = regex.Matches(TestString);

            int matchPosition = -1;
            foreach (System.Text.RegularExpressions.Match match in matches)
            {
                // Matches come in left-to-right order, so keeping the largest index keeps the last
                // match.
                if (match.Index > matchPosition)
                {
                    matchPosition = match.Index;
                }
            }
            // A match at index 0 is treated like no match: the method returns -1 and an empty
            // string.
            if (matchPosition > 0)
            {
                MatchString = TestString.Substring(matchPosition);
                matchStart = matchPosition;
            }
            else
            {
                MatchString = string.Empty;
            }
            return matchStart;
        }

        /// <summary>
        /// Two values are equal when Equals holds. Otherwise, on platforms passing
        /// SmartAPIUpdatePlatformCheck only, they are equal when both carry a serial-number tail
        /// after index 0 and the tails are identical. Example: "Board A (SN: 5)" and "Board B (SN:
        /// 5)" compare equal there. StringA must not be null because Equals is called on it outside
        /// the try.
        /// </summary>
        private bool StringCompare(UInt32 ProcessId, Object StringA, Object StringB)
        {
            int matchStart = -1;
            bool retVal = false;
            string matchA;
            string matchB;

            // The connection data comes from the static CurrentInstance, not from this object's
            // Pfcds.
            PlatformConnectionData PlatformData = FwUpdateManager.CurrentInstance.Pfcds[ProcessId];

            if (StringA.Equals(StringB))
            {
                retVal = true;
            }
            else if (CommonUtils.SmartAPIUpdatePlatformCheck(PlatformData))
            {
                // Non-string values throw on the casts and end up as false.
                try
                {
                    int matchStartA = GetMatchPosition((string)StringA, out matchA);
                    matchStart = GetMatchPosition((string)StringB, out matchB);
                    if ((matchStartA > 0) && (matchStart > 0))
                    {
                        if (matchA.Equals(matchB))
                        {
                            retVal = true;
                        }
                        else
                        {
                            retVal = false;
                        }
                    }
                    else
                    {
                        retVal = false;
                    }
                }
                catch
                {
                    retVal = false;
                }
            }
            else
            {
                retVal = false;
            }
            return retVal;
        }


        /// <summary>
        /// Walks CmdList1, the existing list, and aligns each entry with CmdList2, the fresh list,
        /// by DESCRIPTION_TEXT_SYSTEM using a moving cursor _i2. Entries that cannot be aligned
        /// lose UPDATE_CMD; aligned entries receive the fresh INVENTORY_VERSION. CmdList1 is
        /// changed in place and handed back as CmdListMerged. Always returns 0.
        /// </summary>
        private UInt32 fw_update_manager_cmd_list_merge(UInt32 ProcessId, List<Dictionary<string, Object>> CmdList1, List<Dictionary<string, Object>> CmdList2, out List<Dictionary<string, Object>> CmdListMerged)
        {
            Object dArrayValue, dataElement1, dataElement2, dataElement;
            Int32 _i, _i1, _i2;
            bool removeCurrentData;
            bool versionInfoChanged = false;
            
            PlatformConnectionData PlatformData = FwUpdateManager.CurrentInstance.Pfcds[ProcessId];

            // The cursor expects both lists to be in the same order: each entry is first compared
            // with the next fresh entry, and a full search runs only when that fails.
            _i2 = 0;
            for (_i = 0; _i < CmdList1.Count; _i++)
            {
                removeCurrentData = false;
                // An entry with FIRMWARE_ELEMENT_TYPE is kept only when the type is
                // INTERNAL_CONTROL. A kept one still reaches the refresh branch below, which reads
                // CmdList2 at the cursor and advances it.
                if (CmdList1[_i].TryGetValue("FIRMWARE_ELEMENT_TYPE", out dataElement1))
                {
                    if (false == dataElement1.ToString().Equals("INTERNAL_CONTROL"))
                    {
                        removeCurrentData = true;
                    }
                }
                else if (CmdList1[_i].TryGetValue("DESCRIPTION_TEXT_SYSTEM", out dataElement1))
                {
                    // With the cursor past the end of the fresh list, the comparison is made
                    // against the empty string, which forces the full search.
                    dataElement2 = string.Empty;
                    if (_i2 < CmdList2.Count)
                    {
                        CmdList2[_i2].TryGetValue("DESCRIPTION_TEXT_SYSTEM", out dataElement2);
                    }
                    if (false == StringCompare(ProcessId, dataElement1, dataElement2))
                    {
                        // The full search starts at the beginning of the fresh list, and a match
                        // moves the cursor there.
                        for (_i1 = 0; _i1 < CmdList2.Count; _i1++)
                        {
                            dataElement2 = string.Empty;
                            CmdList2[_i1].TryGetValue("DESCRIPTION_TEXT_SYSTEM", out dataElement2);
                            if (true == StringCompare(ProcessId, dataElement1, dataElement2))
                            {
                                _i2 = _i1;
                                break;
                            }
                        }
                        // The loop ran to the end without a break, so no fresh entry has this
                        // description.
                        if (_i1 == CmdList2.Count)
                        {
                            removeCurrentData = true;
                        }
                    }
                }
                else
                {
                    // Entries with neither a type nor a description are treated as changed.
                    removeCurrentData = true;
                }
                if (true == removeCurrentData)
                {
                    // Only UPDATE_CMD is removed; the entry itself stays in the list.
                    if (CmdList1[_i].TryGetValue("UPDATE_CMD", out dArrayValue))
                    {
                        CmdList1[_i].Remove("UPDATE_CMD");
                    }
                    // The change message is written at most once per merge.
                    if (versionInfoChanged == false)
                    {
                        LogFileHelper.LogFileWrite(new InfoOutputToLog("Inventory data changed during firmware update."));
                        versionInfoChanged = true;
                    }
                }
                else
                {
                    // The old INVENTORY_VERSION is captured before it may be replaced. When the
                    // key is missing, o is null, ToString throws, and the empty string stays.
                    string inventoryVersion = string.Empty;
                    try
                    {
                        object o;
                        CmdList1[_i].TryGetValue("INVENTORY_VERSION", out o);
                        inventoryVersion = o.ToString();
                    }
                    catch
                    {
                    }
                    // The fresh version is always stored as REFRESHED_INVENTORY_VERSION.
                    // INVENTORY_VERSION itself is overwritten only in ExecuteFrameworkFwUpdate
                    // mode.
                    if (CmdList2[_i2].TryGetValue("INVENTORY_VERSION", out dataElement))
                    {
                        try
                        {
                            // Dictionary.Remove returns false for a missing key, so the Add that
                            // follows never meets an existing key.
                            CmdList1[_i].Remove("REFRESHED_INVENTORY_VERSION");
                        }
                        catch
                        {
                        }
                        CmdList1[_i].Add("REFRESHED_INVENTORY_VERSION", dataElement);

                        if (FwUpdateManagerExecutionMode.ExecuteFrameworkFwUpdate == globalExecutionMode)
                        {
                            try
                            {
                                CmdList1[_i].Remove("INVENTORY_VERSION");
                            }
                            catch
                            {
                            }
                            CmdList1[_i].Add("INVENTORY_VERSION", dataElement);
                        }

                        Object descriptionText = string.Empty;

                        if (CmdList1[_i].TryGetValue("DESCRIPTION_TEXT_ARCHIVE", out descriptionText))
                        {
                            try
                            {
                                // This applies to one platform type, with custom firmware
                                // preservation off and an old version of "0.0". A trailing
                                // "(custom)." is cut from the archive description, for example
                                // "Board X (custom)." becomes "Board X ". The result goes to
                                // DESCRIPTION_TEXT_ARCHIVE in framework mode and to
                                // DESCRIPTION_TEXT_SYSTEM otherwise.
                                if ((CommonUtils.FwManagerPlatformTypeCheck(PlatformData, FwEnumValues.SCALEXIOsimulator.ToString())) &&
                                    (false == PlatformData.customFirmwarePreserve) &&
                                    (inventoryVersion.Equals("0.0")))
                                {
                                    string id = (descriptionText.ToString());
                                    string tmpStr = "(custom).";
                                    if (id.EndsWith(tmpStr))
                                    {
                                        id = id.Substring(0, id.Length - tmpStr.Length);
                                    }
                                    if (FwUpdateManagerExecutionMode.ExecuteFrameworkFwUpdate == globalExecutionMode)
                                    {
                                        CmdList1[_i].Remove("DESCRIPTION_TEXT_ARCHIVE");
                                        CmdList1[_i].Add("DESCRIPTION_TEXT_ARCHIVE", id);
                                    }
                                    else
                                    {
                                        CmdList1[_i].Remove("DESCRIPTION_TEXT_SYSTEM");
                                        CmdList1[_i].Add("DESCRIPTION_TEXT_SYSTEM", id);
                                    }
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                    // The cursor advances after every kept entry, so the next kept entry is first
                    // compared with the next fresh entry.
                    _i2++;
                    // remove UPDATE_CMD_ON_EXECUTION_DEFINE 
                    try
                    {
                        // This removes the flag key named by UPDATE_CMD_ON_EXECUTION_DEFINE. A
                        // later condition check then cannot find that flag, so this entry no
                        // longer fires control entries. The define key itself stays.
                        if (CmdList1[_i].TryGetValue("UPDATE_CMD_ON_EXECUTION_DEFINE", out dArrayValue))
                        {
                            CmdList1[_i].Remove(dArrayValue.ToString());
                        }
                    }
                    catch
                    {
                    }
                }
            }

            // The merged list is the same object as CmdList1.
            CmdListMerged = CmdList1;
            return 0;
        }

        /// <summary>
        /// Builds a fresh command list from the connection's FWParamDArray and InventoryList, then
        /// either installs it or merges it into the stored list, depending on RefreshMode. Nothing
        /// changes when InventoryList is null. inventoryIncomplete stays false unless
        /// command_list_revise sets it. Always returns 0.
        /// </summary>
        private UInt32 fw_update_manager_cmd_list_refresh(UInt32 ProcessId, CmdListRefreshMode RefreshMode, out bool inventoryIncomplete)
        {
            List<Dictionary<string, Object>> CMDDArray = new List<Dictionary<string, Object>>();
            List<Dictionary<string, Object>> CMDDArrayMerged;
            List<Dictionary<string, Object>> FWParamDArray;
            List<Dictionary<string, Object>> InventoryList;

            PlatformConnectionData PlatformData = Pfcds[ProcessId];

            FWParamDArray = PlatformData.FWParamDArray;
            InventoryList = PlatformData.InventoryList;
            inventoryIncomplete = false;

            if (null != InventoryList)
            {
                CMDDArray = new List<Dictionary<string, Object>>();
                FwUpdateCmdList.command_list_generate(CMDDArray, FWParamDArray, InventoryList);

                // For these two platform types, and only without the golden code archive, the
                // messages about unsupported hardware are stored on the connection data.
                if (CommonUtils.FwManagerPlatformTypeCheck(PlatformData, "DS1007") || CommonUtils.FwManagerPlatformTypeCheck(PlatformData, "DS1202"))
                {
                    List<string> not_supported_hardware_user_info_messages = null;
                    string platformType = string.Empty;
                    PlatformData.PlatformConnectionInfo.TryGetValue("PlatformType", out platformType);

                    // get info about not supported hw
                    if (PlatformData.goldenCodeArchiveFlag == false)
                    {
                        FwUpdateCmdList.command_list_unsupported_elements_check(ProcessId, platformType, CMDDArray, InventoryList, out not_supported_hardware_user_info_messages);
                        PlatformData.notSupportedHardwareUserInfoMessages = not_supported_hardware_user_info_messages;
                    }
                }

                // Revision and removal of obsolete elements are both skipped for the default
                // archive.
                if (PlatformData.defaultArchiveFlag == false)
                {
                    // Revise runs only when SmartAPIUpdatePlatformCheck is false. Its flag is
                    // false for a new list and true for a refresh, and its messages are moved to
                    // the log right afterwards.
                    if (false == CommonUtils.SmartAPIUpdatePlatformCheck(PlatformData))
                    {
                        if (RefreshMode == CmdListRefreshMode.CreateNewCmdList)
                        {
                            FwUpdateCmdList.command_list_revise(CMDDArray, PlatformData, false, out inventoryIncomplete);
                        }
                        else
                        {
                            FwUpdateCmdList.command_list_revise(CMDDArray, PlatformData, true, out inventoryIncomplete);
                        }
                        FwUpdateManagerCmdMessagesToLogTransfer(ProcessId, UInt16.MaxValue);
                    }
                    FwUpdateCmdList.command_list_obsolete_elements_remove(ref CMDDArray);
                }

                if (RefreshMode == CmdListRefreshMode.CreateNewCmdList)
                {
                    // A new list replaces the stored one and resets the execution state to 0 and
                    // the overall result to true.
                    PlatformData.CMDDArray = CMDDArray;
                    PlatformData.CmdListExecuteState = 0;
                    PlatformData.OverallResult = true;

                    string netClient;

                    // NetConnectionFlag becomes true for a non-empty NetClient and false for an
                    // empty one. It is left unchanged when the key is absent.
                    if (true == PlatformData.PlatformConnectionInfo.TryGetValue("NetClient", out netClient))
                    {
                        if (false == (netClient.Equals("") || netClient.Equals(string.Empty)))
                        {
                            PlatformData.NetConnectionFlag = true;
                        }
                        else
                        {
                            PlatformData.NetConnectionFlag = false;
                        }
                    }
                }
                else if (RefreshMode == CmdListRefreshMode.AddNewVersionInfo)
                {
                    // On these platforms, a fresh list longer than the stored one marks an
                    // inventory consistency error, but the merge below still runs.
                    if(CommonUtils.SmartAPIUpdatePlatformCheck(PlatformData))
                    {
                        if(PlatformData.CMDDArray.Count < CMDDArray.Count)
                        {
                            PlatformData.InventoryConsistencyError = true;
                        }
                    }
                    // The merge changes the stored list in place, so the assignment keeps the same
                    // list object.
                    fw_update_manager_cmd_list_merge(ProcessId, PlatformData.CMDDArray, CMDDArray, out CMDDArrayMerged);
                    PlatformData.CMDDArray = CMDDArrayMerged;
                }
            }
            return 0;
        }

        /// <summary>
        /// Under a board lock, polls GetBootState every 100 ms until it returns 10, at most
        /// timeout/100 times after the first read. Example: timeout 2500 gives up to 25 sleeps. A
        /// timeout below 100 allows only the first read. When the lock fails, the result is false
        /// and no boot state is read. The helper is disposed when the using block ends.
        /// </summary>
        private bool WaitForHardwareCheckLoop(IClibPlatformAccess platformAccess, int timeout)
        {
            bool retVal = false;
            using (LockBoardHelper helper = new LockBoardHelper(platformAccess))
            {
                int lastError;
                if (helper.SafeLockBoard(out lastError))
                {
                    UInt32 bootState = 0;
                    int loops = timeout / 100;

                    bootState = platformAccess.GetBootState();
                    while (bootState != 10 && loops > 0)
                    {
                        System.Threading.Thread.Sleep(100);
                        bootState = platformAccess.GetBootState();
                        loops--;
                    }
                    retVal = (bootState == 10);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Inserts one element into a tree keyed by a separated path. The separator is '|' for
        /// inventory format 0 and '\x08' otherwise. The method returns root when the element was
        /// placed in this subtree, and null when the path segment at elementTreePathIdx differs
        /// from root's segment. A null root is replaced by a new node whose path is "ROOT", which a
        /// path beginning with ROOT matches at index 0.
        /// </summary>
        private FwUpdateElement fw_update_info_add(FwUpdateElement root, UInt32 InventoryFormatVersion, bool isUpdatable, string displayName, string versionCompareResult, string currentVersion, string availableVersion, string updateState, Int32 updateOrder, Int32 slotNumber, string elementTreePath, int elementTreePathIdx)
        {
            char sep = '|';
            if (0 != InventoryFormatVersion)
            {
                sep = '\x08';
            }

            if (root == null)
            {
                root = new FwUpdateElement(null, new List<FwUpdateElement>(), false, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, -1, -1, "ROOT");
            }
            // Example: root "ROOT" has a child "ROOT|Rack", and the path is "ROOT|Rack" at index
            // 0. ROOT matches, but the path has 2 segments, so the method recurses. At index 1,
            // Rack matches the child and the segment count 2 equals 1+1, so the leaf is added
            // under the child with path "ROOT|Rack|" plus the display name.
            if (elementTreePath.Split(sep)[elementTreePathIdx].Equals(root.ElementTreePath.Split(sep)[elementTreePathIdx]))
            {
                if (elementTreePath.Split(sep).Length == (elementTreePathIdx + 1))
                {
                    string elementTreePath_add = elementTreePath + sep + displayName;
                    if (0 == InventoryFormatVersion)
                    {
                        if (isUpdatable)
                        {
                            // In format 0, the slot 21 and slot 22 texts are removed from the
                            // display name of updatable elements only; the tree path still uses
                            // the original name.
                            displayName = displayName.Replace("(Slot: 22)", "");
                            displayName = displayName.Replace("(Slot: 21)", "");
                        }
                    }

                    bool isUpdatableTmp = isUpdatable;
                    // An available version of "--" always makes the node not updatable.
                    if (availableVersion.Equals("--"))
                    {
                        isUpdatableTmp = false;
                    }
                    var item = new FwUpdateElement(root, new List<FwUpdateElement>(), isUpdatableTmp, displayName, versionCompareResult, currentVersion, availableVersion, updateState, updateOrder, slotNumber, elementTreePath_add);
                    (root.Children as List<FwUpdateElement>).Add(item);
                }
                else
                {
                    // Each child is tried recursively in order, and the first one that returns
                    // non-null has taken the element.
                    FwUpdateElement rootTmp = root;
                    List<FwUpdateElement> childrenTmp = root.Children as List<FwUpdateElement>;
                    Int32 childrenIdx;
                    bool element_on_tree_path_added = false;
                    for (childrenIdx = 0; childrenIdx < childrenTmp.Count; childrenIdx++)
                    {
                        if (null != fw_update_info_add(childrenTmp[childrenIdx], InventoryFormatVersion, isUpdatable, displayName, versionCompareResult, currentVersion, availableVersion, updateState, updateOrder, slotNumber, elementTreePath, elementTreePathIdx + 1))
                        {
                            element_on_tree_path_added = true;
                            break;
                        }
                    }
                    // When no child matched, an intermediate node is created for the next segment.
                    // Its path is built from the first elementTreePathIdx+2 segments.
                    if (false == element_on_tree_path_added)
                    {
                        // Element where the next child will be added is not available yet.
                        string[] elementTreePathSplit = elementTreePath.Split(sep);
                        string elementTreePath_add = string.Empty;
                        for (int elementTreePathSplitIdx = 0; elementTreePathSplitIdx < (elementTreePathIdx + 2); elementTreePathSplitIdx++)
                        {
                            if (elementTreePathSplitIdx == 0)
                            {
                                elementTreePath_add = elementTreePathSplit[0];
                            }
                            else
                            {
                                elementTreePath_add = elementTreePath_add + sep + elementTreePathSplit[elementTreePathSplitIdx];
                            }
                        }
                        System.Text.RegularExpressions.Regex regex;
                        if (0 == InventoryFormatVersion)
                        {
                            regex = new System.Text.RegularExpressions.Regex("[ID: [0-9]*]");
                        }
                        else
                        {
                            regex = new System.Text.RegularExpressions.Regex("\x07ID: [0-9]*\x07");
                        }
                        // The node's display name is the next segment with ID markers removed,
                        // using a pattern chosen by the inventory format.
                        string elementTreePathSplitTrimmed = regex.Replace(elementTreePathSplit[elementTreePathIdx + 1], "");

                        // Intermediate nodes are never updatable; they get compare result "0",
                        // state "--", and order and slot 0.
                        var item = new FwUpdateElement(rootTmp, new List<FwUpdateElement>(), false, elementTreePathSplitTrimmed, "0", string.Empty, string.Empty, "--", 0, 0, elementTreePath_add);
                        (rootTmp.Children as List<FwUpdateElement>).Add(item);
                        // After the loop, childrenIdx equals the old child count. childrenTmp is
                        // the same list object as rootTmp.Children, so this index addresses the
                        // node just added, and the recursion places the element under it.
                        fw_update_info_add(childrenTmp[childrenIdx], InventoryFormatVersion, isUpdatable, displayName, versionCompareResult, currentVersion, availableVersion, updateState, updateOrder, slotNumber, elementTreePath, elementTreePathIdx + 1);
                    }
                }
            }
            else
            {
                return null;
            }
            return root;
        }

        /// <summary>
        /// Reads FW_UPDATE_ORDER as an integer. A missing key leaves a null string, which
        /// Convert.ToInt32 turns into 0. Non-numeric text throws FormatException.
        /// </summary>
        private int fw_update_manager_cmd_order_get(Dictionary<string, string> DataElement)
        {
            string orderTmp = string.Empty;
            DataElement.TryGetValue("FW_UPDATE_ORDER", out orderTmp);
            return Convert.ToInt32(orderTmp);
        }

        private UInt32 fw_update_manager_cmd_list_inventory_evaluate(UInt32 ProcessId, UInt32 InventoryMode, out List<Dictionary<string, string>> InventoryData)
        {
            UInt32 _i, _i2;
            PlatformConnectionData PlatformData = Pfcds[ProcessId];

            InventoryData = new List<Dictionary<string, string>>();

            UInt32 inventoryInfoNumberOfEntries = 0;
            UInt32 inventoryGroupNumberOfInfoEntries = 0;
            UInt32 inventoryGroupNumberOfGroups = 0;
            string entryTag;
            UInt32 inventoryGroupCount = 0;
            UInt32 fw_dIPtrAccessMode = 0;
            // Entry tags are split on '#', or on the '\x07' character when the connection reports
            // escape-character inventory data.
            char[] delimiters = new char[] { '#' };

            if (true == PlatformData.EscapeCharaterImDataAvailable)
            {
                delimiters[0] = '\x07';
            }

            string NetClient;
            PlatformData.PlatformConnectionInfo.TryGetValue("NetClient", out NetClient);
            if (InventoryMode == 1)
            {
                NetClient = "0.0.0.0";
            }

            if (true == PlatformData.goldenCodeArchiveFlag)
            {
                InventoryMode = InventoryMode | 2;
            }

            LogFileHelper.LogFileWrite(new InfoOutputToLog("Generating inventory data."));
            // A return value of uint.MaxValue is the failure signal.
            if (uint.MaxValue == PlatformData.BaseFwUpdater.fw_updater_cmd_inventory_read(PlatformData.UpdateServerId, InventoryMode, PlatformData.FWDataDirectoryAbsolute, "TESTFILE_Update.xml", NetClient, out inventoryInfoNumberOfEntries, out inventoryGroupNumberOfInfoEntries, out inventoryGroupNumberOfGroups))
            {
                LogFileHelper.LogFileWrite(new InfoOutputToLog("Error occurred during generation of inventory data (read faild)."));
                throw new Exception();
            }
            else
            {
                UInt32 operation_state;
                UInt32 percentageProgress;
                PlatformData.BaseFwUpdater.fw_updater_cmd_update_status_get(PlatformData.UpdateServerId, 0, out operation_state, out percentageProgress);
                // An operation state of 2 or 3, or any zero count, is treated as failure. Only
                // state 3 gets its own log message.
                if ((3 == operation_state) || (2 == operation_state) || (0 == inventoryInfoNumberOfEntries) || (0 == inventoryGroupNumberOfInfoEntries) || (0 == inventoryGroupNumberOfGroups))
                {
                    if (3 == operation_state)
                    {
                        LogFileHelper.LogFileWrite(new InfoOutputToLog("Error occurred during generation of inventory data (RPC server timeout)."));
                    }
                    else
                    {
                        // A second status query with argument 7777 that yields 34560 is the only
                        // case that raises the update-mode exception instead of a generic one.
                        PlatformData.BaseFwUpdater.fw_updater_cmd_update_status_get(PlatformData.UpdateServerId, 7777, out operation_state, out percentageProgress);
                        if (operation_state == 34560)
                        {
                            LogFileHelper.LogFileWrite(new InfoOutputToLog("Generation of inventory data failed, because platform is still in update mode."));
                            throw new FwUpdateManager.PlatformInUpdateModeException();
                        }
                        LogFileHelper.LogFileWrite(new InfoOutputToLog("Common error occurred during generation of inventory data."));
                    }
                    throw new Exception();
                }
            }
            IOUnitNameGenerator ioUnitNameGenerator = new IOUnitNameGenerator();

            LogFileHelper.LogFileWrite(new InfoOutputToLog("Retrieving inventory data from target system ..."));
            UInt32 _dataIdx = 0;
            UInt32 entryIdx = 0;
            // Entries form one flat sequence, with each group taking
            // inventoryGroupNumberOfInfoEntries consecutive indices. Example: 12 entries in groups
            // of 4 are read starting at 0, 4 and 8, giving 3 dictionaries.
            while (entryIdx < inventoryInfoNumberOfEntries)
            {
                Dictionary<string, string> DataElement = new Dictionary<string, string>();

                for (_i2 = 0; _i2 < inventoryGroupNumberOfInfoEntries; _i2++)
                {
                    if (uint.MaxValue == PlatformData.BaseFwUpdater.fw_updater_cmd_inventory_entry_get(PlatformData.UpdateServerId, entryIdx + _i2, out entryTag, out fw_dIPtrAccessMode))
                    {
                        LogFileHelper.LogFileWrite(new InfoOutputToLog("Error occurred during inventory data read access."));
                        throw new Exception();
                    }
                    // Field 1 of the split tag is the key, field 2 is the value, and field 3
                    // carries the extra data used for ARC_VERSION and FW_GROUP_ID. Fields that are
                    // missing throw outside any try.
                    string[] entryTagSplit = entryTag.Split(delimiters);

                    if (entryTagSplit[1].Equals("ARC_VERSION"))
                    {
                        // A version ending in "z9999" logs the FW_TYPE read so far in this group
                        // and the two dot-separated parts of the version. The finally block
                        // replaces the version with "0.0" in every case. FW_TYPE is found only if
                        // it came earlier in the group.
                        if (entryTagSplit[2].EndsWith("z9999"))
                        {
                            #region SCALEXIO HWCID MISSMATCH
                            try
                            {
                                PlatformData.SCALEXIOHwcIdErrorElementName = null;
                                string fwTypeElementName = string.Empty;
                                DataElement.TryGetValue("FW_TYPE", out fwTypeElementName);
                                PlatformData.SCALEXIOHwcIdErrorElementName = fwTypeElementName;

                                // A version without a dot throws on HwcId[1], and the generic
                                // message in the catch is logged instead.
                                string[] HwcId = entryTagSplit[2].Split('.');
                                LogFileHelper.LogFileWrite(new InfoOutputToLog("SCALEXIO HWCID mismatch detected. Firmware element: " + fwTypeElementName + ". HWCIDs: (" + HwcId[0] + ", " + HwcId[1] + ")"));
                            }
                            catch
                            {
                                LogFileHelper.LogFileWrite(new InfoOutputToLog("SCALEXIO HWCID mismatch detected. Affected firmware element unknown."));
                            }
                            finally
                            {
                                // set version to 0.0 for comparison none
                                entryTagSplit[2] = "0.0";
                            }
                            #endregion
                        }
                    }
#pragma warning disable 168
                    string fwupdateInfoOrder = string.Empty;
                    try
                    {
                        if (entryTagSplit[1].Equals("FW_GROUP_ID"))
                        {
#pragma warning disable 168
                            if (false == entryTagSplit[3].StartsWith("ID:"))
                            {
                                fwupdateInfoOrder = string.Empty;
                            }
                            fwupdateInfoOrder = string.Empty;
                            if ((entryTagSplit[2].Replace(" ", "").Equals("ROOT\u0008-")))
                            {
                                entryTagSplit[2] = " I/O Unit";
                            }
                            entryTagSplit[2] = ioUnitNameGenerator.NameGenerate(entryTagSplit[2], entryTagSplit[3]);
                        }
                    }
                    catch
                    {
                        fwupdateInfoOrder = string.Empty;
                    }
#pragma warning restore 168
                    // Add throws when a group repeats a key, which ends the whole read.
                    DataElement.Add(entryTagSplit[1], entryTagSplit[2]);

                    if (entryTagSplit[1].Equals("ARC_VERSION"))
                    {
                        // The element id is kept as text. When it parses as a number with bit 0x10
                        // set, customFirmwarePresent is set; it is never cleared here.
                        DataElement.Add("ARC_ELEMENT_ID", entryTagSplit[3]);
                        // Bit 0x10 of the element id marks custom firmware (see FwManagerCustomFirmwarePreserveCheck).
                        uint elementId;
                        if (uint.TryParse(entryTagSplit[3], out elementId) && (elementId & 0x10) > 0)
                        {
                            PlatformData.customFirmwarePresent = true;
                        }
                    }
                }
                // FW_DISPLAY_ORDER is the 0-based read order of the group, recorded before any
                // sorting.
                DataElement.Add("FW_DISPLAY_ORDER", _dataIdx.ToString());
                _dataIdx++;
                InventoryData.Add(DataElement);

                inventoryGroupCount++;
                entryIdx += inventoryGroupNumberOfInfoEntries;
            }

            // sort InventoryData in case of native inventory data, to get elements sorted as on their buses in the system 
            if (InventoryMode == 0)
            {
                // Sorting happens only while the mode is still 0, so golden archive reads and mode
                // 1 keep read order. The sort keys come from FW_UPDATE_ORDER, and a missing key
                // counts as 0.
                List<int> orderArrayInventoryData = new List<int>();
                for (_i = 0; _i < InventoryData.Count; _i++)
                {
                    orderArrayInventoryData.Add(fw_update_manager_cmd_order_get(InventoryData[(int)_i]));
                }
                CommonUtils.SortArray(ref InventoryData, orderArrayInventoryData);
            }
            try
            {
                // The group count in the message equals the number of dictionaries added.
                LogFileHelper.LogFileWrite(new InfoOutputToLog("... retrieving inventory data from target system finished (" + inventoryGroupCount.ToString() + ")"));
            }
            catch
            {
                LogFileHelper.LogFileWrite(new InfoOutputToLog("... retrieving inventory data from target system finished."));
            }
            return 0;
        }

        /// <summary>
        /// Passes the connection's update server id to the cleanup call and always returns 0.
        /// </summary>
        private UInt32 fw_update_manager_scalexio_cmd_server_cleanup(UInt32 ProcessId)
        {
            PlatformConnectionData PlatformData = Pfcds[ProcessId];
            PlatformData.BaseFwUpdater.fw_updater_cmd_server_cleanup(PlatformData.UpdateServerId);
            return 0;
        }
    }
}
