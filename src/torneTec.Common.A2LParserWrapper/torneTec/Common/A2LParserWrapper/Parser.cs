/*
 * Checks its inputs, wires an IParseListener to the native parser for one parse of a file and
 * reports success. It also offers static switches that pass parser options to the native library.
 * Parse registers callbacks through CallbackWrapper, runs asap2_parse, cleans up and maps a result
 * of 0 to true.
 */
using System;
using System.IO;

namespace torneTec.Common.A2LParserWrapper
{
    public static class Parser
    {
        #region Public Methods

        public static bool Parse(string fileName, IParseListener listener)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                // An empty name also raises ArgumentNullException, not ArgumentException.
                throw new ArgumentNullException("fileName");
            }
            if (!File.Exists(fileName))
            {
                throw new FileNotFoundException(fileName);
            }
            // The listener is checked after the file, so a missing file is reported even when
            // listener is null.
            if (listener == null)
            {
                throw new ArgumentNullException("listener");
            }

            CallbackWrapper callbackWrapper = new CallbackWrapper(listener);
            bool sucess;

            int result = NativeMethods.asap2_parse(fileName, false, null);


            callbackWrapper.Cleanup();
            // Only a native result of 0 counts as success; any other value, such as 1, returns
            // false.
            sucess = result == 0;

            return sucess;
        }

        public static void AllowSpecialCharsInIdentifiers(params char[] chars)
        {
            // An empty array makes no native call. Otherwise the chars are joined into one string,
            // for example '_' and '.' give "_.".
            if (chars.Length > 0)
            {
                NativeMethods.allow_special_chars_in_idents(new string(chars));
            }
        }

        public static void AllowSpecialCharsInIdentifiersAtBegin(params char[] chars)
        {
            if (chars.Length > 0)
            {
                NativeMethods.allow_special_chars_in_identsAtBegin(new string(chars));
            }
        }

        public static bool IsAsapKeyword(string text)
        {
            int res = NativeMethods.isAsapKeyword(text);
            // Any non-zero native result means true.
            return Convert.ToBoolean(res);
        }

        /// <summary>
        /// Activates additional syntax checks
        /// </summary>
        /// <param name="specialSyntax">The syntax types to check</param>
        public static void AllowSpecialSyntax(SpecialSyntax specialSyntax)
        {
            NativeMethods.allow_special_syntax((int) specialSyntax);
        }

        /// <summary>
        /// Unlimit the length of identifiers (LONG_IDENTIFIER) by setting the parameter to TRUE.
        /// </summary>
        /// <param name="value">true to unlimit the identifier, false to limit them.</param>
        public static void SuppressLongIndentifier(bool value)
        {
            // true is sent as 1 and false as 0.
            NativeMethods.suppress_long_identifier(Convert.ToInt32(value));
        }

        #endregion
    }
}
