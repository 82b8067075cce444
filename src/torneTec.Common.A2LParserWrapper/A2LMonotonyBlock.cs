/*
 * Converts a native monotony block into its managed form: Native mirrors the struct, and
 * MarshalToManaged copies the monotony value and both comment strings one to one.
 */
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LMonotonyBlock
    {
        public A2LMonotony Monotony { get; set; }
        public string BlockComment { get; set; }
        public string MonotonyComment { get; set; }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
        internal class Native
        {
            /// <summary>
            /// This value is held inside the struct, not behind a pointer, so it is copied as is
            /// with no null check.
            /// </summary>
            internal A2LMonotony Monotony;
            internal string BlockComment;
            internal string MonotonyComment;

            internal A2LMonotonyBlock MarshalToManaged()
            {
                var result = new A2LMonotonyBlock
                {
                    Monotony = Monotony,
                    BlockComment = BlockComment,
                    MonotonyComment = MonotonyComment
                };
                return result;
            }
        }
    }
}
