/*
 * Handle list read from native memory, where each node carries either a numeric or a text handle.
 * The native record is a tagged union: Type says which of the overlapping fields at offset 4 is
 * valid. MarshalToManaged picks the matching concrete subclass, then walks Next recursively to
 * build the rest of the chain.
 */
using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public abstract class A2LHandleList
    {
        public A2LHandleList Next { get; set; }

        public string BlockComment { get; set; }

        public string HandleComment { get; set; }
        #region Native

        /// <summary>
        /// Explicit offsets define this layout. LongHandle and StringHandle share offset 4, and the
        /// later pointer fields sit 8 bytes apart.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        internal class Native
        {
            [FieldOffset(0)]
            internal A2LHandleListType Type;
            [FieldOffset(4)]
            internal int LongHandle;
            [FieldOffset(4)]
            internal IntPtr StringHandle;
            [FieldOffset(12)]
            internal IntPtr Next;
            [FieldOffset(20)]
            internal IntPtr BlockComment;
            [FieldOffset(28)]
            internal IntPtr HandleComment;

            internal A2LHandleList MarshalToManaged()
            {
                A2LHandleList list;
                // Only Numeric gives a numeric node; any other Type value is read as a text
                // handle.
                if (Type == A2LHandleListType.Numeric)
                {
                    list = new A2LNumericHandleList
                    {
                        Handle = LongHandle
                    };
                }
                else
                {
                    list = new A2LTextHandleList
                    {
                        Handle = Marshal.PtrToStringAnsi(StringHandle)
                    };
                }

                list.Next = Next == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LHandleList.Native>(Next).MarshalToManaged();
                // The comment pointers are read by hand as ANSI strings, and a zero pointer gives
                // null.
                list.BlockComment = Marshal.PtrToStringAnsi(BlockComment);
                list.HandleComment = Marshal.PtrToStringAnsi(HandleComment);
                return list;
            }
        }
        #endregion
    }

    public class A2LNumericHandleList : A2LHandleList
    {
        public int Handle { get; set; }
    }

    public class A2LTextHandleList : A2LHandleList
    {
        public string Handle { get; set; }
    }
}
