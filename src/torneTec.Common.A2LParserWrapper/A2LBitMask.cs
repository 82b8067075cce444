/*
 * Converts a 64-bit mask value and its two comment strings from native memory into a managed
 * object by plain field copy.
 */
namespace torneTec.Common.A2LParserWrapper.Model
{
    using System.Runtime.InteropServices;

    public class A2LBitMask
    {
        public ulong Mask { get; set; }

        public string BlockComment { get; set; }
        public string MaskComment { get; set; }

        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        internal class Native
        {
            /// <summary>
            /// With Pack = 8 the mask sits at offset 0 and the string pointers start at offset 8.
            /// </summary>
            internal ulong Mask;

            [MarshalAs(UnmanagedType.LPStr)] internal string BlockComment;
            [MarshalAs(UnmanagedType.LPStr)] internal string MaskComment;

            internal A2LBitMask MarshalToManaged()
            {
                return new A2LBitMask
                {
                    Mask         = this.Mask,
                    BlockComment = this.BlockComment,
                    MaskComment  = this.MaskComment
                };
            }
        }
    }
}
