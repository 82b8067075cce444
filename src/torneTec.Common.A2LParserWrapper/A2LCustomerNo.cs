/*
 * Holds a customer number as text, copied from a 256-element inline buffer in the native struct
 * along with optional comment pointers.
 */
using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LCustomerNo
    {
        public string Number { get; set; }

        public string? BlockComment { get; set; }

        public string? NumberComment { get; set; }

        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        internal class Native
        {
            /// <summary>
            /// The value stays as characters rather than a number, so leading zeros and letters
            /// survive. MarshalToManaged removes the trailing NULs, so "0042" plus padding becomes
            /// "0042".
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            public char[] Number;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? BlockComment;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? NumberComment;

            public A2LCustomerNo MarshalToManaged()
            {
                return new A2LCustomerNo()
                {
                    Number = new String(this.Number).TrimEnd('\0'),
                    BlockComment = BlockComment,
                    NumberComment = NumberComment
                };
            }
        }
    }
}
