/*
 * Holds the CHECKSUM entry. Native mirrors the unmanaged struct, and MarshalToManaged turns its
 * fixed ChecksumDll buffer and two comment strings into a new A2LChecksum.
 */
using System;
using System.Runtime.InteropServices;
using torneTec.Common.A2LParserWrapper.Constants;

namespace torneTec.Common.A2LParserWrapper.Model
{
    /// <summary>
    /// Data structure for the CHECKSUM keyword.
    /// </summary>
    public class A2LChecksum
    {
        public string ChecksumDll { get; set; }

        public string BlockComment { get; set; }

        public string ChecksumDllComment { get; set; }

        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        internal class Native
        {
            /// <summary>
            /// Inline 256-character buffer inside the struct rather than a pointer, so the comment
            /// string pointers follow it in the layout.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            internal char[] ChecksumDll;

            internal string BlockComment;

            internal string ChecksumDllComment;

            internal A2LChecksum MarshalToManaged()
            {
                A2LChecksum checkSum = new A2LChecksum();

                // TrimEnd removes only the trailing zero padding, so a buffer holding "ab.dll"
                // followed by zeros yields "ab.dll".
                checkSum.ChecksumDll = new string(this.ChecksumDll).TrimEnd('\0');
                checkSum.BlockComment = this.BlockComment;
                checkSum.ChecksumDllComment = this.ChecksumDllComment;
                return checkSum;
            }
        }
    }
}
