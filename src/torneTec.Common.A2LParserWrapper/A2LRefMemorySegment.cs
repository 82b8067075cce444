/*
 * Holds a named memory segment reference and copies it from native memory: Native mirrors the
 * unmanaged struct and MarshalToManaged copies its three strings.
 */
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LRefMemorySegment
    {
        public string Name { get; set; }
        public string BlockComment { get; set; }
        public string NameComment { get; set; }

        /// <summary>
        /// Pack = 8 with three string pointers puts them at offsets 0, 8 and 16 in 64-bit, or 0, 4
        /// and 8 in 32-bit.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        internal class Native
        {
            internal string Name;
            internal string BlockComment;
            internal string NameComment;

            internal A2LRefMemorySegment MarshalToManaged()
            {
                return new A2LRefMemorySegment
                {
                    Name =  Name,
                    BlockComment =  BlockComment,
                    NameComment =  NameComment,
                };
            }  

        }
    }
}
