/*
 * Linked list of identifiers, used by function and group blocks for the names they reference or
 * contain. Each node holds one identifier and points to the next.
 */
using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LIdList
    {
        public string Identifier { get; set; }

        public A2LIdList Next { get; set; }

        public string BlockComment { get; set; }

        public string IdentifierComment { get; set; }
        #region Native

        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        internal class Native
        {
            internal string Identifier;
            internal IntPtr Next;
            internal string BlockComment;
            internal string IdentifierComment;

            /// <summary>
            /// Recursion through Next copies the whole list in one call. The last node, whose Next
            /// is zero, ends the chain with null.
            /// </summary>
            internal A2LIdList MarshalToManaged() =>
                new A2LIdList
                {
                    Identifier = Identifier,
                    Next = Next == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LIdList.Native>(Next).MarshalToManaged(),
                    BlockComment = BlockComment,
                    IdentifierComment = IdentifierComment
                };
        }
        #endregion
    }
}
