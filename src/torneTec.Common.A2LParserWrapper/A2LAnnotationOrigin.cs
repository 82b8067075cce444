/*
 * Holds the origin string of an annotation plus its two comments, filled from the native struct by
 * the nested Native class.
 */
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LAnnotationOrigin
    {
        /// <summary>
        ///Origin
        /// </summary>
        public string Origin { get; set; }

        /// <summary>
        ///BlockComment
        /// </summary>
        public string BlockComment { get; set; }

        /// <summary>
        ///OriginComment
        /// </summary>
        public string OriginComment { get; set; }

        #region Native
        /// <summary>
        /// The layout is sequential with 8-byte packing; the three fields are string pointers that
        /// must match the native struct's order.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        internal class Native
        {
            [MarshalAs(UnmanagedType.LPStr)] internal string Origin;
            [MarshalAs(UnmanagedType.LPStr)] internal string BlockComment;
            [MarshalAs(UnmanagedType.LPStr)] internal string OriginComment;

            /// <summary class="doc-comment">
            /// Marshal Native Sturctur to Managed
            /// </summary>
            internal A2LAnnotationOrigin MarshalToManaged()
            {
                A2LAnnotationOrigin obj = new A2LAnnotationOrigin ();
                // A null native pointer gives a null Origin, so the managed object can carry null
                // in any of its three strings.
                obj.Origin = this.Origin;
                obj.BlockComment = this.BlockComment;
                obj.OriginComment = this.OriginComment;
                return obj;
            }
        }

        #endregion
    }
}
