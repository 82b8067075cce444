/*
 * Holds an unsigned 64-bit mask and its optional comments. Native mirrors the unmanaged struct,
 * and MarshalToManaged copies the fields.
 */
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{

    public class A2LErrorMask
    {
        public ulong Mask { get; set; }

        public string? BlockComment { get; set; }

        public string? MaskComment { get; set; }

        /// <summary>
        /// Pack 8 keeps the ulong at 0 and the first comment pointer at 8. A narrower mask type
        /// would misplace both pointers.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        internal class Native
        {
            public ulong Mask;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? BlockComment;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? MaskComment;

            public A2LErrorMask MarshalToManaged()
            {
                return new A2LErrorMask()
                {
                    Mask = Mask,
                    BlockComment = BlockComment,
                    MaskComment = MaskComment
                };
            }
        }
    }
}
