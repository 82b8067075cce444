/*
 * Holds an identifier string read from a 256-element inline buffer, with optional comment
 * pointers. MarshalToManaged converts the buffer to a string and trims the trailing NULs.
 */
using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LEpk
    {
        public string Identifier { get; set; }

        public string? BlockComment { get; set; }

        public string? IdentifierComment { get; set; }

        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        internal class Native
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            public char[] Identifier;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? BlockComment;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? IdentifierComment;

            /// <summary>
            /// Padding NULs are removed only at the end, so "V1.0" followed by 252 NULs becomes
            /// "V1.0", and a buffer of only NULs becomes an empty string.
            /// </summary>
            public A2LEpk MarshalToManaged()
            {
                return new A2LEpk()
                {
                    Identifier = new String(this.Identifier).TrimEnd('\0'),
                    BlockComment = BlockComment,
                    IdentifierComment = IdentifierComment
                };
            }
        }
    }
}
