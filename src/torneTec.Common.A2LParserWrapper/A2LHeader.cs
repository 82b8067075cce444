/*
 * Header block copied from a native record. The record holds an inline comment buffer, pointers to
 * the optional version and project number blocks, and comment strings.
 */
using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LHeader
    {
        public string Comment { get; set; }

        public A2LVersion Version { get; set; }

        public A2LProjectNo ProjectNo { get; set; }

        public string BlockComment { get; set; }

        public string CommentComment { get; set; }
        #region Native

        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        internal class Native
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            internal char[] Comment;
            internal IntPtr Version;
            internal IntPtr ProjectNo;
            internal string BlockComment;
            internal string CommentComment;

            /// <summary>
            /// The Comment buffer loses its trailing zero padding. A zero Version or ProjectNo
            /// pointer becomes null instead of being read.
            /// </summary>
            internal A2LHeader MarshalToManaged() =>
                new A2LHeader
                {
                    Comment = new string(Comment).TrimEnd('\0'),
                    Version = Version == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LVersion.Native>(Version).MarshalToManaged(),
                    ProjectNo = ProjectNo == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LProjectNo.Native>(ProjectNo).MarshalToManaged(),
                    BlockComment = BlockComment,
                    CommentComment = CommentComment
                };
        }
        #endregion
    }
}
