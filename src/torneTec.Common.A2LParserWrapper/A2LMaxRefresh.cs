/*
 * Refresh setting, made of a ushort Cse and a uint Rate, copied from a native record.
 */
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LMaxRefresh
    {
        public ushort Cse { get; set; }

        public uint Rate { get; set; }

        public string BlockComment { get; set; }

        public string CseComment { get; set; }

        public string RateComment { get; set; }
        #region Native

        /// <summary>
        /// Packing of 2 puts Rate at offset 2, directly after Cse, instead of at 4. The native
        /// record must be packed the same way.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 2)]
        internal class Native
        {
            internal ushort Cse;
            internal uint Rate;
            internal string BlockComment;
            internal string CseComment;
            internal string RateComment;

            internal A2LMaxRefresh MarshalToManaged() =>
                new A2LMaxRefresh
                {
                    Cse = Cse,
                    Rate = Rate,
                    BlockComment = BlockComment,
                    CseComment = CseComment,
                    RateComment = RateComment
                };
        }
        #endregion
    }
}
