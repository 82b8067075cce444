using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    /// <summary>
    /// Data structure for the COEFFS keyword of the COMPU_METHOD block.
    /// </summary>
    public class A2LCoeffs
    {
        /// <summary>
        /// Gets or Sets the A factor.
        /// </summary>
        public double A { get; set; }

        /// <summary>
        /// Gets or Sets the B factor.
        /// </summary>
        public double B { get; set; }

        /// <summary>
        /// Gets or Sets the C factor.
        /// </summary>
        public double C { get; set; }

        /// <summary>
        /// Gets or Sets the D factor.
        /// </summary>
        public double D { get; set; }

        /// <summary>
        /// Gets or Sets the E factor.
        /// </summary>
        public double E { get; set; }

        /// <summary>
        /// Gets or Sets the F factor.
        /// </summary>
        public double F { get; set; }

        public string BlockComment { get; set; }

        public string AComment { get; set; }

        public string BComment { get; set; }

        public string CComment { get; set; }

        public string DComment { get; set; }

        public string EComment { get; set; }

        public string FComment { get; set; }

        /// <summary>
        /// Native COEFFS record. The six doubles come first in A-to-F order, and the comment
        /// pointers follow in the same order; the layout must match the native struct.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        internal class Native
        {
            internal double A;

            internal double B;

            internal double C;

            internal double D;

            internal double E;

            internal double F;

            internal string BlockComment;

            internal string AComment;

            internal string BComment;

            internal string CComment;

            internal string DComment;

            internal string EComment;

            internal string FComment;

            /// <summary>
            /// Copies values only; the record has no pointers to other records, so nothing is
            /// dereferenced here.
            /// </summary>
            internal A2LCoeffs MarshalToManaged()
            {
                return new A2LCoeffs
                {
                    A = A,
                    B = B,
                    C = C,
                    D = D,
                    E = E,
                    F = F,
                    BlockComment = BlockComment,
                    AComment = AComment,
                    BComment = BComment,
                    CComment = CComment,
                    DComment = DComment,
                    EComment = EComment,
                    FComment = FComment,
                };
            }
        }
    }
}
