/*
 * Maximum gradient value copied from a native record into a managed object.
 */
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LMaxGrad
    {
        public double MaxGradient { get; set; }

        public string BlockComment { get; set; }

        public string MaxGradientComment { get; set; }
        #region Native

        /// <summary>
        /// Under 8-byte packing the double sits at offset 0 and the two comment pointers follow
        /// from offset 8.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        internal class Native
        {
            internal double MaxGradient;
            internal string BlockComment;
            internal string MaxGradientComment;

            internal A2LMaxGrad MarshalToManaged() =>
                new A2LMaxGrad
                {
                    MaxGradient = MaxGradient,
                    BlockComment = BlockComment,
                    MaxGradientComment = MaxGradientComment
                };
        }
        #endregion
    }
}
