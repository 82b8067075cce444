/*
 * Handles console output for the tool: formatted text, optional copies to the message-handler log,
 * and firmware update tables. Shared static state ties the members together. consoleOutputEnable
 * gates every console write, while the *AndLog methods still log when it is off. currentString
 * collects TextOutputNoCr text until the next TextOutput call emits it. RequiredWindowWidth/Height
 * are set by DosBoxSizeSet and read by ConsoleInput for blanking. fwUpdateInfoOutput can sort,
 * cluster and reduce the update matrix, then wraps every cell into padded lines with printColumn.
 * It evens out the line counts of each row with columnStringListNormalize and prints the rows line
 * by line.
 */
using torneTec.PlatformManagement.FwManagerCmd.Messages;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;


namespace torneTec.PlatformManagement.FwManagerCmd
{
    internal static class ConsoleOutput
    {
        /// <summary>
        /// Text from TextOutputNoCr waits here; the TextOutput overloads print it and then empty
        /// it.
        /// </summary>
        private static String currentString = String.Empty;

        /// <summary>
        /// While null, the *AndLog methods only write to the console.
        /// </summary>
        internal static MessageHandlerAccessor msgHandlerAccessor = null;

        public static MessageHandlerAccessor MsgHandlerAccessor
        {
            set { ConsoleOutput.msgHandlerAccessor = value; }
            get { return ConsoleOutput.msgHandlerAccessor; }
        }

        /// <summary>
        /// One entry per data list: the entry at index i describes newUpdateInfo[i]. Order is the
        /// 1-based display position, and an Order outside 1..max is never printed. Width is the
        /// wrap width and Spacing is extra padding after it. An Alignment above 0 right-aligns, and
        /// any other value left-aligns.
        /// </summary>
        public struct fwOutputFormat
        {
            public string Headline;
            public int Order;
            public int Width;
            public int Spacing;
            public int Alignment;
        }


        private static bool consoleOutputEnable = true;
        /// <summary>
        /// Stays 0 until DosBoxSizeSet runs; at 0, ConsoleInput blanks nothing.
        /// </summary>
        private static int requiredWindowWidth = 0;
        private static int requiredWindowHeight = 0;


        public static bool ConsoleOutputEnable
        {
            set
            {
                ConsoleOutput.consoleOutputEnable = value;
            }

            get
            {
                return ConsoleOutput.consoleOutputEnable;
            }
        }


        public static int RequiredWindowWidth
        {
            set
            {
                ConsoleOutput.requiredWindowWidth = value;
            }

            get
            {
                return ConsoleOutput.requiredWindowWidth;
            }
        }

        public static int RequiredWindowHeight
        {
            set
            {
                ConsoleOutput.requiredWindowHeight = value;
            }

            get
            {
                return ConsoleOutput.requiredWindowHeight;
            }
        }


        /// <summary>
        /// The screen is cleared only when console output is enabled and input is not redirected.
        /// </summary>
        public static void DoxBoxClearScreen()
        {
            Boolean i_ConsoleInputRedirected = false;

            try
            {
                i_ConsoleInputRedirected = ConsoleEx.IsInputRedirected;
            }
            catch
            {
                i_ConsoleInputRedirected = false;
            }



            if (!i_ConsoleInputRedirected && ConsoleOutput.consoleOutputEnable)
            {
                Console.Clear();
                System.Threading.Thread.Sleep(500);
                Console.WriteLine();
                System.Threading.Thread.Sleep(100);
            }
        }


        /// <summary>
        /// Runs only when both console input and output are enabled. It starts at 105x50 and keeps
        /// the current window size where that is larger; if the window cannot be read it falls back
        /// to 100x50. It then clamps to the largest possible window. Example: a 120x30 window gives
        /// 120x50, which a largest size of 110x40 clamps to 110x40.
        /// </summary>
        public static void DosBoxSizeSet(bool clearScreen)
        {
            if (ConsoleOutput.consoleOutputEnable && ConsoleInput.ConsoleInputEnable)
            {
                Boolean i_ConsoleInputRedirected = false;

                try
                {
                    i_ConsoleInputRedirected = ConsoleEx.IsInputRedirected;
                }
                catch
                {
                    i_ConsoleInputRedirected = false;
                }


                if (clearScreen && !i_ConsoleInputRedirected)
                {
                    Console.Clear();
                }

                ConsoleOutput.RequiredWindowHeight = 50;
                ConsoleOutput.RequiredWindowWidth = 105;

                try
                {
                    if (Console.WindowHeight > ConsoleOutput.RequiredWindowHeight)
                    {
                        ConsoleOutput.RequiredWindowHeight = Console.WindowHeight;
                    }

                    if (Console.WindowWidth > ConsoleOutput.RequiredWindowWidth)
                    {
                        ConsoleOutput.RequiredWindowWidth = Console.WindowWidth;
                    }
                }
                catch
                {
                    ConsoleOutput.RequiredWindowHeight = 50;
                    ConsoleOutput.RequiredWindowWidth = 100;
                }

                try
                {
                    if (ConsoleOutput.RequiredWindowWidth > Console.LargestWindowWidth)
                    {
                        ConsoleOutput.RequiredWindowWidth = Console.LargestWindowWidth;
                    }

                    if (ConsoleOutput.RequiredWindowHeight > Console.LargestWindowHeight)
                    {
                        ConsoleOutput.RequiredWindowHeight = Console.LargestWindowHeight;
                    }

                    Console.SetWindowSize(ConsoleOutput.RequiredWindowWidth, ConsoleOutput.RequiredWindowHeight);
                }
                catch
                {
                    if (!i_ConsoleInputRedirected)
                    {
                        // A resize failure is fatal only for interactive input; with redirected
                        // input it is ignored.
                        throw new DosBoxSizeException();
                    }
                }
            }
        }


        /// <summary>
        /// Returns format unchanged when there are no args, when arg is null, or when String.Format
        /// throws. For example, "{0}" with no args stays "{0}", and "{1}" with one arg stays "{1}".
        /// </summary>
        public static String TextFormat(String format, params Object[] arg)
        {
            String txt = format;

            try
            {
                if (arg.Length != 0)
                {
                    try
                    {
                        txt = String.Format(format, arg);
                    }
                    catch { }
                }
            }
            catch { }

            return txt;
        }


        /// <summary>
        /// Emits the buffered TextOutputNoCr text and ends the line.
        /// </summary>
        public static void TextOutput()
        {
            if (ConsoleOutput.consoleOutputEnable)
            {
                Console.Write(currentString);
                Console.WriteLine();
                currentString = String.Empty;
            }
        }


        /// <summary>
        /// Always writes the buffer as its own line first, so a call with nothing buffered prints
        /// an empty line before the text.
        /// </summary>
        public static void TextOutput(String format, params Object[] arg)
        {
            if (ConsoleOutput.consoleOutputEnable)
            {
                Console.WriteLine(currentString);
                Console.WriteLine(format, arg);
                currentString = String.Empty;
            }
        }


        public static void TextOutputAndLog(String format, params Object[] arg)
        {
            if (ConsoleOutput.consoleOutputEnable)
            {
                Console.WriteLine(currentString);
                Console.WriteLine(format, arg);
                currentString = String.Empty;
            }

            if (ConsoleOutput.MsgHandlerAccessor != null)
            {
                try
                {
                    // The log gets the same text through TextFormat, whose fallback keeps bad
                    // format strings from stopping the log write; any logging exception is also
                    // swallowed.
                    ConsoleOutput.MsgHandlerAccessor.WriteToLog(new COMMON_INFO_STRING(TextFormat(format, arg)));
                }
                catch { }
            }
        }


        /// <summary>
        /// Only buffers text; nothing appears until a TextOutput call. With output disabled nothing
        /// is buffered.
        /// </summary>
        public static void TextOutputNoCr(String format, params Object[] arg)
        {
            if (ConsoleOutput.consoleOutputEnable)
            {
                String s1 = TextFormat(format, arg);
                currentString = currentString + s1;
            }
        }


        public static void errorOutput()
        {
            if (ConsoleOutput.consoleOutputEnable)
            {
                Console.WriteLine();
            }
        }


        /// <summary>
        /// Unlike the TextOutput overloads, this neither prints nor clears the currentString
        /// buffer.
        /// </summary>
        public static void errorOutput(String format, params Object[] arg)
        {
            if (ConsoleOutput.consoleOutputEnable)
            {
                Console.WriteLine(format, arg);
            }
        }


        public static void errorOutputAndLog(String format, params Object[] arg)
        {
            if (ConsoleOutput.consoleOutputEnable)
            {
                Console.WriteLine(format, arg);
            }

            if (ConsoleOutput.MsgHandlerAccessor != null)
            {
                try
                {
                    // Logged as an error string, while TextOutputAndLog logs an info string.
                    ConsoleOutput.MsgHandlerAccessor.WriteToLog(new COMMON_ERROR_STRING(TextFormat(format, arg)));
                }
                catch { }
            }
        }


        public static void infoOutput(String format, params Object[] arg)
        {
            if (ConsoleOutput.consoleOutputEnable)
            {
                Console.WriteLine(format, arg);
            }
        }


        /// <summary>
        /// Returns an empty string when output is disabled. Text longer than padding is returned
        /// unchanged.
        /// </summary>
        private static String stringPadd(String outputString, int padding, int alignment)
        {
            String p_formatString = String.Empty;

            if (ConsoleOutput.consoleOutputEnable)
            {
                if (alignment > 0)
                {
                    p_formatString = outputString.PadLeft(padding, ' ');
                }
                else
                {
                    p_formatString = outputString.PadRight(padding, ' ');
                }
            }

            return p_formatString;
        }

        /// <summary>
        /// Wraps space-separated words into lines of at most padding characters and pads each to
        /// padding + spacing. Example with padding 5, spacing 1 and "ab cd efgh": "ab " fits, "ab
        /// cd " is too long so "ab " is emitted, then "cd ", and "efgh " fits exactly. That gives
        /// three 6-character lines. An empty string still gives one padded line, which
        /// columnStringListNormalize relies on.
        /// </summary>
        public static void printColumn(string outString, int padding, int spacing, int alignment, out List<string> columnString)
        {
            columnString = new List<string>();

            if (ConsoleOutput.consoleOutputEnable)
            {
                // sPrimary holds the last text that fit, and s is that text plus the newest word.
                string[] lineWords = outString.Split(' ');
                int len = lineWords.Length;
                string s = String.Empty, sPrimary = String.Empty;

                for (int i = 0; i < len; i++)
                {
                    s += lineWords[i] + " ";
                    if (s.Length > padding)
                    {
                        if (sPrimary == String.Empty)
                        {
                            // A single word longer than padding is cut to padding - 1 characters,
                            // and the rest of that word is not shown.
                            columnString.Add(stringPadd(s.Substring(0, padding - 1), padding + spacing, alignment));
                            s = String.Empty;
                        }
                        else
                        {
                            columnString.Add(stringPadd(sPrimary, padding + spacing, alignment));
                            sPrimary = String.Empty;
                            if ((lineWords[i] + " ").Length > padding)
                            {
                                columnString.Add(stringPadd((lineWords[i] + " ").Substring(0, padding - 1), padding + spacing, alignment));
                                s = String.Empty;
                            }
                            else
                            {
                                s = lineWords[i] + " ";
                                sPrimary = s;
                            }
                        }
                    }
                    else
                    {
                        sPrimary = s;
                    }
                }

                if (s != String.Empty)
                {
                    columnString.Add(stringPadd(s, padding + spacing, alignment));
                }
            }
        }


        /// <summary>
        /// Pads the columns of one row group with blank lines so every column has the same line
        /// count as the tallest. Each blank line is as wide as that column's first line. Example:
        /// columns with 3 and 1 lines get 2 blank strings added to the second. A shorter column
        /// must have at least one line, because its width comes from entry [0].
        /// </summary>
        public static void columnStringListNormalize(List<List<String>> columnStringList)
        {
            int maxStrings = 0;
            int primStringLen = 1;


            for (int i = 0; i < columnStringList.Count; i++)
            {
                if (maxStrings < columnStringList[i].Count)
                {
                    maxStrings = columnStringList[i].Count;
                }
            }

            for (int i = 0; i < columnStringList.Count; i++)
            {
                int count = columnStringList[i].Count;

                if ((maxStrings - count) > 0)
                {
                    primStringLen = columnStringList[i][0].Length;


                    string formatString = String.Empty;
                    for (int j = 0; j < primStringLen; j++)
                    {
                        formatString += " ";
                    }

                    for (int j = 0; j < maxStrings - count; j++)
                    {
                        columnStringList[i].Add(formatString);
                    }
                }
            }
        }


        public static void fwUpdateInfoFirmwareVersionsModify(List<String> versionList, String oldVersionString, String newVersionString)
        {
            // Search and replace version string(s)

            for (int i = 0; i < versionList.Count; i++)
            {
                // The @ prefix only marks an identifier, so oldVersionString is used as a
                // regular-expression pattern. A '.' in "1.2" therefore also matches "1x2".
                versionList[i] = Regex.Replace(versionList[i], @oldVersionString, newVersionString);
            }
        }


        /// <summary>
        /// Prints without sorting (mode 0), clustering or reduction, and drops the index list.
        /// </summary>
        public static void fwUpdateInfoOutput(List<List<String>> newUpdateInfo, List<fwOutputFormat> fwUpdateOutputFormat, int index, String archiveFilename, String platformName, out List<List<List<String>>> columnStringListList)
        {
            //Side effect: changes parameter newUpdateInfo.

            List<String> p_newIndexList;

            fwUpdateInfoOutput(newUpdateInfo, fwUpdateOutputFormat, index, archiveFilename, platformName, 0, false, out columnStringListList, out p_newIndexList, false, false);
        }


        /// <summary>
        /// Layout of newUpdateInfo: the last list is the sort key, and the one before it is the
        /// base product. Returns the redundant-index list from UpdateInfoListReduce, or null when
        /// no reduction is done. The row groups go out in columnStringListList, and that list is
        /// empty when output is disabled or there are no rows.
        /// </summary>
        public static List<int> fwUpdateInfoOutput(List<List<String>> newUpdateInfo, List<fwOutputFormat> fwUpdateOutputFormat, int index, String archiveFilename, String platformName, int outputMode, bool scalexioSystemFlag, out List<List<List<String>>> columnStringListList, out List<string> newIndexList, bool reduceUpdateInfo = false, bool indexReplace = false)
        {
            //Side effect: changes parameter newUpdateInfo.
            //Function sorts new update info if a valid sort mode is provided.
            //If the parameter 'reduceUpdateInfo' is set, duplicate update information is removed.
            //The parameter 'indexReplace' is only supported if 'reduceUpdateInfo' evaluates as 'true'.


            int i, j, k, l, x, y;
            List<string> updateInfoItems = newUpdateInfo[0];
            List<List<string>> columnStringList;
            List<string> columnStringL;
            List<int> redundantIndexListReturn = null;
            List<List<String>> tmpNewUpdateInfo = null;


            newIndexList = null;

            // Sorting happens only for a nonzero mode that CommonUtils accepts for this matrix.
            // Mode 2 sorts by the last list and also returns the original positions in
            // newIndexList.
            if ((outputMode != 0) && (CommonUtils.SortArrayMatrixSupported(newUpdateInfo)))
            {
                if (outputMode == 2)
                {
                    // Sort checksums

                    List<string> checkSumList = new List<string>();

                    // Original row numbers are stored as "0", "1", … and sorted by the same
                    // checksums, so callers can map each displayed row back to its input row.
                    newIndexList = new List<string>();

                    for (int n1 = 0; n1 < newUpdateInfo[0].Count; n1++)
                    {
                        newIndexList.Add(n1.ToString());
                        checkSumList.Add(newUpdateInfo[newUpdateInfo.Count - 1][n1]);
                    }

                    CommonUtils.SortArrayMatrix(newUpdateInfo, checkSumList, 2);
                    CommonUtils.SortArray(ref newIndexList, checkSumList);

                    // Both the index list and the matrix go through the same base-product
                    // clustering, so they stay aligned.
                    if (scalexioSystemFlag)
                    {
                        newIndexList = CommonUtils.ClusterArray(ref newIndexList, newUpdateInfo[newUpdateInfo.Count - 2]);
                        newUpdateInfo = CommonUtils.ClusterArrayMatrix(newUpdateInfo, newUpdateInfo[newUpdateInfo.Count - 2], 2);
                    }
                }
                else
                {
                    // Sort hardware product names

                    CommonUtils.SortArrayMatrix(newUpdateInfo, newUpdateInfo[newUpdateInfo.Count - 1]);
                    if (scalexioSystemFlag)
                    {
                        newUpdateInfo = CommonUtils.ClusterArrayMatrix(newUpdateInfo, newUpdateInfo[newUpdateInfo.Count - 2]);
                    }
                }
            }


            if (reduceUpdateInfo)
            {
                // Reduce update information (remove redundant update info items)

                CommonUtils.UpdateInfoListReduce(newUpdateInfo, out tmpNewUpdateInfo, out redundantIndexListReturn, indexReplace);

                newUpdateInfo = tmpNewUpdateInfo;
                // Re-pointed so that the "print all" row count reflects the reduced matrix.
                updateInfoItems = newUpdateInfo[0];
            }


            columnStringListList = new List<List<List<string>>>();

            // Sorting and reduction above still apply when output is off; only the printing below
            // is skipped.
            if (ConsoleOutput.consoleOutputEnable)
            {
                TextOutput();
                TextOutput();

                // A null archive name prints no archive line, and an empty one prints "Not
                // available".
                if (archiveFilename != null)
                {
                    if (archiveFilename.Equals(String.Empty))
                    {
                        TextOutput("Not available");
                    }
                    else
                    {
                        TextOutputAndLog("Archive filename: {0}", archiveFilename);
                    }
                }

                if (platformName != null)
                {
                    TextOutputAndLog("Platform name: {0}", platformName);
                }


                if (newUpdateInfo[0].Count != 0)
                {
                    int s;
                    int v;


                    // 9999 selects every row; any other value prints only that 0-based row,
                    // without a range check here.
                    if (index == 9999)
                    {
                        //Print all entries

                        s = 0;
                        v = updateInfoItems.Count;
                    }
                    else
                    {
                        //Print chosen index only

                        s = index;
                        v = index + 1;
                    }


                    x = 0;

                    y = fwUpdateOutputFormat.Count;


                    //Get maximum column order

                    TextOutput();


                    // x is the highest Order. A format whose Order is outside 1..x is skipped, and
                    // duplicate Orders all print in list order.
                    for (j = 0; j < y; j++)
                    {
                        if (fwUpdateOutputFormat[j].Order > x)
                        {
                            x = fwUpdateOutputFormat[j].Order;
                        }
                    }


                    columnStringList = new List<List<string>>();

                    // The headline loop and the row loop both check all format entries, so the
                    // header and data columns match.
                    for (j = 0; j < x; j++)
                    {
                        for (i = 0; i < fwUpdateOutputFormat.Count; i++)
                        {
                            if (fwUpdateOutputFormat[i].Order == (j + 1))
                            {
                                // Print columns in order

                                printColumn(fwUpdateOutputFormat[i].Headline, fwUpdateOutputFormat[i].Width, fwUpdateOutputFormat[i].Spacing, fwUpdateOutputFormat[i].Alignment, out columnStringL);

                                columnStringList.Add(columnStringL);
                            }
                        }
                    }

                    TextOutput();

                    columnStringListNormalize(columnStringList);
                    // The headline group is always the first entry, which the print loop uses to
                    // add a blank line after it.
                    columnStringListList.Add(columnStringList);

                    string currentBaseProduct = string.Empty;

                    for (k = s; k < v; k++)
                    {
                        // The base-product tag is skipped when the first entry of the last list is
                        // "-1".
                        if (!newUpdateInfo[newUpdateInfo.Count - 1][0].Equals("-1"))
                        {
                            columnStringList = new List<List<string>>();

                            string baseProduct = string.Empty;

                            if (outputMode != 0)
                            {
                                // Print base product name tag(s)

                                try
                                {
                                    // A tag group is added each time the base product changes from
                                    // the previous printed row. It is a single four-line column:
                                    // blank, blank, name followed by a colon, blank.
                                    baseProduct = newUpdateInfo[newUpdateInfo.Count - 2][k];
                                    if (!(baseProduct.Equals(currentBaseProduct)))
                                    {
                                        List<String> columnBaseProductName = new List<String>();

                                        columnBaseProductName.Add("");
                                        columnBaseProductName.Add("");
                                        // The first "ROOT\x08" and the last ID marker are removed.
                                        // If nothing is left, the text from the first step is used
                                        // instead.
                                        String s1 = CommonUtils.ReplaceFirstOccurrence(baseProduct, "ROOT\x08", "");
                                        String s2 = CommonUtils.ReplaceLastRegexMatch(s1, "\x07ID: [0-9]*\x07", "");
                                        if (s2.Equals(String.Empty))
                                        {
                                            s2 = s1;
                                        }
                                        columnBaseProductName.Add(s2 + ":");
                                        columnBaseProductName.Add("");
                                        columnStringList.Add(columnBaseProductName);
                                        currentBaseProduct = baseProduct;
                                        columnStringListNormalize(columnStringList);
                                        columnStringListList.Add(columnStringList);
                                    }
                                }
                                catch { }
                            }
                        }

                        columnStringList = new List<List<string>>();
                        for (j = 0; j < x; j++)
                        {
                            for (i = 0; i < fwUpdateOutputFormat.Count; i++)
                            {
                                if (fwUpdateOutputFormat[i].Order == (j + 1))
                                {
                                    // The format index i doubles as the data list index, so
                                    // fwUpdateOutputFormat[i] formats newUpdateInfo[i].
                                    updateInfoItems = newUpdateInfo[i];

                                    printColumn(updateInfoItems[k], fwUpdateOutputFormat[i].Width, fwUpdateOutputFormat[i].Spacing, fwUpdateOutputFormat[i].Alignment, out columnStringL);

                                    columnStringList.Add(columnStringL);
                                }
                            }
                        }

                        columnStringListNormalize(columnStringList);
                        columnStringListList.Add(columnStringList);
                    }
                }

                TextOutput();



                // Each group prints line by line: line l of every column is buffered with
                // TextOutputNoCr, then emitted together. The first column's count is used for all
                // columns, which the normalize step makes equal.
                if (columnStringListList.Count != 0)
                {
                    for (j = 0; j < columnStringListList.Count; j++)
                    {
                        for (l = 0; l < columnStringListList[j][0].Count; l++)
                        {
                            for (k = 0; k < columnStringListList[j].Count; k++)
                            {
                                TextOutputNoCr(columnStringListList[j][k][l]);
                            }

                            TextOutput();
                        }

                        if (j == 0)
                        {
                            TextOutput();
                        }
                    }
                }
                else
                {
                    // A null archiveFilename is treated as no installed archive. A .arc archive
                    // with a known platform name prints nothing here.
                    if ((archiveFilename != null) && archiveFilename.Contains(".arc"))
                    {
                        if (platformName == null)
                        {
                            TextOutputAndLog("No information available (selected archive is empty).");
                        }
                    }
                    else
                    {
                        TextOutputAndLog("No information available (no installed archive found).");
                    }
                }
            }

            return redundantIndexListReturn;
        }


        /// <summary>
        /// A null message prints nothing; the "{0}" format keeps braces in the text from being
        /// treated as placeholders.
        /// </summary>
        public static void finalUserMessageDisplay(String userInformation)
        {
            if (ConsoleOutput.consoleOutputEnable && (userInformation != null))
            {
                TextOutputAndLog("{0}", userInformation);
            }
        }
    }
}
