/*
 * Static helpers for the firmware manager command tool: loading the firmware update manager from a
 * DLL beside the executable, parsing and ordering version strings, and reshaping update tables
 * held as lists of string rows, where each column is one entry. VersionExtract turns a version
 * into six integers, and VersionStringCompare orders those lists entry by entry.
 * UpdateInfoListReduce uses that comparison to keep only the columns whose versions match in two
 * rows. The sort and cluster helpers reorder the columns of every row, by a numeric key list or by
 * grouping equal labels, and can leave one row, counted from the last, unchanged. The remaining
 * helpers replace substrings, map displayed indices to update values, and map platform names to
 * PlatformType values.
 */
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.PlatformManagement.FwUpdateManager;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Security.Principal;
using torneTec.PlatformManagement.Automation;
using System.Resources;
using System.Collections.Generic;
using System.Windows.Forms;

namespace torneTec.PlatformManagement.FwManagerCmd
{
    /// <summary>
    /// Static class to expose common utilities
    /// </summary>
    internal static class CommonUtils
    {
        /// <summary>
        /// FwUpdateManagerDll Load
        /// </summary>
        /// <returns></returns>
        public static IFwUpdateManager FwUpdateManagerDllLoad()
        {
            IFwUpdateManager fwUpdateManager = null;
            try
            {
                // CodeBase is a URI string, so the directory part still carries its "file:" scheme
                // prefix, which the next lines strip before loading.
                string dllPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase), "FwUpdateManager.dll");

                if (dllPath.StartsWith("file:\\"))
                { dllPath = dllPath.Split(new string[] { "file:\\" }, StringSplitOptions.None)[1]; }
                else if (dllPath.StartsWith("file:"))
                { dllPath = dllPath.Substring("file:".Length); } // "file:/path" where the path is not a Windows one

                // UnsafeLoadFrom loads the assembly from that path. The loop then creates the
                // first listed type that implements IFwUpdateManager, using its parameterless
                // constructor. If no type matches, null is returned without an error.
                Type[] tt = Assembly.UnsafeLoadFrom(dllPath).GetTypes();

                foreach (Type t in tt)
                {
                    string sInterface = typeof(torneTec.PlatformManagement.FwUpdateManager.IFwUpdateManager).ToString();

                    // GetInterface looks the interface up by its full name string, so the match is
                    // made by name rather than by type identity.
                    if (null != t.GetInterface(sInterface))
                    {
                        fwUpdateManager = Activator.CreateInstance(t) as IFwUpdateManager;
                        break;
                    }
                }
            }
            catch(Exception )
            {
                // Any failure is replaced by FwUpdateManagerDllLoadException without the original
                // as inner exception, so the cause is lost. This covers a missing file, a load
                // error, a type-loading error or a throwing constructor.
                fwUpdateManager = null;
                throw new FwUpdateManagerDllLoadException();
            }
            return fwUpdateManager;
        }

        /// <summary>
        /// VersionString extractor
        /// </summary>
        /// <param name="VStr">VersionString</param>
        /// <param name="VersionList">extractorResult</param>
        /// <returns>true == extract success</returns>
        internal static bool VersionExtract(string VStr, out List<int> VersionList)
        {
            // The list always receives six entries, even on failure: major, minor, third number,
            // pre-release letter, pre-release number and patch. Callers can therefore index it
            // without checking its length.
            VersionList = new List<int>();
            bool extractResult;
            int d1;
            int d2;
            int d3;
            int pre1;
            int pre2;
            int patch;
            try
            {
                // Accepts forms such as "2.1", "2.1.3", "2.1.3b2" and "2.1.3b2p1", with optional
                // surrounding whitespace. A pre-release is the letter a, b or c followed by
                // digits, and a patch is marked by "p".
                Regex RegExPattern = new Regex(@"^[\s]*(?<d1>[0-9]+)\.(?<d2>[0-9]+)(\.(?<d3>[0-9]+))?((?<pre1>[abc])(?<pre2>[0-9]+))?([p](?<patch>[0-9]+))?[\s]*$");
                Match RegMatch = RegExPattern.Match(VStr);
                if (RegMatch.Success)
                {
                    d1 = RegMatch.Groups["d1"].Success ? Convert.ToInt32(RegMatch.Groups["d1"].Value) : 0;
                    d2 = RegMatch.Groups["d2"].Success ? Convert.ToInt32(RegMatch.Groups["d2"].Value) : 0;
                    d3 = RegMatch.Groups["d3"].Success ? Convert.ToInt32(RegMatch.Groups["d3"].Value) : 0;
                    // Without a pre-release part, the letter defaults to "z" and the number to
                    // int.MaxValue. A plain release therefore ranks above every a, b or c
                    // pre-release of the same numbers.
                    string pre1String = RegMatch.Groups["pre1"].Success ? RegMatch.Groups["pre1"].Value : "z";
                    pre2 = RegMatch.Groups["pre2"].Success ? Convert.ToInt32(RegMatch.Groups["pre2"].Value) : 2147483647;
                    patch = RegMatch.Groups["patch"].Success ? Convert.ToInt32(RegMatch.Groups["patch"].Value) : 0;
                    // Offset from 'a': a=0, b=1, c=2, default z=25. Example: "2.1.3b2p1" gives
                    // [2,1,3,1,2,1], and "2.1" gives [2,1,0,25,2147483647,0].
                    pre1 = Convert.ToInt32(pre1String[0]) - 97; //ASCII a = 97
                    extractResult = true;
                }
                else
                {
                    d1 = 0;
                    d2 = 0;
                    d3 = 0;
                    pre1 = 0;
                    pre2 = 0;
                    patch = 0;
                    extractResult = false;
                }
            }
            catch (System.Exception)
            {
                // A digit run too large for Int32 makes Convert.ToInt32 throw, and a null string
                // makes Match throw. Both end here as all zeros with false.
                d1 = 0;
                d2 = 0;
                d3 = 0;
                pre1 = 0;
                pre2 = 0;
                patch = 0;
                extractResult = false;
            }
            VersionList.Add(d1);
            VersionList.Add(d2);
            VersionList.Add(d3);
            VersionList.Add(pre1);
            VersionList.Add(pre2);
            VersionList.Add(patch);
            return extractResult;
        }

        /// <summary>
        /// Compare VersionStrings
        /// </summary>
        /// <param name="VStr1"></param>
        /// <param name="VStr2"></param>
        /// <param name="CompareDigitsOnly">Only compare major.minor.patch and ignore a.0 b.0 p1 </param>
        /// <returns>if Throw comparison aborted</returns>
        internal static int VersionStringCompare(string VStr1, string VStr2, bool CompareDigitsOnly = false)
        {
            // Both strings are parsed before any check. The first differing entry, from major
            // down, decides the result: 1 if the first version is higher, -1 if lower, 0 if every
            // compared entry is equal.
            List<int> VersionList1;
            bool ResultVS1 = VersionExtract(VStr1, out VersionList1);
            List<int> VersionList2;
            bool ResultVS2 = VersionExtract(VStr2, out VersionList2);
            int i;
            int CompareResult;
            int Count = VersionList1.Count;
            // Digits-only mode compares just the first three entries, ignoring pre-release and
            // patch. Example: "2.1b3" against "2.1" in full mode sees 1 < 25 at index 3 and
            // returns -1; in digits-only mode it returns 0.
            if (CompareDigitsOnly)
            {
                if (Count >= 3)
                {
                    Count = 3;
                }
            }

            CompareResult = 0;
            // If either string fails to parse, a plain Exception is thrown instead of returning a
            // value.
            if (ResultVS1 && ResultVS2)
            {
                for (i = 0; i < Count; i++)
                {
                    if (VersionList1[i] > VersionList2[i])
                    {
                        CompareResult = 1;
                        break;
                    }
                    else if (VersionList1[i] < VersionList2[i])
                    {
                        CompareResult = -1;
                        break;
                    }
                }
            }
            else
            { throw new Exception(); }
            return CompareResult;
        }

        /// <summary>
        /// Removal of double entries from a matrix
        /// </summary>
        /// <param name="UpdateInfoList"></param>
        /// <param name="ReducedUpdateInfoList"></param>
        /// <param name="ReducedIndexList"></param>
        /// <param name="IndexReplace">In Row 3 double are not removed, but replaced by "(Number) string</param>
        public static void UpdateInfoListReduce(List<List<string>> UpdateInfoList, out List<List<string>> ReducedUpdateInfoList, out List<int> ReducedIndexList, bool IndexReplace)
        {
            // Keeps only the columns where row 0's version equals the compared row's version,
            // using the full comparison. The compared row is row 1 with IndexReplace and row 2
            // otherwise. Each reduced row is built from those columns in their original order.
            ReducedUpdateInfoList = new List<List<string>>();
            ReducedIndexList = new List<int>();
            int IndexCounter = 1;
            int Row1 = 0;
            int Row2 = 0;

            if (IndexReplace)
            {
                Row1 = 0;
                Row2 = 1;
            }
            else
            {
                Row1 = 0;
                Row2 = 2;
            }

            for (int i = 0; i < UpdateInfoList.Count; i++)
            {
                List<string> newRow = new List<string>();

                // The column count comes from row 0, so every row needs at least that many
                // entries. Every compared cell must parse as a version, or VersionStringCompare
                // throws and the whole call aborts.
                for (int j = 0; j < UpdateInfoList[0].Count; j++)
                {
                    if (VersionStringCompare(UpdateInfoList[Row1][j], UpdateInfoList[Row2][j], false) == 0)
                    {
                        // With IndexReplace, row 3 of each kept column is overwritten in the
                        // caller's UpdateInfoList as "(1)", "(2)" and so on, before copying. Rows
                        // 0 and 1 are untouched, so the kept set stays the same for every row.
                        if (IndexReplace && i == 3) // ( index ) replace for RequiredFirmwareVersion
                        {
                            UpdateInfoList[i][j] = "(" + IndexCounter.ToString() + ")";
                            IndexCounter++;
                        }

                        newRow.Add(UpdateInfoList[i][j]);

                        // Original column indices are recorded once, during row 0. Example: row 0
                        // ["1.0","2.0","3.0"] and row 2 ["1.0","1.5","3.0"] without IndexReplace
                        // keep columns 0 and 2, giving [0,2].
                        if (i == 0) //For Update add index
                        { ReducedIndexList.Add(Convert.ToInt32(j)); }
                    }
                }
                ReducedUpdateInfoList.Add(newRow);
            }
        }

        /// <summary>
        /// true if the first entry of the last row is not "-1"
        /// </summary>
        /// <param name="ListMatrix"></param>
        /// <returns></returns>
        public static bool SortArrayMatrixSupported(List<List<string>> ListMatrix)
        {
            bool Support = false;
            try
            {
                // The result is also false for a null or empty matrix or an empty last row,
                // because the exception thrown is swallowed.
                if (!ListMatrix[ListMatrix.Count - 1][0].Equals("-1")) { Support = true; }
            }
            catch
            {
            }
            return Support;
        }

        /// <summary>
        /// Array Source By sorted SortArray
        /// </summary>
        /// <param name="InputList"></param>
        /// <param name="SortList"></param>
        public static void SortArray(ref List<String> InputList, List<String> SortList)
        {
            // Every key must parse as an int, or int.Parse throws.
            List<int> SortListInt = SortList.Select(x => int.Parse(x)).ToList();
            // Pairs each element with the key at the same position and orders by key ascending.
            // Zip stops at the shorter list, and OrderBy keeps equal keys in their original order.
            // Example: ["a","b","c"] with keys ["2","0","1"] gives ["b","c","a"].
            var SortedArray = InputList.Zip(SortListInt, (a, m) => new { age = a, mark = m })
                  .OrderBy(v => v.mark)
                  .Select(v => v.age)
             .ToList();
            // Only the caller's variable is replaced, through ref; the original list object keeps
            // its old order.
            InputList = SortedArray;
        }

        /// <summary>
        /// VoidIndex -1 matches no row, so every row is reordered.
        /// </summary>
        public static void SortArrayMatrix(List<List<string>> ListMatrix, List<String> SortList)
        {
            SortArrayMatrix(ListMatrix, SortList, -1);
        }

        public static void SortArrayMatrix(List<List<string>> ListMatrix, List<int> SortList)
        {
            SortArrayMatrix(ListMatrix, SortList, -1);
        }

        /// <summary>
        /// Sorted ListMatrix as List
        /// </summary>
        /// <param name="ListMatrix"></param>
        /// <param name="SortList"></param>
        public static void SortArrayMatrix(List<List<string>> ListMatrix, List<String> SortList, int VoidIndex)
        {
            List<int> SortListInt = SortList.Select(x => int.Parse(x)).ToList(); 
            SortArrayMatrix(ListMatrix, SortListInt, VoidIndex);
        }

        /// <summary>
        /// Applies the same key order to every row and replaces the row objects inside ListMatrix,
        /// so the caller's matrix changes. VoidIndex counts from the last row: when i equals
        /// VoidIndex, row Count-1-i is skipped, so 0 leaves the last row unsorted.
        /// </summary>
        public static void SortArrayMatrix(List<List<string>> ListMatrix, List<int> SortList, int VoidIndex)
        { 
            for (int i = 0; i < ListMatrix.Count; i++)
            {
                if (i != VoidIndex)
                {
                    // Each row is zipped with the keys on its own, so a row longer than SortList
                    // loses its extra entries.
                    ListMatrix[ListMatrix.Count-1 - i] = ListMatrix[ListMatrix.Count - 1 - i].Zip(SortList, (a, m) => new { age = a, mark = m })
                  .OrderBy(v => v.mark)
                  .Select(v => v.age)
                  .ToList();
                }
            }
        }

        public static List<String> ClusterArray(ref List<String> InputList, List<String> SortList)
        {
            // Works on a one-row copy, so InputList is left unchanged despite ref. The call
            // returns the clustered row.
            List<List<string>> listMatrix = new List<List<string>>() { new List<string>(InputList) };
            return (ClusterArrayMatrix(listMatrix, SortList)[0]);
        }

      
        /// <summary>
        /// Appends to each destination row the source cells of every column, from StartIdx on,
        /// whose label equals ClusterList[StartIdx], in original order. DestinationListMatrix needs
        /// at least as many rows as SourceListMatrix.
        /// </summary>
        public static void InsertCluster(List<List<string>>SourceListMatrix, List<List<string>> DestinationListMatrix, List<string> ClusterList, int StartIdx)
        {
            string ClusterString = ClusterList[StartIdx];
            for (int i = StartIdx; i < ClusterList.Count; i++)
            {
                if (ClusterList[i].Equals(ClusterString))
                {
                    for (int j = 0; j < SourceListMatrix.Count; j++)
                    {
                        DestinationListMatrix[j].Add(SourceListMatrix[j][i]);
                    }
                }
            }

        }

        public static List<List<string>> ClusterArrayMatrix(List<List<string>> ListMatrix, List<String> ClusterList)
        {
            return ClusterArrayMatrix(ListMatrix, ClusterList, -1);
        }

        public static List<List<string>> ClusterArrayMatrix(List<List<string>> ListMatrix, List<String> ClusterList, int VoidIndex)
        {
            // Builds a new matrix whose columns are grouped by label, in the order each label
            // first appears, keeping the original order within a group. Example: labels
            // ["A","B","A"] give column order 0, 2, 1.
            List<List<string>> outList = new List<List<string>>();
            Dictionary<string, bool> PlatformString = new Dictionary<string, bool>();

            // When row 0's length differs from the label count, an empty matrix with no rows is
            // returned.
            if (ListMatrix[0].Count == ClusterList.Count)
            {
                for (int i = 0; i < ListMatrix.Count; i++)
                {
                    outList.Add(new List<string>());
                }
                for(int i=0;i<ClusterList.Count;i++)
                {
                    string ClusterString = ClusterList[i];
                    bool lookUpResult;
                    // The dictionary records labels already emitted. Each group is therefore
                    // gathered once, at its first column, and later columns with that label were
                    // already taken by InsertCluster.
                    if (PlatformString.TryGetValue(ClusterString, out lookUpResult)) 
                    { continue;}
                    else
                    {
                        PlatformString.Add(ClusterString, true);
                        InsertCluster(ListMatrix, outList, ClusterList, i);
                     
                    }
                }
                // VoidIndex counts from the last row, as in SortArrayMatrix. That row is copied
                // back in its original order, overwriting its clustered values.
                if(VoidIndex != -1)
                {
                    for (int i = 0; i < ClusterList.Count; i++)
                    {
                        outList[outList.Count - 1 - VoidIndex][i] = ListMatrix[outList.Count - 1 - VoidIndex][i];
                    }              
                }
            }
            return outList;
        }

        /// <summary>
        /// Replaces only the first occurrence
        /// </summary>
        /// <param name="Source"></param>
        /// <param name="Find"></param>
        /// <param name="Replace"></param>
        /// <returns></returns>
        public static string ReplaceFirstOccurrence(string Source, string Find, string Replace)
        {
            string retString = String.Empty;
            try
            {
                // If Find is absent, IndexOf returns -1 and Remove throws. That case and null
                // arguments both return String.Empty rather than Source.
                int Place = Source.IndexOf(Find);
                retString = Source.Remove(Place, Find.Length).Insert(Place, Replace);
            }
            catch
            {
            }
            return retString;
        }
        /// <summary>
        /// Replaces only the last occurrence
        /// </summary>
        /// <param name="Source"></param>
        /// <param name="Find"></param>
        /// <param name="Replace"></param>
        /// <returns></returns>
        public static string ReplaceLastOccurrence(string Source, string Find, string Replace)
        {
            string retString = String.Empty;
            try
            {
                // The search starts from the end, and the same empty-string result applies when
                // Find is absent or an argument is null.
                int Place = Source.LastIndexOf(Find);
                retString = Source.Remove(Place, Find.Length).Insert(Place, Replace);
            }
            catch
            {
            }
            return retString;
        }
        /// <summary>
        /// Replaces last regular expression match from the Source with the Replace String
        /// </summary>
        /// <param name="Source"></param>
        /// <param name="RegExFind"></param>
        /// <param name="Replace"></param>
        /// <returns></returns>
        public static string ReplaceLastRegexMatch(string Source, string RegExFind, string Replace)
        {
            string retString = String.Empty;
            Regex Rx;
            MatchCollection Mc;
            Match Mt;
            try
            {
                // An invalid pattern, or no match at all (Mc[-1] throws), ends in the catch and
                // returns String.Empty.
                Rx = new Regex(RegExFind);
                Mc = Rx.Matches(Source);
                if (!Mc.Equals(Match.Empty))
                {
                    Mt = Mc[Mc.Count - 1];
                    string MatchString = Mt.Value;
                    // Replaces the last literal occurrence of the last match's text, found through
                    // ReplaceLastOccurrence.
                    retString = ReplaceLastOccurrence(Source, MatchString, Replace);
                }
            }
            catch
            {
            }
            return retString;
        }

        /// <summary>
        /// Convert the index displayed in dsupdate to an upgrade of sad=1/same=0/bad ^= -x
        /// For platforms which have no update array it as works this is done for more readabilty
        /// </summary>
        /// <param name="index"></param>
        /// <param name="updateIndexValues"></param>
        /// <param name="reducedIndexList"></param>
        /// <returns></returns>
        public static int UpdateIndexCalculate(int index, List<String> updateIndexValues, List<int> reducedIndexList = null)
        {
            int indexNew = 0;
            // The index is 1-based, as displayed. A reduced list maps it back to the original
            // column: with [0,2], displayed 2 becomes 3. This lookup is outside the try, so an
            // index out of range throws.
            if (reducedIndexList != null)
            {
                index = reducedIndexList[index - 1] + 1;
            }

            // Without update values, the index, translated if a reduced list was given, is
            // returned unchanged.
            if (updateIndexValues != null)
            {
                try
                {
                    // The result is 1 plus the stored value, clamped at 0: "0" gives 1, "-1" gives
                    // 0 and "-3" gives 0. A non-numeric or out-of-range entry is swallowed and
                    // gives 0.
                    indexNew = 1 + Convert.ToInt32(updateIndexValues[index - 1]);
                    if (indexNew < 0)
                    {
                        indexNew = 0;
                    }
                }
                catch
                {

                }
            }
            else
            {
                //index == indexnew for sad/same/bad
                indexNew = index;
            }
            return indexNew;
        }

        public static bool SmartAPIUpdatePlatformCheck(string platformName)
        {
            bool returnValue = false;
            try
            {
                // The platforms updated through their update server (SCALEXIO, MicroAutoBox III), as the
                // engine's check has them; matches case-insensitively and also accepts the alias
                // MABX3. A null name gives false.
                if (platformName.Equals(PlatformType.SCALEXIO.ToString(), StringComparison.InvariantCultureIgnoreCase) || platformName.Equals(FwEnumValues.MicroAutobox3.ToString(), StringComparison.InvariantCultureIgnoreCase) || platformName.Equals("MABX3", StringComparison.InvariantCultureIgnoreCase))
                {
                    returnValue = true;
                }
            }
            catch
            {
            }
            return returnValue;
        }
      
        /// <summary>
        /// Enum form of the string check above: true only for SCALEXIO and MicroAutobox3.
        /// </summary>
        public static bool SmartAPIUpdatePlatformCheck(PlatformType platformType)
        {
            bool returnValue = false;
            try
            {
                if (platformType == PlatformType.SCALEXIO || platformType == FwEnumValues.MicroAutobox3)
                {
                    returnValue = true;
                }
            }
            catch
            {
            }
            return returnValue;
        }
        /// <summary>
        /// Most names are compared case-insensitively. "MABX3" and "DS1403" must match exactly, and
        /// both map to MicroAutobox3. Anything else gives FwEnumValues.Unknwon, and a null name
        /// throws a NullReferenceException because nothing catches it.
        /// </summary>
        public static PlatformType GetPlatformtypeFromString(string platformType)
        {
            PlatformType pt = FwEnumValues.Unknwon;
            if (platformType.Equals(PlatformType.DS1401.ToString(), StringComparison.InvariantCultureIgnoreCase))
            {
                pt = PlatformType.DS1401;
            }
            else if (platformType.Equals("MABX3"))
            {
                pt = FwEnumValues.MicroAutobox3;
            }
            else if (platformType.Equals("DS1403"))
            {
                pt = FwEnumValues.MicroAutobox3;
            }
            else if (platformType.Equals(PlatformType.DS1005.ToString(), StringComparison.InvariantCultureIgnoreCase))
            {
                pt = PlatformType.DS1005;
            }
            else if (platformType.Equals(PlatformType.DS1006.ToString(), StringComparison.InvariantCultureIgnoreCase))
            {
                pt = PlatformType.DS1006;
            }
            else if (platformType.Equals(PlatformType.DS1007.ToString(), StringComparison.InvariantCultureIgnoreCase))
            {
                pt = PlatformType.DS1007;
            }
            else if (platformType.Equals(PlatformType.MicroLabBox.ToString(), StringComparison.InvariantCultureIgnoreCase))
            {
                pt = PlatformType.MicroLabBox;
            }
            else if (platformType.Equals(PlatformType.SCALEXIO.ToString(), StringComparison.InvariantCultureIgnoreCase))
            {
                pt = PlatformType.SCALEXIO;
            }
            else if (platformType.Equals(FwEnumValues.SCALEXIOLabBox.ToString(), StringComparison.InvariantCultureIgnoreCase))
            {
                pt = FwEnumValues.SCALEXIOLabBox;
            }
            else if (platformType.Equals(PlatformType.DS1104.ToString(), StringComparison.InvariantCultureIgnoreCase))
            {
                pt = PlatformType.DS1104;
            }
            return pt;
        }
    }
}
