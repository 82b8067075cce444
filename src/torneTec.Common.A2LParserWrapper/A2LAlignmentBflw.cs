/*
 * Holds an alignment border value with its comments, filled from a native struct through the
 * nested Native class and its MarshalToManaged copy.
 */
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LAlignmentBflw
    {
        /// <summary>
        ///AlignmentBorder
        /// </summary>
        public ushort AlignmentBorder { get; set; }

        /// <summary>
        ///BlockComment
        /// </summary>
        public string BlockComment { get; set; }

        /// <summary>
        ///AlignmentBorderComment
        /// </summary>
        public string AlignmentBorderComment { get; set; }

        #region Native

        /// <summary>
        /// With Pack = 2 the ushort sits at offset 0 and the first string pointer at offset 2
        /// rather than at a pointer-aligned offset, so the native struct must use the same packing.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 2)]
        internal class Native
        {
            internal ushort AlignmentBorder;
            [MarshalAs(UnmanagedType.LPStr)] internal string BlockComment;
            [MarshalAs(UnmanagedType.LPStr)] internal string AlignmentBorderComment;

            /// <summary class="doc-comment">
            /// Marshal Native Sturctur to Managed
            /// </summary>
            internal A2LAlignmentBflw MarshalToManaged()
            {
                A2LAlignmentBflw obj = new A2LAlignmentBflw ();
                obj.AlignmentBorder = this.AlignmentBorder;
                obj.BlockComment = this.BlockComment;
                obj.AlignmentBorderComment = this.AlignmentBorderComment;
                return obj;
            }
        }

        #endregion
    }
}
