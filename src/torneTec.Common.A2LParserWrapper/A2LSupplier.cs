/*
 * Turns a native supplier record into a managed object by copying its fixed-size name buffer and
 * its two comment strings.
 */
using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LSupplier
    {
        public A2LSupplier() { }

        #region Native

        #pragma warning disable CS0649
        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        internal class Native
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            internal Char[] Supplier;
            internal String BlockComment;
            internal String SupplierComment;

            internal A2LSupplier MarshalToManaged()
            {
                A2LSupplier e = new A2LSupplier();

                // The 256-char buffer becomes a 256-char string, and TrimEnd strips the NUL
                // padding, so "ABC" followed by 253 NULs becomes "ABC". Only trailing NULs are
                // removed, so the buffer must be zero after the terminator.
                e.Supplier = (new String(Supplier)).TrimEnd('\0');
                e.BlockComment = BlockComment;
                e.SupplierComment = SupplierComment;

                return e;
            }
        }
        #pragma warning restore CS0649


        #endregion Native


        public String Supplier { get; set; }

        public String BlockComment { get; set; }
        public String SupplierComment { get; set; }

    }
}
