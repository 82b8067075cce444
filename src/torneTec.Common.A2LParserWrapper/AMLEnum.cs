/*
 * Converts a chain of native enum entries into linked AmlEnum objects. Each entry carries a name,
 * an integer value and a comment, and Next is followed recursively until a zero pointer ends the
 * chain.
 */
using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class AmlEnum
    {
        #region Properties

        public AmlEnum Next { get; set; }
        public string Name { get; set; }
        public int Val { get; set; }
        public string Comment { get; set; }

        #endregion

        #region Type Specific

        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        internal class Native
        {
            #region Properties

            internal IntPtr Next;
            internal string Name;
            /// <summary>
            /// Signed 32-bit value copied unchanged into Val.
            /// </summary>
            internal int Val;
            internal string Comment;

            #endregion
            /// <summary>
            /// Converts Next first inside the initializer. A chain of four entries makes four
            /// nested calls, and the last entry gets Next = null.
            /// </summary>
            internal AmlEnum MarshalToManaged()
            {
                return new AmlEnum
                {
                    Next = this.Next != IntPtr.Zero ? ((AmlEnum.Native)Marshal.PtrToStructure(Next, typeof(AmlEnum.Native))).MarshalToManaged() : null,
                    Name = this.Name,
                    Val = this.Val,
                    Comment = this.Comment
                };
            }
        }

        #endregion
    }
}
