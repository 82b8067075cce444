/*
 * Carries an address type value and its two comments, built from the native struct by copying each
 * field through the nested Native class.
 */
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LAddressType
    {
        /// <summary>
        ///AddressType
        /// </summary>
        public A2LAddrType AddressType { get; set; }

        /// <summary>
        ///BlockComment
        /// </summary>
        public string BlockComment { get; set; }

        /// <summary>
        ///AddressTypeComment
        /// </summary>
        public string AddressTypeComment { get; set; }

        #region Native
        /// <summary>
        /// The layout is sequential with 4-byte packing, so the two string pointers follow
        /// AddressType in declaration order and must sit where the native struct expects them.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        internal class Native
        {
            internal A2LAddrType AddressType;
            [MarshalAs(UnmanagedType.LPStr)] internal string BlockComment;
            [MarshalAs(UnmanagedType.LPStr)] internal string AddressTypeComment;

            /// <summary class="doc-comment">
            /// Marshal Native Sturctur to Managed
            /// </summary>
            internal A2LAddressType MarshalToManaged()
            {
                A2LAddressType obj = new A2LAddressType ();
                obj.AddressType = this.AddressType;
                // LPStr fields that held null pointers arrive as null, so callers must expect null
                // comments.
                obj.BlockComment = this.BlockComment;
                obj.AddressTypeComment = this.AddressTypeComment;
                return obj;
            }
        }

        #endregion
    }
}
