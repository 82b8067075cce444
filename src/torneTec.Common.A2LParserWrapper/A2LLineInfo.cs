/*
 * Source position, made of a line number and a file name, copied from a native record.
 */
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LLineInfo
    {
        public int Line { get; set; }

        public string Filename { get; set; }
        #region Native

        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        internal class Native
        {
            internal int Line;
            /// <summary>
            /// Unlike the other string fields here, the file name is marshaled as a UTF-16 wide
            /// string, so the native side must store it that way.
            /// </summary>
            [MarshalAs(UnmanagedType.LPWStr)]
            internal string Filename;

            internal A2LLineInfo MarshalToManaged() =>
                new A2LLineInfo
                {
                    Line = Line,
                    Filename = Filename
                };
        }
        #endregion
    }
}
