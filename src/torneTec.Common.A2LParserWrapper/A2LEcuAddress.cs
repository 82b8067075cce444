/*
 * Holds an unsigned 32-bit address with optional comments. MarshalToManaged copies the Native
 * mirror's fields unchanged.
 */
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{

    public class A2LEcuAddress
    {
        public uint Address { get; set; }

        public string? BlockComment { get; set; }

        public string? AddressComment { get; set; }

        /// <summary>
        /// Pack 4 puts the address at 0 and, on a 64-bit process, the first comment pointer at 4
        /// rather than 8. This must match the native packing.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        internal class Native
        {
            public uint Address;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? BlockComment;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? AddressComment;

            public A2LEcuAddress MarshalToManaged()
            {
                return new A2LEcuAddress()
                {
                    Address = Address,
                    BlockComment = BlockComment,
                    AddressComment = AddressComment
                };
            }
        }
    }
}
