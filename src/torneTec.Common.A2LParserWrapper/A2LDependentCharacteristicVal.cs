/*
 * Builds one node of a singly linked list of characteristic names, each with optional comments.
 * Native mirrors the unmanaged node, and MarshalToManaged rebuilds the whole list starting from
 * the first node.
 */
using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LDependentCharacteristicVal
    {
        public string Characteristic { get; set; }

        public A2LDependentCharacteristicVal? Next { get; set; }

        public string? BlockComment { get; set; }

        public string? CharacteristicComment { get; set; }

        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        internal class Native
        {
            [MarshalAs(UnmanagedType.LPStr)]
            public string Characteristic;
            public IntPtr Next;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? BlockComment;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? CharacteristicComment;

            /// <summary>
            /// Recursion follows Next until IntPtr.Zero, so a list of n nodes nests n calls. The
            /// managed list keeps the native order, and the first node read stays the head.
            /// </summary>
            public A2LDependentCharacteristicVal MarshalToManaged()
            {
                return new A2LDependentCharacteristicVal()
                {
                    Characteristic = Characteristic,
                    Next = Next != IntPtr.Zero ? Marshal.PtrToStructure<A2LDependentCharacteristicVal.Native>(Next).MarshalToManaged() : null,
                    BlockComment = BlockComment,
                    CharacteristicComment = CharacteristicComment
                };
            }
        }
    }
}
