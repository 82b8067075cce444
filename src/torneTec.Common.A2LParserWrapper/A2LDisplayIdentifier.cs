/*
 * Holds a display name and its optional comments, all received as string pointers that the
 * marshaler copies when the Native mirror is read. MarshalToManaged then moves them into a new
 * public object.
 */
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LDisplayIdentifier
    {
        public string DisplayName { get; set; }

        public string? BlockComment { get; set; }

        public string? DisplayNameComment { get; set; }

        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        internal class Native
        {
            /// <summary>
            /// The name is read through a pointer rather than an inline buffer, so it is not cut at
            /// a fixed length here.
            /// </summary>
            [MarshalAs(UnmanagedType.LPStr)]
            public string DisplayName;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? BlockComment;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? DisplayNameComment;

            public A2LDisplayIdentifier MarshalToManaged()
            {
                return new A2LDisplayIdentifier()
                {
                    DisplayName = DisplayName,
                    BlockComment = BlockComment,
                    DisplayNameComment = DisplayNameComment
                };
            }
        }
    }
}
