/*
 * Converts a native structure-component record, read from unmanaged memory, into a managed object
 * graph. The nested Native class mirrors the unmanaged layout field by field. MarshalToManaged
 * copies scalars and strings, turns each non-zero pointer into a managed child through that child
 * type's own Native.MarshalToManaged, and maps zero pointers to null. Components form a singly
 * linked list through Next, so converting the head converts the whole chain recursively.
 */
using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LStructureComponent
    {
        public A2LStructureComponent() { }

        #region Native

        #pragma warning disable CS0649
        /// <summary>
        /// Field order and Pack = 4 must match the unmanaged struct exactly, because
        /// Marshal.PtrToStructure reads fields by position. Inserting, removing or reordering a
        /// field shifts every later one.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        internal class Native
        {
            internal String Name;
            internal String TypedefName;
            internal UInt32 AddressOffset;
            internal IntPtr MatrixDim;
            internal IntPtr Layout;
            internal IntPtr SymbolTypeLink;
            /// <summary>
            /// Each Next hop costs one more nested MarshalToManaged call, so the native chain must
            /// end in a zero pointer, and stack depth grows with the length of the list.
            /// </summary>
            internal IntPtr Next;
            internal String BlockComment;
            internal String NameComment;
            internal String TypedefNameComment;
            internal String AddressOffsetComment;

            internal A2LStructureComponent MarshalToManaged()
            {
                A2LStructureComponent e = new A2LStructureComponent
                {
                    Name = Name,
                    TypedefName = TypedefName,
                    AddressOffset = AddressOffset,
                    MatrixDim = (MatrixDim == IntPtr.Zero) ? null : Marshal.PtrToStructure<A2LMatrixDim.Native>(MatrixDim).MarshalToManaged(),
                    Layout = (Layout == IntPtr.Zero) ? null : Marshal.PtrToStructure<A2LLayout.Native>(Layout).MarshalToManaged(),
                    SymbolTypeLink = (SymbolTypeLink == IntPtr.Zero) ? null : Marshal.PtrToStructure<A2LSymbolTypeLink.Native>(SymbolTypeLink).MarshalToManaged(),
                    Next = (Next == IntPtr.Zero) ? null : Marshal.PtrToStructure<A2LStructureComponent.Native>(Next).MarshalToManaged(),
                    BlockComment = BlockComment,
                    NameComment = NameComment,
                    TypedefNameComment = TypedefNameComment,
                    AddressOffsetComment = AddressOffsetComment
                };

                return e;
            }
        }
        #pragma warning restore CS0649


        #endregion Native


        public String Name { get; set; }
        public String TypedefName { get; set; }
        public UInt32 AddressOffset { get; set; }
        public A2LMatrixDim MatrixDim { get; set; }
        public A2LLayout Layout { get; set; }
        public A2LSymbolTypeLink SymbolTypeLink { get; set; }
        public A2LStructureComponent Next { get; set; }

        public String BlockComment { get; set; }
        public String NameComment { get; set; }
        public String TypedefNameComment { get; set; }
        public String AddressOffsetComment { get; set; }

    }
}
