/*
 * Holds a version pair with a comment for the block and one for each number, copied from a native
 * struct that the parser hands over. The nested Native class mirrors the unmanaged layout field by
 * field. Its MarshalToManaged copies every field into a fresh managed object.
 */
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LA2mlVersion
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
        /// With Pack = 2 the two ushorts sit at offsets 0 and 2, and the first string pointer
        /// starts at 4. Field order and types must match the native struct exactly, or every later
        /// field is read from the wrong offset.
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
            internal A2LA2mlVersion MarshalToManaged()
            {
                A2LA2mlVersion obj = new A2LA2mlVersion ();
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
