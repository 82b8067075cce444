/*
 * Holds a signed 16-bit address extension and its optional comments. Native mirrors the unmanaged
 * struct, and MarshalToManaged copies the fields across.
 */
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{

    public class A2LEcuAddressExtension
    {
        public short Extension { get; set; }

        public string? BlockComment { get; set; }

        public string? ExtensionComment { get; set; }

        /// <summary>
        /// Pack 2 places the short at 0 and the first comment pointer at offset 2, with no padding
        /// to the pointer's natural alignment.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 2)]
        internal class Native
        {
            public short Extension;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? BlockComment;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? ExtensionComment;

            public A2LEcuAddressExtension MarshalToManaged()
            {
                return new A2LEcuAddressExtension()
                {
                    Extension = Extension,
                    BlockComment = BlockComment,
                    ExtensionComment = ExtensionComment
                };
            }
        }
    }
}
