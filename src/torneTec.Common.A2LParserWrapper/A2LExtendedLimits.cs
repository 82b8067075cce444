/*
 * Holds a lower and an upper limit as doubles, each with an optional comment, plus a block
 * comment. The Native mirror reads the unmanaged struct, and MarshalToManaged copies all five
 * fields unchanged.
 */
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{

    public class A2LExtendedLimits
    {
        public double LowerLimit { get; set; }

        public double UpperLimit { get; set; }

        public string? BlockComment { get; set; }

        public string? LowerLimitComment { get; set; }

        public string? UpperLimitComment { get; set; }

        /// <summary>
        /// Pack 8 places the limits at 0 and 8 and the comment pointers from 16 onward. No order is
        /// enforced between the two limits; they pass through exactly as read.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        internal class Native
        {
            public double LowerLimit;
            public double UpperLimit;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? BlockComment;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? LowerLimitComment;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? UpperLimitComment;

            public A2LExtendedLimits MarshalToManaged()
            {
                return new A2LExtendedLimits()
                {
                    LowerLimit = LowerLimit,
                    UpperLimit = UpperLimit,
                    BlockComment = BlockComment,
                    LowerLimitComment = LowerLimitComment,
                    UpperLimitComment = UpperLimitComment
                };
            }
        }
    }
}
