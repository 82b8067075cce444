namespace torneTec.Common.XILAPIAccess.Helper
{
    using System.Text;

    /// <summary>
    /// Helper class for code functions
    /// </summary>
    public static class CodeHelper
    {
        /// <summary>
        /// De-escape c# code
        /// </summary>
        /// <param name="input">the code for de-escaping</param>
        /// <returns>the de-escaped C# code</returns>
        public static string DeEscape(string input)
        {
            string[] parts = input.Split(new[] { "\\\\" }, System.StringSplitOptions.None);
            for (int i = 0; i < parts.Length; i++)
            {
                parts[i] = DeEscapePart(parts[i]);
            }
            return string.Join("\\", parts);
        }

        /// <summary>
        /// De-escape a part of c# code that contains no escaped backslash
        /// </summary>
        /// <param name="input">the code part for de-escaping</param>
        /// <returns>the de-escaped part</returns>
        private static string DeEscapePart(string input)
        {
            // Each Replace pass runs over the output of the previous one, so the order of these
            // lines affects the result.
            input = input.Replace("\\'", "'");
            // An escaped double quote is converted back here, as Escape produces one.
            input = input.Replace("\\\"", "\"");
            input = input.Replace("\\0", "\0");
            input = input.Replace("\\a", "\a");
            input = input.Replace("\\b", "\b");
            input = input.Replace("\\f", "\f");
            input = input.Replace("\\n", "\n");
            input = input.Replace("\\r", "\r");
            input = input.Replace("\\t", "\t");
            input = input.Replace("\\v", "\v");
            return input;
        }

        /// <summary>
        /// Get the source from compiled resources
        /// </summary>
        /// <param name="input">The compiled input</param>
        /// <returns>the c# source code</returns>
        public static string Escape(string input)
        {
            // The capacity is only a starting size and grows as needed. Example: "a\tb" (3 chars)
            // becomes the 4 chars a, \, t, b. A null input throws on Length.
            StringBuilder output = new StringBuilder(input.Length + 2);

            foreach (char c in input)
            {
                // Only these eleven characters get an escape sequence; every other character,
                // including non-ASCII, is copied unchanged.
                switch (c)
                {
                    case '\'':
                        output.Append("\\\'");
                        break;
                    case '\"':
                        output.Append("\\\"");
                        break;
                    case '\\':
                        output.Append("\\\\");
                        break;
                    case '\0':
                        output.Append("\\0");
                        break;
                    case '\a':
                        output.Append("\\a");
                        break;
                    case '\b':
                        output.Append("\\b");
                        break;
                    case '\f':
                        output.Append("\\f");
                        break;
                    case '\n':
                        output.Append("\\n");
                        break;
                    case '\r':
                        output.Append("\\r");
                        break;
                    case '\t':
                        output.Append("\\t");
                        break;
                    case '\v':
                        output.Append("\\v");
                        break;
                    default:
                        output.Append(c);
                        break;
                }
            }
            return output.ToString();
        }
    }
}
