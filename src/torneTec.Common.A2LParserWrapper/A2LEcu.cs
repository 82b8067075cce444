/*
 * Holds the control unit name from a 256-element inline buffer in the native struct, with optional
 * comment pointers. MarshalToManaged converts the buffer and trims the trailing NUL padding.
 */
using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LEcu
    {
        public string ControlUnit { get; set; }

        public string? BlockComment { get; set; }

        public string? ControlUnitComment { get; set; }

        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        internal class Native
        {
            /// <summary>
            /// The name is stored inline, not as a pointer, so all 256 elements count toward the
            /// struct size and the comment pointers come after them.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            public char[] ControlUnit;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? BlockComment;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? ControlUnitComment;

            public A2LEcu MarshalToManaged()
            {
                return new A2LEcu()
                {
                    ControlUnit = new String(this.ControlUnit).TrimEnd('\0'),
                    BlockComment = BlockComment,
                    ControlUnitComment = ControlUnitComment
                };
            }
        }
    }
}
