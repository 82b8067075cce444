/*
 * Holds a single double step value and its comments, copied from native memory by
 * Native.MarshalToManaged.
 */
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LStepSize
    {
        public double Delta { get; set; }
        public string BlockComment { get; set; }
        public string DeltaComment { get; set; }

        /// <summary>
        /// With Pack = 8, the 8-byte Delta sits at offset 0 and the first string pointer follows at
        /// offset 8.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        internal class Native
        {
            internal double Delta;
            internal string BlockComment;
            internal string DeltaComment;

            internal A2LStepSize MarshalToManaged()
            {
                return new A2LStepSize
                {
                    Delta =  Delta,
                    BlockComment =  BlockComment,
                    DeltaComment =  DeltaComment,
                };
            }  

        }
    }
}
