/*
 * Holds an address with its comments and turns a native singly linked list of such entries into a
 * managed chain. Native mirrors one unmanaged node, and MarshalToManaged copies its fields and
 * follows Next to build the rest of the list.
 */
using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LAddrEpk
    {
        /// <summary>
        ///Address
        /// </summary>
        public uint Address { get; set; }

        /// <summary>
        ///Pointer to the next A2LAddrEpk
        /// </summary>
        public A2LAddrEpk Next { get; set; }

        /// <summary>
        ///BlockComment
        /// </summary>
        public string BlockComment { get; set; }

        /// <summary>
        ///AddressComment
        /// </summary>
        public string AddressComment { get; set; }

        #region Native

        /// <summary>
        /// Pack = 4 puts Address at offset 0 and Next at 4; in a 64-bit process the two string
        /// pointers follow at 12 and 20.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        internal class Native
        {
            internal uint Address;
            internal IntPtr Next;
            [MarshalAs(UnmanagedType.LPStr)] internal string BlockComment;
            [MarshalAs(UnmanagedType.LPStr)] internal string AddressComment;

            /// <summary class="doc-comment">
            /// Marshal Native Sturctur to Managed
            /// </summary>
            internal A2LAddrEpk MarshalToManaged()
            {
                A2LAddrEpk obj = new A2LAddrEpk ();
                obj.Address = this.Address;
                // A zero pointer ends the chain with null; otherwise the next node is read and
                // converted by a recursive call, so a list of n nodes nests n calls deep.
                obj.Next = this.Next == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LAddrEpk.Native>(this.Next).MarshalToManaged();
                obj.BlockComment = this.BlockComment;
                obj.AddressComment = this.AddressComment;
                return obj;
            }
        }

        #endregion
    }
}
