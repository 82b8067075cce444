/*
 * Holds a customer text read from a fixed 256-element inline buffer in the native struct, plus
 * optional comment strings. MarshalToManaged converts the buffer to a string and strips the
 * trailing NUL padding.
 */
using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LCustomer
    {
        public string Customer { get; set; }

        public string? BlockComment { get; set; }

        public string? CustomerComment { get; set; }

        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        internal class Native
        {
            /// <summary>
            /// The buffer is embedded in the struct, so SizeConst must equal the native array
            /// length, or every later field is read from the wrong offset.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            public char[] Customer;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? BlockComment;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? CustomerComment;

            public A2LCustomer MarshalToManaged()
            {
                return new A2LCustomer()
                {
                    Customer = new String(this.Customer).TrimEnd('\0'),
                    BlockComment = BlockComment,
                    CustomerComment = CustomerComment
                };
            }
        }
    }
}
