/*
 * Holds a formula text from a 256-element inline buffer and, when present, an inverse formula
 * reached through a pointer, plus optional comments. MarshalToManaged trims the trailing NULs from
 * the text and marshals the inverse through A2LFormulaInv.Native.
 */
using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LFormula
    {
        public string F { get; set; }

        public A2LFormulaInv? FormulaInv { get; set; }

        public string? BlockComment { get; set; }

        public string? FComment { get; set; }

        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        internal class Native
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            public char[] F;
            /// <summary>
            /// Zero means there is no inverse formula and leaves FormulaInv null.
            /// </summary>
            public IntPtr FormulaInv;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? BlockComment;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? FComment;

            public A2LFormula MarshalToManaged()
            {
                return new A2LFormula()
                {
                    F = new String(this.F).TrimEnd('\0'),
                    FormulaInv = FormulaInv != IntPtr.Zero ? Marshal.PtrToStructure<A2LFormulaInv.Native>(FormulaInv).MarshalToManaged() : null,
                    BlockComment = BlockComment,
                    FComment = FComment
                };
            }
        }
    }
}
