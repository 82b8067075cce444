/*
 * Holds an inverse formula text from a 256-element inline buffer, with optional comments. It is
 * reached through A2LFormula's pointer, and MarshalToManaged converts the buffer to a string with
 * trailing NULs removed.
 */
using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LFormulaInv
    {
        public string G { get; set; }

        public string? BlockComment { get; set; }

        public string? GComment { get; set; }

        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        internal class Native
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            public char[] G;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? BlockComment;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? GComment;

            public A2LFormulaInv MarshalToManaged()
            {
                return new A2LFormulaInv()
                {
                    G = new String(this.G).TrimEnd('\0'),
                    BlockComment = BlockComment,
                    GComment = GComment
                };
            }
        }
    }
}
