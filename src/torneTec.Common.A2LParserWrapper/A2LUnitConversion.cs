/*
 * Copies a unit conversion record, made of two doubles and three comment strings, from its native
 * layout into an A2LUnitConversion; there are no child pointers to resolve.
 */
using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LUnitConversion
    {
        #region Properties

        public double Gradient { get; set; }
        public double Offset { get; set; }
        public string BlockComment { get; set; }
        public string GradientComment { get; set; }
        public string OffsetComment { get; set; }

        #endregion

        #region Type Specific

        /// <summary>
        /// Pack = 8 lets the two doubles keep 8-byte alignment. The strings after them are pointers
        /// to ANSI text that the marshaler copies.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        internal class Native
        {
            #region Properties

            internal double Gradient;
            internal double Offset;
            internal string BlockComment;
            internal string GradientComment;
            internal string OffsetComment;

            #endregion

            /// <summary>
            /// A plain field-by-field copy; Gradient and Offset keep their values exactly as read.
            /// </summary>
            internal A2LUnitConversion MarshalToManaged()
            {
                return new A2LUnitConversion
                {
                    Gradient = this.Gradient,
                    Offset = this.Offset,
                    BlockComment = this.BlockComment,
                    GradientComment = this.GradientComment,
                    OffsetComment = this.OffsetComment
                };
            }
        }

        #endregion
    }
}
