/*
 * Holds a deposit mode enum value with optional comments. MarshalToManaged copies the Native
 * mirror's fields unchanged.
 */
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{

    public class A2LDeposit
    {
        public A2LDepositMode Mode { get; set; }

        public string? BlockComment { get; set; }

        public string? ModeComment { get; set; }

        /// <summary>
        /// Pack 4 caps field alignment at four bytes, so the comment pointers follow the enum at
        /// the next 4-byte boundary. The enum's underlying type must be the same size as the native
        /// field.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        internal class Native
        {
            public A2LDepositMode Mode;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? BlockComment;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? ModeComment;

            public A2LDeposit MarshalToManaged()
            {
                return new A2LDeposit()
                {
                    Mode = Mode,
                    BlockComment = BlockComment,
                    ModeComment = ModeComment
                };
            }
        }
    }
}
