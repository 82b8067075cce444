/*
 * Converts a native symbol-type-link record into a managed object by copying its name and two
 * comment strings; no nested records are followed.
 */
using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LSymbolTypeLink
    {
        public A2LSymbolTypeLink() { }

        #region Native

        #pragma warning disable CS0649
        /// <summary>
        /// The layout is read by position with 4-byte packing, so the field order must stay in step
        /// with the unmanaged struct.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        internal class Native
        {
            internal String SymbolName;
            internal String BlockComment;
            internal String SymbolNameComment;

            internal A2LSymbolTypeLink MarshalToManaged()
            {
                A2LSymbolTypeLink e = new A2LSymbolTypeLink
                {
                    SymbolName = SymbolName,
                    BlockComment = BlockComment,
                    SymbolNameComment = SymbolNameComment
                };

                return e;
            }
        }
        #pragma warning restore CS0649


        #endregion Native


        public String SymbolName { get; set; }
        
        public String BlockComment { get; set; }
        public String SymbolNameComment { get; set; }

    }
}
