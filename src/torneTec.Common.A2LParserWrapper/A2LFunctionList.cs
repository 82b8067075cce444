/*
 * Linked list of function names read from native memory, one node per name. Next points to the
 * following node, or is zero at the end.
 */
using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LFunctionList
    {
        public string Name { get; set; }

        public A2LFunctionList Next { get; set; }

        public string BlockComment { get; set; }

        public string NameComment { get; set; }
        #region Native

        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        internal class Native
        {
            internal string Name;
            internal IntPtr Next;
            internal string BlockComment;
            internal string NameComment;

            /// <summary>
            /// Copies the whole chain by recursing through Next. The call depth grows with the list
            /// length, and the last node gets a null Next.
            /// </summary>
            internal A2LFunctionList MarshalToManaged() =>
                new A2LFunctionList
                {
                    Name = Name,
                    Next = Next == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LFunctionList.Native>(Next).MarshalToManaged(),
                    BlockComment = BlockComment,
                    NameComment = NameComment
                };
        }
        #endregion
    }
}
