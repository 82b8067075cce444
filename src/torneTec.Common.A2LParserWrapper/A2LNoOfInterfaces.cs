/*
 * Converts a native record with one unsigned 16-bit count and two comments into A2LNoOfInterfaces,
 * and MarshalToManaged copies each field unchanged.
 */
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LNoOfInterfaces
    {
        public ushort Num { get; set; }
        public string BlockComment { get; set; }
        public string NumComment { get; set; }

        /// <summary>
        /// With Pack = 2 the BlockComment pointer follows Num directly at offset 2, rather than at
        /// the next pointer-sized boundary.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 2)]
        internal class Native
        {
            internal ushort Num;
            internal string BlockComment;
            internal string NumComment;

            internal A2LNoOfInterfaces MarshalToManaged()
            {
                var result = new A2LNoOfInterfaces
                {
                    Num = Num,
                    BlockComment = BlockComment,
                    NumComment = NumComment
                };
                return result;
            }
        }
    }
}
