/*
 * Holds an array size number with its comments, copied from the native struct by the nested Native
 * class.
 */
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LArraySize
    {
        /// <summary>
        ///Number
        /// </summary>
        public ushort Number { get; set; }

        /// <summary>
        ///BlockComment
        /// </summary>
        public string BlockComment { get; set; }

        /// <summary>
        ///NumberComment
        /// </summary>
        public string NumberComment { get; set; }

        #region Native
        /// <summary>
        /// Pack = 2 places Number at offset 0 and the first string pointer at 2; declared order and
        /// types must stay in step with the native struct.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 2)]
        internal class Native
        {
            internal ushort Number;
            [MarshalAs(UnmanagedType.LPStr)] internal string BlockComment;
            [MarshalAs(UnmanagedType.LPStr)] internal string NumberComment;

            /// <summary class="doc-comment">
            /// Marshal Native Sturctur to Managed
            /// </summary>
            internal A2LArraySize MarshalToManaged()
            {
                A2LArraySize obj = new A2LArraySize ();
                // Number is a ushort, so it covers 0 to 65535, and the native value is copied
                // without checks.
                obj.Number = this.Number;
                obj.BlockComment = this.BlockComment;
                obj.NumberComment = this.NumberComment;
                return obj;
            }
        }

        #endregion
    }
}
