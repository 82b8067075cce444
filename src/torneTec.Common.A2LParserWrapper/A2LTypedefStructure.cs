/*
 * Converts a structure type definition record from native memory into an A2LTypedefStructure.
 * Native mirrors the native layout and is filled by Marshal.PtrToStructure. MarshalToManaged
 * copies scalars and strings, trims the fixed description buffer and maps the int flag to a bool.
 * When their pointers are non-zero, it also recursively converts the address type, symbol type
 * link and structure component children.
 */
using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LTypedefStructure
    {
        #region Properties

        public string Name { get; set; }
        public string Description { get; set; }
        public UInt32 Size { get; set; }
        public A2LAddressType AddressType { get; set; }
        public bool ConsistentExchange { get; set; }
        public A2LSymbolTypeLink SymbolTypeLink { get; set; }
        public A2LStructureComponent StructureComponent { get; set; }
        public string BlockComment { get; set; }
        public string NameComment { get; set; }
        public string DescriptionComment { get; set; }
        public string SizeComment { get; set; }
        public string ConsistentExchangeComment { get; set; }

        #endregion

        #region Type Specific

        /// <summary>
        /// CharSet.Ansi is stated explicitly here. Field order and Pack = 4 must match the native
        /// record, because any change shifts the offset of every later field.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
        internal class Native
        {
            #region Properties

            internal string Name;
            /// <summary>
            /// Fixed inline buffer of 256 characters, not a pointer; its text is recovered by
            /// trimming the NULs at the end.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            internal char[] Description;
            internal UInt32 Size;
            internal IntPtr AddressType;
            /// <summary>
            /// Int-sized native flag; zero becomes false and anything else becomes true.
            /// </summary>
            internal int ConsistentExchange;
            internal IntPtr SymbolTypeLink;
            /// <summary>
            /// A zero pointer leaves StructureComponent null in the managed object.
            /// </summary>
            internal IntPtr StructureComponent;
            internal string BlockComment;
            internal string NameComment;
            internal string DescriptionComment;
            internal string SizeComment;
            internal string ConsistentExchangeComment;

            #endregion

            /// <summary>
            /// Reads each non-zero child pointer into its Native type and converts it; zero
            /// pointers become null.
            /// </summary>
            internal A2LTypedefStructure MarshalToManaged()
            {
                A2LTypedefStructure a2lTypeDefStruc = new A2LTypedefStructure();

                a2lTypeDefStruc.Name = this.Name;
                // Removes the trailing NUL padding, so a short description comes back without the
                // unused buffer space.
                a2lTypeDefStruc.Description = (new string(this.Description)).TrimEnd('\0');
                a2lTypeDefStruc.Size = this.Size;
                a2lTypeDefStruc.AddressType = this.AddressType != IntPtr.Zero ? ((A2LAddressType.Native)Marshal.PtrToStructure(AddressType, typeof(A2LAddressType.Native))).MarshalToManaged() : null;
                a2lTypeDefStruc.ConsistentExchange = Convert.ToBoolean(ConsistentExchange);
                a2lTypeDefStruc.SymbolTypeLink = this.SymbolTypeLink != IntPtr.Zero ? ((A2LSymbolTypeLink.Native)Marshal.PtrToStructure(SymbolTypeLink, typeof(A2LSymbolTypeLink.Native))).MarshalToManaged() : null;
                a2lTypeDefStruc.StructureComponent = this.StructureComponent != IntPtr.Zero ? ((A2LStructureComponent.Native)Marshal.PtrToStructure(StructureComponent, typeof(A2LStructureComponent.Native))).MarshalToManaged() : null;
                a2lTypeDefStruc.BlockComment = this.BlockComment;
                a2lTypeDefStruc.NameComment = this.NameComment;
                a2lTypeDefStruc.DescriptionComment = this.DescriptionComment;
                a2lTypeDefStruc.SizeComment = this.SizeComment;
                a2lTypeDefStruc.ConsistentExchangeComment = this.ConsistentExchangeComment;

                return a2lTypeDefStruc;
            }
        }

        #endregion
    }
}
