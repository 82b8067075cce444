/*
 * Holds an annotation label string with its two comments, copied from the native struct by the
 * nested Native class.
 */
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LAnnotationLabel
    {
        /// <summary>
        ///Label
        /// </summary>
        public string Label { get; set; }

        /// <summary>
        ///BlockComment
        /// </summary>
        public string BlockComment { get; set; }

        /// <summary>
        ///LabelComment
        /// </summary>
        public string LabelComment { get; set; }

        #region Native
        /// <summary>
        /// Three string pointers in declaration order; the LPStr marshaler copies each C string
        /// into a managed string and yields null for a null pointer.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        internal class Native
        {
            [MarshalAs(UnmanagedType.LPStr)] internal string Label;
            [MarshalAs(UnmanagedType.LPStr)] internal string BlockComment;
            [MarshalAs(UnmanagedType.LPStr)] internal string LabelComment;

            /// <summary class="doc-comment">
            /// Marshal Native Sturctur to Managed
            /// </summary>
            internal A2LAnnotationLabel MarshalToManaged()
            {
                A2LAnnotationLabel obj = new A2LAnnotationLabel ();
                // The values are managed string copies, so the returned object does not depend on
                // the native memory afterwards.
                obj.Label = this.Label;
                obj.BlockComment = this.BlockComment;
                obj.LabelComment = this.LabelComment;
                return obj;
            }
        }

        #endregion
    }
}
