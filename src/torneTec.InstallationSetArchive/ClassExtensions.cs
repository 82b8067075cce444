/*
 * Helpers for NUL-terminated text: one appends a single trailing NUL, the other cuts a string at
 * the first NUL after which only NULs and whitespace follow.
 */
using System;
using System.Linq;

namespace torneTec.InstallationSetArchive
{
    internal static class ClassExtensions
    {
        /// <summary>
        /// Null becomes a lone NUL, and a string that already ends in NUL is returned unchanged, so
        /// "abc" and "abc\0" both give "abc\0".
        /// </summary>
        internal static string ToNullTerminated(this string s)
        {
            if (s == null)
            {
                s = string.Empty; ;
            }

            if (!s.EndsWith(Helper.NullTerminator.ToString()))
            {
                s = s + '\0';
            }

            return s;
        }

        internal static string RemoveTrailingNullTerminators(this string input)
        {
            if(!string.IsNullOrWhiteSpace(input))
            { // input can contains zero/empty strings while reading DetailedProductInformation from archive
                var indexOfNullTerminator = -1;
                string trailingContent;
                bool isNotJustZeroOrWhiteSpace(char c)
                {
                    return c != Helper.NullTerminator && !char.IsWhiteSpace(c);
                }

                // Each pass finds the next NUL and stops at the first one whose tail holds only
                // NULs or whitespace: for "ab\0x\0 " the NUL at 2 is rejected because its tail has
                // x, and the one at 4 is kept, giving "ab\0x". If no NUL qualifies, the index ends
                // at -1 and the input is returned unchanged.
                do
                {
                    indexOfNullTerminator = input.IndexOf(Helper.NullTerminator.ToString(), indexOfNullTerminator + 1, StringComparison.Ordinal);
                    if (indexOfNullTerminator == -1)
                    {
                        break;
                    }

                    trailingContent = input.Substring(indexOfNullTerminator);
                } while (trailingContent.Any(isNotJustZeroOrWhiteSpace));

                if (indexOfNullTerminator > 0)
                {
                    input = input.Substring(0, indexOfNullTerminator);
                }
                else if (indexOfNullTerminator == 0)
                {
                    input = string.Empty;
                }
            }
            else
            {
                // Null, empty or whitespace-only input yields an empty string.
                input = string.Empty;
            }

            return input;
        }
    }
}
