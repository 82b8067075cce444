using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    /// <summary>
    /// Data structure for the COEFFS_LINEAR keyword of the COMPU_METHOD block.
    /// </summary>
    public class A2LCoeffsLinear
    {
        /// <summary>
        /// Gets or sets A factor.
        /// </summary>
        public double A { get; set; }

        /// <summary>
        /// Gets or sets B factor.
        /// </summary>
        public double B { get; set; }

        public string BlockComment { get; set; }

        public string AComment { get; set; }

        public string BComment { get; set; }

        /// <summary>
        /// Native COEFFS_LINEAR record: two doubles followed by three comment string pointers, with
        /// 8-byte packing.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        internal class Native
        {
            internal double A;

            internal double B;

            internal string BlockComment;

            internal string AComment;

            internal string BComment;

            internal A2LCoeffsLinear MarshalToManaged()
            {
                return new A2LCoeffsLinear { A = A, B = B, BlockComment = BlockComment, AComment = AComment, BComment = BComment };
            }
        }
    }
}
