/*
 * Holds a formula string and the head of a linked list of the characteristic names it depends on,
 * with optional comments. MarshalToManaged copies the strings and, if Val is set, marshals the
 * list head, whose own MarshalToManaged walks the rest of the chain.
 */
using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LDependentCharacteristic
    {
        public string Formula { get; set; }

        public A2LDependentCharacteristicVal? Val { get; set; }

        public string? BlockComment { get; set; }

        public string? FormulaComment { get; set; }

        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        internal class Native
        {
            [MarshalAs(UnmanagedType.LPStr)]
            public string Formula;
            /// <summary>
            /// Points to the first A2LDependentCharacteristicVal node. Zero means an empty list and
            /// gives a null Val.
            /// </summary>
            public IntPtr Val;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? BlockComment;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? FormulaComment;

            public A2LDependentCharacteristic MarshalToManaged()
            {
                return new A2LDependentCharacteristic()
                {
                    Formula = Formula,
                    Val = Val != IntPtr.Zero ? Marshal.PtrToStructure<A2LDependentCharacteristicVal.Native>(Val).MarshalToManaged() : null,
                    BlockComment = BlockComment,
                    FormulaComment = FormulaComment
                };
            }
        }
    }
}
