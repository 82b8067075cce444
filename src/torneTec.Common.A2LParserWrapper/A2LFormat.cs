/*
 * Holds a format string read from a 256-element inline buffer in the native struct, with optional
 * comment pointers. MarshalToManaged builds a string from the buffer and trims the trailing NUL
 * padding.
 */
using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LFormat
    {
        public string FormatString { get; set; }

        public string? BlockComment { get; set; }

        public string? FormatStringComment { get; set; }

        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        internal class Native
        {
            /// <summary>
            /// The text is not parsed here, so "%6.2" followed by NULs comes back as "%6.2".
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            public char[] FormatString;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? BlockComment;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? FormatStringComment;

            public A2LFormat MarshalToManaged()
            {
                return new A2LFormat()
                {
                    FormatString = new String(this.FormatString).TrimEnd('\0'),
                    BlockComment = BlockComment,
                    FormatStringComment = FormatStringComment
                };
            }
        }
    }
}
