/*
 * Holds a named reference and its comments, copied from a native struct of three strings by
 * Native.MarshalToManaged.
 */
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LSRecLayout
    {
        public string Name { get; set; }
        public string BlockComment { get; set; }
        public string NameComment { get; set; }

        /// <summary>
        /// Pack = 8 with three string pointers gives offsets 0, 8 and 16 in 64-bit, or 0, 4 and 8
        /// in 32-bit.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        internal class Native
        {
            internal string Name;
            internal string BlockComment;
            internal string NameComment;

            internal A2LSRecLayout MarshalToManaged()
            {
                return new A2LSRecLayout
                {
                    Name =  Name,
                    BlockComment =  BlockComment,
                    NameComment =  NameComment,
                };
            }  

        }
    }
}
