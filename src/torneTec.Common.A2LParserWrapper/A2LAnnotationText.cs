/*
 * Turns a native linked list of annotation text lines into a managed chain. The nested Native
 * class mirrors one node, and MarshalToManaged copies its strings and follows Next until it meets
 * a zero pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LAnnotationText
    {
        /// <summary>
        ///Text
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        ///pointer to next text
        /// </summary>
        public A2LAnnotationText Next { get; set; }

        /// <summary>
        ///BlockComment
        /// </summary>
        public string BlockComment { get; set; }

        /// <summary>
        ///TextComment
        /// </summary>
        public string TextComment { get; set; }

        #region Native
        /// <summary>
        /// In a 64-bit process the four pointer-sized fields sit at offsets 0, 8, 16 and 24 under
        /// Pack = 8.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        internal class Native
        {
            [MarshalAs(UnmanagedType.LPStr)] internal string Text;
            internal IntPtr Next;
            [MarshalAs(UnmanagedType.LPStr)] internal string BlockComment;
            [MarshalAs(UnmanagedType.LPStr)] internal string TextComment;

            /// <summary class="doc-comment">
            /// Marshal Native Sturctur to Managed
            /// </summary>
            internal A2LAnnotationText MarshalToManaged()
            {
                A2LAnnotationText obj = new A2LAnnotationText ();
                obj.Text = this.Text;
                // Each further line is read and converted recursively, so the order of lines in
                // the managed chain matches the native list.
                obj.Next = this.Next == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LAnnotationText.Native>(this.Next).MarshalToManaged();
                obj.BlockComment = this.BlockComment;
                obj.TextComment = this.TextComment;
                return obj;
            }
        }

        #endregion
    }
}
