/*
 * Lower and upper limit pair copied from a native record into a managed object.
 */
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LLimits
    {
        public double LowerLimit { get; set; }

        public double UpperLimit { get; set; }

        public string BlockComment { get; set; }

        public string LowerLimitComment { get; set; }

        public string UpperLimitComment { get; set; }
        #region Native

        /// <summary>
        /// With 8-byte packing the doubles sit at offsets 0 and 8, and the comment string pointers
        /// follow from offset 16.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        internal class Native
        {
            internal double LowerLimit;
            internal double UpperLimit;
            internal string BlockComment;
            internal string LowerLimitComment;
            internal string UpperLimitComment;

            /// <summary>
            /// Both values are copied as they are; nothing checks that LowerLimit is below
            /// UpperLimit.
            /// </summary>
            internal A2LLimits MarshalToManaged() =>
                new A2LLimits
                {
                    LowerLimit = LowerLimit,
                    UpperLimit = UpperLimit,
                    BlockComment = BlockComment,
                    LowerLimitComment = LowerLimitComment,
                    UpperLimitComment = UpperLimitComment
                };
        }
        #endregion
    }
}
