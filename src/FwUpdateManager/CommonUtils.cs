/*
 * Collects static helpers the firmware update code uses to read and judge platform connection
 * data. One group reads typed values from string-keyed object dictionaries, either throwing
 * DictionaryAccessException (GetDictVal) or returning false (CheckDictVal), both through GetDVal.
 * Another group inspects a PlatformConnectionData or live platform object to decide platform type,
 * functional or golden-code state and whether newer-version checks are skipped, marking CMDDArray
 * entries with NEW_VERSION_IGNORE. Conversion helpers map platform type names, enum values and
 * display names to one another, and the sort helpers reorder rows or columns by a parallel list of
 * integer keys.
 */
using System;
using System.Collections.Generic;
using torneTec.PlatformManagement.Automation;
using System.Linq;

namespace torneTec.PlatformManagement.FwUpdateManager
{
    internal static class CommonUtils
    {
        /// <summary>
        /// Returns DefaultString followed by DesignationString and the bus address as "0x" plus at
        /// least two uppercase hex digits, e.g. ("Slot", " @ ", "26") gives "Slot @ 0x1A". A null
        /// designation, a null or empty address, or one int.Parse rejects all fall back to
        /// DefaultString alone; the throws below just route those cases to the catch.
        /// </summary>
        public static string PHSBusAddressFormat(string DefaultString, string DesignationString, string PHSBusAddressString)
        {
            string RetVal = DefaultString;

            try 
            {
                if (DesignationString == null)
                {
                    throw new Exception();
                }

                if (PHSBusAddressString == null)
                {
                    throw new Exception();
                }

                if (PHSBusAddressString.Equals(String.Empty) == true)
                {
                    throw new Exception();
                }

                string bus_address = String.Format("0x{0:X2}", int.Parse(PHSBusAddressString));
                RetVal = String.Concat(DefaultString, DesignationString, bus_address);
            }
            catch 
            {
                RetVal = DefaultString;
            }

            return RetVal;
        }

        /// <summary>
        /// A missing key leaves dummy null, which casts to null for a reference type T but throws
        /// NullReferenceException when unboxing to a value type; a stored value of another type
        /// throws InvalidCastException. Callers in this class always ask for String and rely on
        /// those exceptions or the null.
        /// </summary>
        public static T GetDVal<T>(Dictionary<System.String, Object> Dict, System.String Key)
        {
            Object dummy = null;
            Dict.TryGetValue(Key, out dummy);

            return (T)dummy;
        }

        /// <summary>
        /// Treats a missing key, a null value and a non-string value alike: Value is set to empty
        /// so the out parameter is assigned, and the catch replaces whatever was thrown, including
        /// the inner DictionaryAccessException, with a fresh DictionaryAccessException.
        /// </summary>
        public static void GetDictVal(Dictionary<String, Object> Dict, String Key, out string Value)
        {
            try
            {
                Value = GetDVal<String>(Dict, Key);
                if (Value == null)
                {
                    Value = String.Empty;
                    throw new DictionaryAccessException();
                }
            }
            catch
            {
                Value = String.Empty;
                throw new DictionaryAccessException();
            }
        }

        /// <summary>
        /// The value must be stored as a string and parse with Convert.ToUInt32, e.g. "42" gives
        /// 42; "-1", "abc", "" or a value above 4294967295 all end in the catch with Value 0 and a
        /// DictionaryAccessException.
        /// </summary>
        public static void GetDictVal(Dictionary<System.String, Object> Dict, System.String Key, out System.UInt32 Value)
        {
            try
            {
                String Str_Val = GetDVal<String>(Dict, Key);
                if(Str_Val == null)
                {
                    Value = 0;
                    throw new DictionaryAccessException();
                }

                Value = Convert.ToUInt32(Str_Val);
            }
            catch
            {
                Value = 0;
                throw new DictionaryAccessException();
            }
        }

        /// <summary>
        /// Non-throwing counterpart of the string GetDictVal: missing, null or non-string values
        /// return false with Value empty instead of raising DictionaryAccessException.
        /// </summary>
        public static Boolean CheckDictVal(Dictionary<String, Object> Dict, String Key, out string Value)
        {
            Boolean RetVal = true;

            try
            {
                Value = GetDVal<String>(Dict, Key);

                if (Value == null)
                {
                    Value = String.Empty;
                    RetVal = false;
                }
            }
            catch
            {
                Value = String.Empty;
                RetVal = false;
            }

            return RetVal;
        }

        /// <summary>
        /// Same parsing as the UInt32 GetDictVal, but failures return false with Value 0, so a
        /// caller cannot tell a stored "0" from a failure by Value alone.
        /// </summary>
        public static Boolean CheckDictVal(Dictionary<System.String, Object> Dict, System.String Key, out System.UInt32 Value)
        {
            Boolean RetVal = true;
            try
            {
                String Str_Val = GetDVal<String>(Dict, Key);
                if (Str_Val == null)
                {
                    Value = 0;
                    RetVal = false;
                }
                else
                {
                    Value = Convert.ToUInt32(Str_Val);
                }
            }
            catch
            {
                Value = 0;
                RetVal = false;
            }

            return RetVal;
        }

        /// <summary>
        /// Tests only that the key holds a non-null string; a key holding a boxed number or other
        /// object counts as absent because the cast fails.
        /// </summary>
        public static Boolean CheckDictVal(Dictionary<System.String, Object> Dict, System.String Key)
        {
            Boolean RetVal = true;
            try
            {
                if (GetDVal<String>(Dict, Key) == null)
                {
                    RetVal = false;
                }
            }
            catch
            {
                RetVal = false;
            }

            return RetVal;
        }

        /// <summary>
        /// Turns a zero-based index into a one-based indexed key, e.g. ("SLOT", 0) gives "SLOT[1]".
        /// </summary>
        public static string CountKeyStringGet(string PropertyString, int p)
        {
            string RetVal = null;

            RetVal = PropertyString + "[" + (p + 1).ToString() + "]";

            return RetVal;
        }

        /// <summary>
        /// Adds NEW_VERSION_IGNORE = TRUE to each CMDDArray entry whose ID converts to the string
        /// "4161". A null ID, or an entry that already has the key so Add throws, ends the loop in
        /// the catch, leaving later entries unmarked.
        /// </summary>
        public static void FwManagerDS1006FPGAIgnoreNewVersionCheck(PlatformConnectionData Pfcd)
        {
            try
            {
                for (int idx = 0; idx < Pfcd.CMDDArray.Count; idx++)
                {
                    Object obj_cmdd_id;
                    if (Pfcd.CMDDArray[idx].TryGetValue("ID", out obj_cmdd_id) == true && obj_cmdd_id.ToString().Equals("4161") == true)
                    {
                        Pfcd.CMDDArray[idx].Add("NEW_VERSION_IGNORE", "TRUE");
                    }
                }
            }
            catch
            {
                ;
            }
        }

        /// <summary>
        /// For SCALEXIO and DS1403 (MicroAutoBox III) connections, every entry skips the newer-version check and the
        /// connection records this.
        /// </summary>
        public static void FwManagerSCALEXIOIgnoreNewVersionCheck(PlatformConnectionData Pfcd)
        {
            try
            {
                if (SmartAPIUpdatePlatformCheck(Pfcd) == true)
                {
                    for (int idx = 0; idx < Pfcd.CMDDArray.Count; idx++)
                    {
                        Pfcd.CMDDArray[idx].Add("NEW_VERSION_IGNORE", "TRUE");
                    }
                    // Set only after every entry took the key; if an Add throws on an existing
                    // key, the catch leaves the flag unchanged and later entries unmarked.
                    Pfcd.SCALEXIOIgnoreNewVersionCheck = true;
                }
            }
            catch
            {
                ;
            }
        }

        /// <summary>
        /// Searches the platform's hardware tree over nodes with a non-empty HardwareType and
        /// returns true if any is a ProcessingUnit whose DSNumber is DS6001ProcessingUnit. A node
        /// that throws during the test is skipped by the inner catch; a platform that is not an
        /// IHardwareTree makes the cast null, the outer catch fires and the result is false.
        /// </summary>
        public static Boolean FwManagerDS6001Check(PlatformConnectionData Pfcd)
        {
            Boolean RetVal = false;

            try
            {
                foreach (var node in (Pfcd.Platform as torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces.IHardwareTree).FindNodes((x) => x.HardwareType.Any()))
                {
                    try
                    {
                        var actualNode = node;
                        if (actualNode.HardwareType.Equals("ProcessingUnit") == true && actualNode.DSNumber.Equals("DS6001ProcessingUnit") == true)
                        {
                            RetVal = true;
                        }
                    }
                    catch
                    {
                        ;
                    }
                }
            }
            catch
            {
                ;
            }

            return RetVal;
        }

        /// <summary>
        /// Case-insensitive match of the connection's PlatformType entry against platformType, e.g.
        /// "scalexio" matches "SCALEXIO"; a missing entry gives false.
        /// </summary>
        public static Boolean FwManagerPlatformTypeCheck(PlatformConnectionData Pfcd, string platformType)
        {
            Boolean RetVal = false;
            string platform_type = String.Empty;
            if (Pfcd.PlatformConnectionInfo.TryGetValue("PlatformType", out platform_type) == true)
            {
                if (platform_type.Equals(platformType, StringComparison.InvariantCultureIgnoreCase) == true)
                {
                    RetVal = true;
                }
            }

            return RetVal;
        }

        /// <summary>
        /// True only when ARC_ELEMENT_ID parses as a decimal UInt32 with bit 0x10 set and the
        /// connection asks to preserve custom firmware, e.g. "19" (0x13) passes while "15" (0x0F)
        /// does not. A missing or unparsable ID, or any exception, gives false.
        /// </summary>
        public static Boolean FwManagerCustomFirmwarePreserveCheck(PlatformConnectionData Pfcd, Dictionary<string, object> FwData)
        {
            Boolean RetVal = false;

            try
            {
                Object obj_arc_element_id;
                if (FwData.TryGetValue("ARC_ELEMENT_ID", out obj_arc_element_id) == true)
                {
                    UInt32 u32_arc_element_id = 0;
                    if (UInt32.TryParse(obj_arc_element_id.ToString(), out u32_arc_element_id) == true)
                    {
                        if ((u32_arc_element_id & 0x00000010) > 0 && Pfcd.customFirmwarePreserve == true)
                        {
                            RetVal = true;
                        }
                    }
                }
            }
            catch
            {
                ;
            }

            return RetVal;
        }

        /// <summary>
        /// Assumes plugged in unless IsPluggedIn reads back as something other than "True" (a
        /// boolean true's text) or "plugged"; the comparison is case-sensitive. If reading the
        /// information throws, or it returns null so ToString throws, the result stays true.
        /// </summary>
        public static Boolean FwManagerPlatformPlugState(torneTec.InterfaceDefinitions.PlatformManagement.IPlatformInformation Platform)
        {
            Boolean RetVal = true;

            try
            {
                string plug_st = Platform.GetPlatformInformation(InterfaceDefinitions.PlatformManagement.PlatformInformation.IsPluggedIn).ToString();
                if (plug_st.Equals("True") == false && plug_st.Equals("plugged") == false)
                {
                    RetVal = false;
                }
            }
            catch
            {
                ;
            }

            return RetVal;
        }

        /// <summary>
        /// Gives the type's ToString text, the same form SmartAPIUpdatePlatformCheck compares
        /// against, not the display names that FwManagerPlatformTypeToStringConvert returns.
        /// </summary>
        public static string FwManagerPlatformTypeToPlatformTypeStringConvert(PlatformType platformType)
        {
            string RetVal = String.Empty;

            RetVal = platformType.ToString();

            return RetVal;
        }

        /// <summary>
        /// SCALEXIO and DS1403 (MicroAutoBox III) platforms are the ones this check treats as smart API update
        /// platforms; comparison ignores case.
        /// </summary>
        public static Boolean SmartAPIUpdatePlatformCheck(PlatformConnectionData Pfcd)
        {
            Boolean RetVal = false;

            string platform_type = String.Empty;
            // A missing PlatformType entry gives false; the catch covers a null stored value.
            if (Pfcd.PlatformConnectionInfo.TryGetValue("PlatformType", out platform_type) == true)
            {
                try
                {
                    if (platform_type.Equals(PlatformType.SCALEXIO.ToString(), StringComparison.InvariantCultureIgnoreCase) == true ||
                        platform_type.Equals(PlatformType.DS1403.ToString(), StringComparison.InvariantCultureIgnoreCase) == true)
                    {
                        RetVal = true;
                    }
                }
                catch
                {
                    ;
                }
            }

            return RetVal;
        }

        /// <summary>
        /// A null platformName throws inside the try and yields false.
        /// </summary>
        public static Boolean SmartAPIUpdatePlatformCheck(string platformName)
        {
            Boolean RetVal = false;

            try
            {
                if (platformName.Equals(PlatformType.SCALEXIO.ToString(), StringComparison.InvariantCultureIgnoreCase) == true ||
                    platformName.Equals(PlatformType.DS1403.ToString(), StringComparison.InvariantCultureIgnoreCase) == true)
                {
                    RetVal = true;
                }
            }
            catch
            {
                ;
            }

            return RetVal;
        }

        public static Boolean SmartAPIUpdatePlatformCheck(PlatformType platformType)
        {
            Boolean RetVal = false;

            try
            {
                if (platformType == PlatformType.SCALEXIO ||
                    platformType == PlatformType.DS1403)
                {
                    RetVal = true;
                }
            }
            catch
            {
                ;
            }

            return RetVal;
        }

        /// <summary>
        /// Maps a case-insensitive platform name to its PlatformType, e.g. "ds1006" gives DS1006;
        /// DS1403 is matched by the member's own name and anything unrecognised yields
        /// FwEnumValues.UNDEFINED. Unlike the display-name converter, "MABX III" is not accepted,
        /// and a null name throws to the caller since there is no catch.
        /// </summary>
        public static PlatformType FwManagerPlatformTypeStringToPlatformTypeConvert(string platformType)
        {
            PlatformType RetVal = FwEnumValues.UNDEFINED;

            if (platformType.Equals("DS1103", StringComparison.InvariantCultureIgnoreCase) == true)
            {
                RetVal = PlatformType.DS1103;
            }
            else if (platformType.Equals("DS1104", StringComparison.InvariantCultureIgnoreCase) == true)
            {
                RetVal = PlatformType.DS1104;
            }
            else if (platformType.Equals("DS1005", StringComparison.InvariantCultureIgnoreCase) == true)
            {
                RetVal = PlatformType.DS1005;
            }
            else if (platformType.Equals("DS1006", StringComparison.InvariantCultureIgnoreCase) == true)
            {
                RetVal = PlatformType.DS1006;
            }
            else if (platformType.Equals("DS1007", StringComparison.InvariantCultureIgnoreCase) == true)
            {
                RetVal = PlatformType.DS1007;
            }
            else if (platformType.Equals("DS1202", StringComparison.InvariantCultureIgnoreCase) == true)
            {
                RetVal = PlatformType.DS1202;
            }
            else if (platformType.Equals("MABX", StringComparison.InvariantCultureIgnoreCase) == true)
            {
                RetVal = PlatformType.MABX;
            }
            else if (platformType.Equals("SCALEXIO", StringComparison.InvariantCultureIgnoreCase) == true)
            {
                RetVal = PlatformType.SCALEXIO;
            }
            else if (platformType.Equals(PlatformType.DS1403.ToString(), StringComparison.InvariantCultureIgnoreCase) == true)
            {
                RetVal = PlatformType.DS1403;
            }
  
            return RetVal;
        }

        /// <summary>
        /// Display names; DS1403 shows as "MABX III".
        /// </summary>
        public static string FwManagerPlatformTypeToStringConvert(PlatformType platformType)
        {
            string RetVal = String.Empty;

            if (platformType == PlatformType.DS1103)
            {
                RetVal = "DS1103";
            }
            else if (platformType == PlatformType.DS1104)
            {
                RetVal = "DS1104";
            }
            else if (platformType == PlatformType.DS1005)
            {
                RetVal = "DS1005";
            }
            else if (platformType == PlatformType.DS1006)
            {
                RetVal = "DS1006";
            }
            else if (platformType == PlatformType.DS1007)
            {
                RetVal = "DS1007";
            }
            else if (platformType == PlatformType.DS1202)
            {
                RetVal = "DS1202";
            }
            else if (platformType == FwEnumValues.UNDEFINED)
            {
                RetVal = "MABX";
            }
            else if (platformType == PlatformType.SCALEXIO)
            {
                RetVal = "SCALEXIO";
            }
            else if (platformType == PlatformType.DS1403)
            {
                RetVal = "MABX III";
            }

            // Types without a branch return an empty string.
            return RetVal;
        }

        /// <summary>
        /// Looks up PlatformType and normalises it through the string overload; the entry must
        /// exist, because a missing one passes null on and the string overload throws
        /// NullReferenceException.
        /// </summary>
        public static string FwManagerPlatformTypeToStringConvert(Dictionary<string, string> PlatformConnectionInfo)
        {
            string RetVal = String.Empty;

            PlatformConnectionInfo.TryGetValue("PlatformType", out RetVal);

            return FwManagerPlatformTypeToStringConvert(RetVal);
        }

        /// <summary>
        /// Normalises a case-insensitive name to its display form, e.g. "scalexio" gives
        /// "SCALEXIO"; the MABX_III member's name, "DS1403" and "MABX III" all give "MABX III", and
        /// unrecognised names give an empty string.
        /// </summary>
        public static string FwManagerPlatformTypeToStringConvert(string platformType)
        {
            string RetVal = String.Empty;

            if (platformType.Equals("DS1103", StringComparison.InvariantCultureIgnoreCase) == true)
            {
                RetVal = "DS1103";
            }
            else if (platformType.Equals("DS1104", StringComparison.InvariantCultureIgnoreCase) == true)
            {
                RetVal = "DS1104";
            }
            else if (platformType.Equals("DS1005", StringComparison.InvariantCultureIgnoreCase) == true)
            {
                RetVal = "DS1005";
            }
            else if (platformType.Equals("DS1006", StringComparison.InvariantCultureIgnoreCase) == true)
            {
                RetVal = "DS1006";
            }
            else if (platformType.Equals("DS1007", StringComparison.InvariantCultureIgnoreCase) == true)
            {
                RetVal = "DS1007";
            }
            else if (platformType.Equals("DS1202", StringComparison.InvariantCultureIgnoreCase) == true)
            {
                RetVal = "DS1202";
            }
            else if (platformType.Equals("MABX", StringComparison.InvariantCultureIgnoreCase) == true)
            {
                RetVal = "MABX";
            }
            else if (platformType.Equals("SCALEXIO", StringComparison.InvariantCultureIgnoreCase) == true)
            {
                RetVal = "SCALEXIO";
            }
            else if (platformType.Equals(PlatformType.MABX_III.ToString(), StringComparison.InvariantCultureIgnoreCase) == true)
            {
                RetVal = "MABX III";
            }
            else if (platformType.Equals("DS1403", StringComparison.InvariantCultureIgnoreCase) == true)
            {
                RetVal = "MABX III";
            }
            else if (platformType.Equals("MABX III", StringComparison.InvariantCultureIgnoreCase) == true)
            {
                RetVal = "MABX III";
            }

            return RetVal;
        }

        /// <summary>
        /// True only when PlatformIsFunctional is exactly "TRUE"; the comparison is case-sensitive,
        /// so "true" or a missing entry gives false.
        /// </summary>
        public static Boolean FwManagerFunctionalModeCheck(PlatformConnectionData Pfcd)
        {
            Boolean RetVal = false;

            string functionalMode = String.Empty;

            try
            {
                if (Pfcd.PlatformConnectionInfo.TryGetValue("PlatformIsFunctional", out functionalMode) == true)
                {
                    if (functionalMode.Equals("TRUE") == true)
                    {
                        RetVal = true;
                    }
                }
            }
            catch
            {
                ;
            }

            return RetVal;
        }

        /// <summary>
        /// Reads the stored DS1006_FPGA_GOLDEN_CODE_ACTIVE flag from connection info with the same
        /// exact "TRUE" rule; the overload below asks the live platform instead.
        /// </summary>
        public static Boolean FwManagerDS1006FPGAGoldenCodeActiveCheck(Dictionary<string, string> PlatformConnectionInfo)
        {
            Boolean RetVal = false;

            string goldenCodeActive = String.Empty;

            try
            {
                if (PlatformConnectionInfo.TryGetValue("DS1006_FPGA_GOLDEN_CODE_ACTIVE", out goldenCodeActive) == true)
                {
                    if (goldenCodeActive.Equals("TRUE") == true)
                    {
                        RetVal = true;
                    }
                }
            }
            catch
            {
                ;
            }

            return RetVal;
        }

        /// <summary>
        /// True for a DS1006 whose DS1006_DSFPGA_Code_Active information is a boxed true, unless
        /// the processor State reads Running. If State is absent or cannot be read or cast, the
        /// true result stands; a platform that is not IPlatformInformation leaves platInfo null
        /// and, for a DS1006, the outer catch returns false.
        /// </summary>
        public static Boolean FwManagerDS1006FPGAGoldenCodeActiveCheck(torneTec.InterfaceDefinitions.PlatformManagement.IPlatformObjectBase Platform)
        {
            Boolean RetVal = false;
            torneTec.InterfaceDefinitions.PlatformManagement.IPlatformInformation platInfo = Platform as torneTec.InterfaceDefinitions.PlatformManagement.IPlatformInformation;

            try
            {
                if (Platform.ProvidedPlatformType == PlatformType.DS1006 && platInfo.HasPlatformInformation(torneTec.InterfaceDefinitions.PlatformManagement.PlatformInformation.DS1006_DSFPGA_Code_Active) == true)
                {
                    Object obj_golden_code = platInfo.GetPlatformInformation(torneTec.InterfaceDefinitions.PlatformManagement.PlatformInformation.DS1006_DSFPGA_Code_Active);
                    if (obj_golden_code is Boolean && (Boolean)obj_golden_code == true)
                    {
                        RetVal = true;

                        try
                        {
                            if (platInfo.HasPlatformInformation(torneTec.InterfaceDefinitions.PlatformManagement.PlatformInformation.State) == true &&
                                (ProcessorState)platInfo.GetPlatformInformation(torneTec.InterfaceDefinitions.PlatformManagement.PlatformInformation.State) == ProcessorState.Running)
                            {
                                RetVal = false;
                            }
                        }
                        catch
                        {
                            ;
                        }
                    }
                }
            }
            catch
            {
                ;
            }

            return RetVal;
        }

        /// <summary>
        /// Pairs each row with the key at the same position and orders rows by key, keeping equal
        /// keys in their original order, e.g. rows A, B, C with keys 2, 0, 1 become B, C, A. Zip
        /// stops at the shorter list, so rows beyond the key count are dropped. The caller's
        /// reference then receives copies of the dictionaries, built with the default key comparer,
        /// so the sorted list shares no dictionary with the input.
        /// </summary>
        public static void SortArray(ref List<Dictionary<string, string>> ListMatrix, List<int> SortList)
        {
            ListMatrix =
                ListMatrix.Zip(SortList, (a, m) => new { a, m }).OrderBy(v => v.m).Select(v => v.a).ToList();

            var Temp = new List<Dictionary<string, string>>();
            for (int idx = 0; idx < ListMatrix.Count; idx++)
            {
                var dtmp = new Dictionary<string, string>(ListMatrix[idx]);
                Temp.Add(dtmp);
            }

            ListMatrix = Temp;
        }
        /// <summary>
        /// Parses the keys with int.Parse before sorting; a non-numeric key throws FormatException
        /// to the caller.
        /// </summary>
        public static void SortArrayMatrix(List<List<string>> ListMatrix, List<string> SortList)
        {
            var Sort_list = SortList.Select(x => int.Parse(x)).ToList();
            SortArrayMatrix(ListMatrix, Sort_list);
        }
        /// <summary>
        /// Reorders the items of every inner list by the same keys, replacing each inner list in
        /// the outer list, e.g. x, y, z with keys 2, 0, 1 becomes y, z, x; an inner list longer
        /// than the key list loses its extra items. Walking from the last list to the first does
        /// not change the result.
        /// </summary>
        public static void SortArrayMatrix(List<List<string>> ListMatrix, List<int> SortList)
        {
            for (int i = 0; i < ListMatrix.Count; i++)
            {
                ListMatrix[ListMatrix.Count - (1 + i)] =
                ListMatrix[ListMatrix.Count - (1 + i)].Zip(SortList, (a, m) => new { a, m }).OrderBy(v => v.m).Select(v => v.a).ToList();
            }
        }
    }
}
