/*
 * Converts native blob records into managed objects. An A2LBlob holds two names, up to seven
 * pointers to A2LBlobData and a Next pointer. Each A2LBlobData holds length fields, strings and
 * its own Next pointer. MarshalToManaged follows every non-zero pointer recursively, so both kinds
 * of chain become managed linked lists in native order, with null marking each end.
 */
namespace torneTec.Common.A2LParserWrapper.Model
{
    using System;
    using System.Runtime.InteropServices;
    using torneTec.Common.A2LParserWrapper;

    /// <summary>
    /// Managed blob record. Each A2LBlobData property is null when its native pointer was zero.
    /// </summary>
    public class A2LBlob
    {
        public string Name1 { get; set; }
        public string Name2 { get; set; }
        public A2LBlobData Blob { get; set; }
        public A2LBlobData QpBlob { get; set; }
        public A2LBlobData TpBlob { get; set; }
        public A2LBlobData DpBlob { get; set; }
        public A2LBlobData PaBlob { get; set; }
        public A2LBlobData KpBlob { get; set; }
        public A2LBlobData SourceBlob { get; set; }
        /// <summary>
        /// Following blob record in the chain, or null for the last one.
        /// </summary>
        public A2LBlob Next { get; set; }

        /// <summary>
        /// Pack = 8 with only pointer fields gives offsets of 0, 8, 16 and so on in a 64-bit
        /// process.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        internal class Native
        {
            [MarshalAs(UnmanagedType.LPStr)] internal string Name1;
            [MarshalAs(UnmanagedType.LPStr)] internal string Name2;
            internal IntPtr Blob;
            internal IntPtr QpBlob;
            internal IntPtr TpBlob;
            internal IntPtr DpBlob;
            internal IntPtr PaBlob;
            internal IntPtr KpBlob;
            internal IntPtr SourceBlob;
            internal IntPtr Next;

            internal A2LBlob MarshalToManaged()
            {
                return new A2LBlob
                {
                    Name1      = this.Name1,
                    Name2      = this.Name2,
                    Blob       = this.Blob == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LBlobData.Native>(this.Blob).MarshalToManaged(),
                    QpBlob     = this.QpBlob == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LBlobData.Native>(this.QpBlob).MarshalToManaged(),
                    TpBlob     = this.TpBlob == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LBlobData.Native>(this.TpBlob).MarshalToManaged(),
                    DpBlob     = this.DpBlob == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LBlobData.Native>(this.DpBlob).MarshalToManaged(),
                    PaBlob     = this.PaBlob == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LBlobData.Native>(this.PaBlob).MarshalToManaged(),
                    KpBlob     = this.KpBlob == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LBlobData.Native>(this.KpBlob).MarshalToManaged(),
                    SourceBlob = this.SourceBlob == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LBlobData.Native>(this.SourceBlob).MarshalToManaged(),
                    Next       = this.Next == IntPtr.Zero ? null : Marshal.PtrToStructure<Native>(this.Next).MarshalToManaged(),
                };
            }
        }
    }

    /// <summary>
    /// One data segment of a blob with its comment parts. Next links further segments.
    /// </summary>
    public class A2LBlobData
    {
        /// <summary>
        /// The length values are copied as is beside their strings. Conversion neither compares nor
        /// enforces them.
        /// </summary>
        public uint Len { get; set; }
        public string Data { get; set; }
        public uint CommentIndexLen { get; set; }
        public string CommentIndexData { get; set; }
        public uint CommentDataLen { get; set; }
        public string CommentData { get; set; }
        public A2LBlobData Next { get; set; }

        /// <summary>
        /// With Pack = 4 in a 64-bit process, pointers sit at 4-byte boundaries. Len is at 0, Data
        /// at 4, CommentIndexLen at 12, CommentIndexData at 16, CommentDataLen at 24, CommentData
        /// at 28 and Next at 36, for 44 bytes in total.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        internal class Native
        {
            internal uint Len;
            /// <summary>
            /// Read as a NUL-terminated ANSI string, so the managed text ends at the first NUL
            /// byte.
            /// </summary>
            [MarshalAs(UnmanagedType.LPStr)] internal string Data;
            internal uint CommentIndexLen;
            [MarshalAs(UnmanagedType.LPStr)] internal string CommentIndexData;
            internal uint CommentDataLen;
            [MarshalAs(UnmanagedType.LPStr)] internal string CommentData;
            internal IntPtr Next;

            /// <summary>
            /// Copies this segment, then converts Next recursively, one nested call per segment in
            /// the chain.
            /// </summary>
            internal A2LBlobData MarshalToManaged()
            {
                return new A2LBlobData
                {
                    Len              = this.Len,
                    Data             = this.Data,
                    CommentIndexLen  = this.CommentIndexLen,
                    CommentIndexData = this.CommentIndexData,
                    CommentDataLen   = this.CommentDataLen,
                    CommentData      = this.CommentData,
                    Next             = this.Next == IntPtr.Zero ? null : Marshal.PtrToStructure<Native>(this.Next).MarshalToManaged(),
                };
            }
        }
    }
}
