/*
 * Copies a native symbol-link record (a symbol name, a signed offset and comment strings) into a
 * managed object. It holds no pointers to other records, so conversion is a flat field copy.
 */
using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LSymbolLink
    {
        public A2LSymbolLink() { }

        #region Native

        #pragma warning disable CS0649
        /// <summary>
        /// Field order and Pack = 4 must match the unmanaged layout, since PtrToStructure reads
        /// each field by position.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        internal class Native
        {
            internal String SymbolName;
            /// <summary>
            /// The offset is signed, so negative offsets pass through unchanged.
            /// </summary>
            internal Int32 Offset;
            internal String BlockComment;
            internal String SymbolNameComment;
            internal String OffsetComment;

            internal A2LSymbolLink MarshalToManaged()
            {
                A2LSymbolLink e = new A2LSymbolLink
                {
                    SymbolName = SymbolName,
                    Offset = Offset,
                    BlockComment = BlockComment,
                    SymbolNameComment = SymbolNameComment,
                    OffsetComment = OffsetComment
                };

                return e;
            }
        }
        #pragma warning restore CS0649


        #endregion Native


        public String SymbolName { get; set; }
        public Int32 Offset { get; set; }

        public String BlockComment { get; set; }
        public String SymbolNameComment { get; set; }
        public String OffsetComment { get; set; }

    }
}
