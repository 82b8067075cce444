/*
 * Reads console answers: a numeric index choice, a y/n acknowledgement, or any key. Each reader
 * checks ConsoleInputEnable first, and when it is false it returns a fixed answer without reading.
 * Before each prompt, pending keystrokes are thrown away with keyBoardBufferFlush. After a
 * rejected entry, the prompt area is repainted by moving the cursor back and writing
 * ConsoleOutput.RequiredWindowWidth - 1 spaces, so nothing is blanked until DosBoxSizeSet has set
 * a width above 1. Console exceptions from redirected streams are swallowed, and a failed read
 * counts as 'q' or 'n'.
 */
using System;
using System.Text.RegularExpressions;

namespace torneTec.PlatformManagement.FwManagerCmd
{
    internal static class ConsoleInput
    {
        /// <summary>
        /// Starts true, so the readers prompt until silent mode turns this off.
        /// </summary>
        private static bool consoleInputEnable = true;

   
        public static bool ConsoleInputEnable
        {
            set
            {
                ConsoleInput.consoleInputEnable = value;
            }

            get
            {
                return ConsoleInput.consoleInputEnable;
            }
        }


        /// <summary>
        /// Returns the chosen index in 1..indexMax, or 0 for "q", a failed read or disabled input.
        /// It loops until it gets one of these. Example with indexMax 5: "7" and "0" are rejected
        /// and asked again, and "03" is accepted as 3.
        /// </summary>
        public static int indexInputGet(int indexMax, String displayText)
        {
            // Read the user provided index number (using Console.ReadLine).
            //Side effect: index number visible in Windows 'Command Prompt' window (after program termination). This is considered
            //as not harmful.

            int leftTop = -1, topMost = -1, p;
            int i = 0;
            Boolean inputFine = false;
            String s, sBlank;
            // Only unsigned digit strings pass, so "-1", " 3" and "3a" are rejected without
            // conversion.
            Regex rx = new Regex(@"^[0-9]+$");

            // ConsoleInputEnable ... Do not read the user provided index number, if 'false'
            if (ConsoleInputEnable)
            {
                i = 0;
                inputFine = false;
                while (!inputFine)
                {

                    try
                    {
                        // The position is taken before the prompt is written, so a repaint
                        // overwrites both prompt and answer. If the cursor cannot be read, the
                        // values stay -1 and the repaint is skipped.
                        leftTop = Console.CursorLeft;
                        topMost = Console.CursorTop;
                    }
                    catch { }

                    keyBoardBufferFlush();

                    Console.Write(displayText);

                    s = Console.ReadLine();

                    try
                    {
                        // Console.ReadLine returns null at end of input; the resulting
                        // NullReferenceException lands in the catch below and is treated as 'q'.
                        if (s.Equals("q"))
                        {
                            i = 0;
                            inputFine = true;
                        }
                        else
                            if (rx.IsMatch(s))
                            {
                                i = 0;

                                try
                                {
                                    // Digit strings too large for an int make Convert throw; i
                                    // then stays 0 and the entry is rejected.
                                    i = Convert.ToInt32(s);
                                }
                                catch { }

                                // A value of 0 is refused here, so 0 stays reserved as the quit or
                                // failure result.
                                if ((i != 0) && (i <= indexMax))
                                {
                                    inputFine = true;
                                }
                            }
                    }
                    catch
                    {
                        ConsoleOutput.TextOutputAndLog("\nCould not get user input (possibly due to redirection of input- or output stream). Assuming 'q'.");
                        i = 0;
                        inputFine = true;
                    }


                    // Console rewrite may fail if output stream is redirected

                    if (!inputFine && leftTop != -1 && topMost != -1)
                    {
                        try
                        {
                            Console.SetCursorPosition(leftTop, topMost);
                            sBlank = string.Empty;

                            if (ConsoleOutput.RequiredWindowWidth > 1)
                            {
                                for (p = 0; p < ConsoleOutput.RequiredWindowWidth - 1; p++)
                                {
                                    sBlank = sBlank + " ";
                                }

                                Console.Write(sBlank);
                            }
                            Console.SetCursorPosition(leftTop, topMost);
                        }
                        catch { }
                    }
                }
            }
            else
            {
                ConsoleOutput.TextOutputAndLog("\nCould not get user input due to /silent option. Assuming 'q'.");


                ConsoleOutput.TextOutputAndLog("Choose different command line options in order to avoid user requests.");
                i = 0;
                // Silent mode still returns 0 but marks the run as failed through the exit code.
                FwManagerCmd.exitCode = FwManagerCmdConstants.ERROR_COMMON;
            }
            return i;
        }


        /// <summary>
        /// Discards at most 100 queued keys, so a held-down key cannot keep the loop going forever.
        /// Console.KeyAvailable throws when input is redirected; that is caught and nothing is
        /// flushed.
        /// </summary>
        public static void keyBoardBufferFlush()
        {
            if (ConsoleInputEnable)
            {
                try
                {
                    for (int i = 0; (Console.KeyAvailable) && (i < 100); i++)
                    {
                        try
                        {
                            Console.ReadKey(true);
                        }
                        catch { }
                    }
                }
                catch { }
            }
        }


        /// <summary>
        /// Returns true for "y" and false for "n" or a failed read. Any other text is asked again.
        /// With input disabled it returns true, so silent runs proceed as if confirmed.
        /// </summary>
        public static Boolean userAcknowledgeGet(String userString)
        {
            // Request acknowledge via Console.ReadLine

            int leftTop = -1, topMost = -1, p;
            String sBlank;

            Boolean inputValueChar = false;
            Boolean answeredChar = false;


            // ConsoleInputEnable ... Do not wait for user acknowledge, return 'true' as user response, if false
            if (ConsoleInputEnable)
            {
                // The cursor is captured after this prompt, so each repaint keeps the prompt and
                // clears only the typed answer.
                Console.Write(userString + " (y/n) ");

                // Remember cursor position to clear line on input error

                try
                {
                    leftTop = Console.CursorLeft;
                    topMost = Console.CursorTop;
                }
                catch { }

                while (!inputValueChar)
                {
                    keyBoardBufferFlush();

                    // Console rewrite may fail if output stream is redirected
                    try
                    {
                        // If the cursor could not be read, the -1 position makes this throw; it is
                        // ignored and the blanking is written at the current position.
                        Console.SetCursorPosition(leftTop, topMost);
                    }
                    catch { }

                    sBlank = string.Empty;

                    if (ConsoleOutput.RequiredWindowWidth > 1)
                    {
                        for (p = 0; p < ConsoleOutput.RequiredWindowWidth - 1; p++)
                        {
                            sBlank = sBlank + " ";
                        }
                        Console.Write(sBlank);
                    }

                    try
                    {
                        Console.SetCursorPosition(leftTop, topMost);
                    }
                    catch { }

                    // Matching is exact and case-sensitive, so "Y" or "yes" is asked again.
                    String s = Console.ReadLine();
                    try
                    {
                        if (s.Equals("y"))
                        {
                            answeredChar = true;
                            inputValueChar = true;
                        }
                        else if (s.Equals("n"))
                        {
                            answeredChar = false;
                            inputValueChar = true;
                        }
                    }
                    catch
                    {
                        // Reached when ReadLine returned null, as at end of redirected input.
                        answeredChar = false;
                        inputValueChar = true;
                        ConsoleOutput.TextOutputAndLog("\nCould not get user input (possibly due to redirection of input / output stream. Assuming 'n'.");
                        ConsoleOutput.TextOutputAndLog("Use /silent option in order to suppress user requests during program execution.\n");
                    }
                }
            }
            else
            {
                answeredChar = true;
            }

            return answeredChar;
        }


        /// <summary>
        /// The message goes through ConsoleOutput.TextOutput, which first emits any buffered text.
        /// Console.ReadKey throws when input is redirected, and Console.Read is the fallback there.
        /// </summary>
        public static void waitForKeyPressed(String outputString)
        {
            // Request key pressed via Console.ReadKey

            // ConsoleInputEnable ... Do not wait for key pressed, if false
            if (ConsoleInputEnable)
            {
                keyBoardBufferFlush();

                ConsoleOutput.TextOutput(outputString);

                try
                {
                    Console.ReadKey();
                }
                catch
                {
                    Console.Read();
                }
            }
        }
    }
}
