/*
 * Builds one node of a singly linked list that maps a numeric input value to an output string,
 * with optional comments. The nested Native mirror copies the node out of unmanaged memory through
 * MarshalToManaged.
 */
using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LCompuVtabVal
    {
        public double InVal { get; set; }

        public string OutVal { get; set; }

        public A2LCompuVtabVal? Next { get; set; }

        public string? BlockComment { get; set; }

        public string? InValComment { get; set; }

        public string? OutValComment { get; set; }


        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        internal class Native
        {
            public double InVal;
            /// <summary>
            /// OutVal is stored inline as a fixed block of 256 elements rather than as a pointer,
            /// so SizeConst sets the struct size and must match the native declaration.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            public char[] OutVal;
            public IntPtr Next;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? BlockComment;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? InValComment;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? OutValComment;

            /// <summary>
            /// The inline buffer becomes a string with its trailing NUL padding cut, so "ON"
            /// followed by 254 NULs becomes "ON". Next is followed recursively until IntPtr.Zero.
            /// </summary>
            public A2LCompuVtabVal MarshalToManaged()
            {
                return new A2LCompuVtabVal()
                {
                    InVal = this.InVal,
                    OutVal = new String(this.OutVal).TrimEnd('\0'),
                    Next = Next != IntPtr.Zero ? Marshal.PtrToStructure<A2LCompuVtabVal.Native>(Next).MarshalToManaged() : null,
                    BlockComment = BlockComment,
                    InValComment = InValComment,
                    OutValComment = OutValComment
                };
            }
        }
    }
}
