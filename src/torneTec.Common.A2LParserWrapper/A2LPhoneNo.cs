/*
 * Converts a native phone number record into A2LPhoneNo. The number is held in a fixed inline
 * buffer, and the two comments are string pointers.
 */
using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LPhoneNo
    {
        public string Telnum { get; set; }
        public string BlockComment { get; set; }
        public string TelnumComment { get; set; }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 8)]
        internal class Native
        {
            /// <summary>
            /// This is a fixed 256-byte inline ANSI buffer. MarshalToManaged drops the trailing NUL
            /// padding, so "12345" followed by 251 NULs becomes "12345".
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            internal char[] Telnum;
            internal string BlockComment;
            internal string TelnumComment;

            internal A2LPhoneNo MarshalToManaged()
            {
                var result = new A2LPhoneNo
                {
                    Telnum = new string(Telnum).TrimEnd('\0'),
                    BlockComment = BlockComment,
                    TelnumComment = TelnumComment
                };
                return result;
            }
        }
    }
}
