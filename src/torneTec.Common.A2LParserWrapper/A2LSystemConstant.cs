/*
 * Converts a native linked list of system constants into managed objects. Each constant holds a
 * name and a value read from fixed 256-char buffers, plus comments. MarshalToManaged trims each
 * buffer's NUL padding and recurses through Next, so the call on the head returns the entire list.
 */
using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LSystemConstant
    {
        public A2LSystemConstant() { }

        #region Native

        #pragma warning disable CS0649
        /// <summary>
        /// Pack = 8 and the field order must match the native struct. Both 256-char buffers are
        /// stored inline, ahead of the Next pointer.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        internal class Native
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            internal Char[] Name;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            internal Char[] Value;
            internal IntPtr Next;
            internal String BlockComment;
            internal String NameComment;
            internal String ValueComment;

            internal A2LSystemConstant MarshalToManaged()
            {
                A2LSystemConstant e = new A2LSystemConstant();

                e.Name = (new String(Name)).TrimEnd('\0');
                e.Value = (new String(Value)).TrimEnd('\0');
                // Each node costs one nested call, so the native chain must end in a zero pointer.
                e.Next = (Next == IntPtr.Zero) ? null : Marshal.PtrToStructure<A2LSystemConstant.Native>(Next).MarshalToManaged();
                e.BlockComment = BlockComment;
                e.NameComment = NameComment;
                e.ValueComment = ValueComment;

                return e;
            }
        }
        #pragma warning restore CS0649


        #endregion Native


        public String Name { get; set; }
        public String Value { get; set; }
        public A2LSystemConstant Next { get; set; }

        public String BlockComment { get; set; }
        public String NameComment { get; set; }
        public String ValueComment { get; set; }

    }
}
