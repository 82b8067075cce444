/*
 * Holds the CPU type text with its optional comments. Native reads the name from a fixed
 * 256-element inline buffer, and MarshalToManaged turns that buffer into a string with trailing
 * NULs removed.
 */
using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LCpuType
    {
        public string Cpu { get; set; }

        public string? BlockComment { get; set; }

        public string? CpuComment { get; set; }

        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        internal class Native
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            public char[] Cpu;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? BlockComment;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? CpuComment;

            /// <summary>
            /// A buffer made only of NULs yields an empty string, not null.
            /// </summary>
            public A2LCpuType MarshalToManaged()
            {
                return new A2LCpuType()
                {
                    Cpu = new String(this.Cpu).TrimEnd('\0'),
                    BlockComment = BlockComment,
                    CpuComment = CpuComment
                };
            }
        }
    }
}
