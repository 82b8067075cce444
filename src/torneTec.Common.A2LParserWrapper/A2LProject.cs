/*
 * Converts a native project record into A2LProject. The name and comments arrive as string
 * pointers, while the long identifier is held in a fixed inline buffer whose NUL padding
 * MarshalToManaged removes.
 */
using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LProject
    {
        public string Name { get; set; }
        public string LongIdentifier { get; set; }
        public string BlockComment { get; set; }
        public string NameComment { get; set; }
        public string LongIdentifierComment { get; set; }

        /// <summary>
        /// In a 64-bit process Name takes offsets 0 to 7, LongIdentifier takes 8 to 263, and
        /// BlockComment starts at 264, which is already 8-aligned, so Pack = 8 adds no padding.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 8)]
        internal class Native
        {
            internal string Name;
            /// <summary>
            /// This buffer is inline and ANSI, one byte per element, and padded with NULs that are
            /// trimmed when the result is built.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            internal char[] LongIdentifier;
            internal string BlockComment;
            internal string NameComment;
            internal string LongIdentifierComment;

            internal A2LProject MarshalToManaged()
            {
                var result = new A2LProject
                {
                    Name = Name,
                    LongIdentifier = new string(LongIdentifier).TrimEnd('\0'),
                    BlockComment = BlockComment,
                    NameComment = NameComment,
                    LongIdentifierComment = LongIdentifierComment
                };
                return result;
            }
        }
    }
}
