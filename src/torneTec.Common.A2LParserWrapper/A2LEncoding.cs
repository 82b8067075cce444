/*
 * Holds an encoding type enum value and its optional comments, which MarshalToManaged copies field
 * for field from the Native mirror.
 */
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{

    public class A2LEncoding
    {
        public A2LEncodingType Encoding { get; set; }

        public string? BlockComment { get; set; }

        public string? EncodingComment { get; set; }

        /// <summary>
        /// Pack 4 keeps the comment pointers at most 4-byte aligned after the enum. The enum must
        /// be the size of the native field for the offsets to line up.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        internal class Native
        {
            public A2LEncodingType Encoding;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? BlockComment;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? EncodingComment;

            public A2LEncoding MarshalToManaged()
            {
                return new A2LEncoding()
                {
                    Encoding = Encoding,
                    BlockComment = BlockComment,
                    EncodingComment = EncodingComment
                };
            }
        }
    }
}
