/*
 * Carries a bit count for a right shift, copied from a native struct by Native.MarshalToManaged.
 */
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LRightShift
    {
        public uint Bitcount { get; set; }
        public string BlockComment { get; set; }
        public string BitcountComment { get; set; }

        /// <summary>
        /// With Pack = 4, the 4-byte Bitcount is at offset 0 and BlockComment's pointer follows at
        /// offset 4, even in a 64-bit process.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        internal class Native
        {
            internal uint Bitcount;
            internal string BlockComment;
            internal string BitcountComment;

            internal A2LRightShift MarshalToManaged()
            {
                return new A2LRightShift
                {
                    Bitcount =  Bitcount,
                    BlockComment =  BlockComment,
                    BitcountComment =  BitcountComment,
                };
            }  

        }
    }
}
