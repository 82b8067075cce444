/*
 * Converts a native record holding one unsigned 16-bit number and two comments into A2LNumber, and
 * MarshalToManaged copies each field without change.
 */
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LNumber
    {
        public ushort Number { get; set; }
        public string BlockComment { get; set; }
        public string NumberComment { get; set; }

        /// <summary>
        /// With Pack = 2 the first string pointer sits at offset 2, directly after the ushort, with
        /// no padding up to pointer size.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 2)]
        internal class Native
        {
            internal ushort Number;
            internal string BlockComment;
            internal string NumberComment;

            internal A2LNumber MarshalToManaged()
            {
                var result = new A2LNumber
                {
                    Number = Number,
                    BlockComment = BlockComment,
                    NumberComment = NumberComment
                };
                return result;
            }
        }
    }
}
