/*
 * Holds an ASAP2 version pair with a comment for the block and for each number. It is built from
 * the native struct and reaches the listener's OnA2LAsap2Version through CallbackWrapper.
 */
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LAsap2Version
    {
        /// <summary>
        ///VersionNo
        /// </summary>
        public ushort VersionNo { get; set; }

        /// <summary>
        ///UpgradNo
        /// </summary>
        public ushort UpgradNo { get; set; }

        /// <summary>
        ///BlockComment
        /// </summary>
        public string BlockComment { get; set; }

        /// <summary>
        ///VersionNoComment
        /// </summary>
        public string VersionNoComment { get; set; }

        /// <summary>
        ///UpgradNoComment
        /// </summary>
        public string UpgradNoComment { get; set; }

        #region Native
        /// <summary>
        /// With Pack = 2 the version numbers sit at offsets 0 and 2, and the three string pointers
        /// follow from offset 4, one pointer size apart.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 2)]
        internal class Native
        {
            internal ushort VersionNo;
            internal ushort UpgradNo;
            [MarshalAs(UnmanagedType.LPStr)] internal string BlockComment;
            [MarshalAs(UnmanagedType.LPStr)] internal string VersionNoComment;
            [MarshalAs(UnmanagedType.LPStr)] internal string UpgradNoComment;

            /// <summary class="doc-comment">
            /// Marshal Native Sturctur to Managed
            /// </summary>
            internal A2LAsap2Version MarshalToManaged()
            {
                A2LAsap2Version obj = new A2LAsap2Version ();
                // Fields are copied one to one with no checks, so any ushort value and any null
                // comment pass through unchanged.
                obj.VersionNo = this.VersionNo;
                obj.UpgradNo = this.UpgradNo;
                obj.BlockComment = this.BlockComment;
                obj.VersionNoComment = this.VersionNoComment;
                obj.UpgradNoComment = this.UpgradNoComment;
                return obj;
            }
        }

        #endregion
    }
}
