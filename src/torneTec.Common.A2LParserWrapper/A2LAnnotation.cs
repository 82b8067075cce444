/*
 * Turns a native annotation into a managed object graph; the annotation holds pointers to a label,
 * an origin, a text list and the next annotation. Native mirrors the unmanaged struct.
 * MarshalToManaged follows each non-zero pointer, reads the target with Marshal.PtrToStructure
 * into that type's own Native class and converts it, so one call copies the whole annotation list
 * with all its parts.
 */
using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LAnnotation
    {
        /// <summary>
        ///pointer to a label
        /// </summary>
        public A2LAnnotationLabel Label { get; set; }

        /// <summary>
        ///pointer to the origin
        /// </summary>
        public A2LAnnotationOrigin Origin { get; set; }

        /// <summary>
        ///pointer to the annotation text
        /// </summary>
        public A2LAnnotationText Text { get; set; }

        /// <summary>
        ///pointer to next annotation
        /// </summary>
        public A2LAnnotation Next { get; set; }

        /// <summary>
        ///BlockComment
        /// </summary>
        public string BlockComment { get; set; }

        #region Native

        /// <summary>
        /// All five fields are pointer-sized, so in a 64-bit process Pack = 8 adds no padding:
        /// offsets 0, 8, 16, 24 and 32.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        internal class Native
        {
            internal IntPtr Label;
            internal IntPtr Origin;
            internal IntPtr Text;
            internal IntPtr Next;
            [MarshalAs(UnmanagedType.LPStr)] internal string BlockComment;

            /// <summary class="doc-comment">
            /// Marshal Native Sturctur to Managed
            /// </summary>
            internal A2LAnnotation MarshalToManaged()
            {
                A2LAnnotation obj = new A2LAnnotation ();
                obj.Label = this.Label == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LAnnotationLabel.Native>(this.Label).MarshalToManaged();
                obj.Origin = this.Origin == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LAnnotationOrigin.Native>(this.Origin).MarshalToManaged();
                obj.Text = this.Text == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LAnnotationText.Native>(this.Text).MarshalToManaged();
                // Recursion on Next converts all following annotations before this one is
                // returned.
                obj.Next = this.Next == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LAnnotation.Native>(this.Next).MarshalToManaged();
                obj.BlockComment = this.BlockComment;
                return obj;
            }
        }

        #endregion
    }
}
