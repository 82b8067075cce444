/*
 * Converts a native blob-typedef record into a managed object. The name, size and comments are
 * copied, and the fixed description buffer is trimmed of NUL padding. The optional address-type
 * and annotation pointers are converted through their own Native types, or become null when zero.
 */
using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LTypedefBlob
    {
        public A2LTypedefBlob() { }

        #region Native

        #pragma warning disable CS0649
        /// <summary>
        /// Field order and 4-byte packing must match the unmanaged struct, because PtrToStructure
        /// reads each field at the offset this layout implies.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        internal class Native
        {
            internal String Name;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            internal Char[] Description;
            /// <summary>
            /// The size is unsigned 32-bit, so its range is 0 to 4294967295; it is copied without
            /// checks.
            /// </summary>
            internal UInt32 Size;
            internal IntPtr AddressType;
            internal IntPtr Annotation;

            internal String BlockComment;
            internal String NameComment;
            internal String DescriptionComment;
            internal String SizeComment;

            internal A2LTypedefBlob MarshalToManaged()
            {
                A2LTypedefBlob e = new A2LTypedefBlob();

                e.Name = Name;
                e.Description = (new String(Description)).TrimEnd('\0');
                e.Size = Size;
                // A zero pointer leaves the optional block null; otherwise the whole sub-record is
                // copied into a new managed object.
                e.AddressType = (AddressType == IntPtr.Zero) ? null : Marshal.PtrToStructure<A2LAddressType.Native>(AddressType).MarshalToManaged();
                e.Annotation = (Annotation == IntPtr.Zero) ? null : Marshal.PtrToStructure<A2LAnnotation.Native>(Annotation).MarshalToManaged();

                e.BlockComment = BlockComment;
                e.NameComment = NameComment;
                e.DescriptionComment = DescriptionComment;
                e.SizeComment = SizeComment;

                return e;
            }
        }
        #pragma warning restore CS0649


        #endregion Native


        public String Name { get; set; }
        public String Description { get; set; }
        public UInt32 Size { get; set; }
        public A2LAddressType AddressType { get; set; }
        public A2LAnnotation Annotation { get; set; }

        public String BlockComment { get; set; }
        public String NameComment { get; set; }
        public String DescriptionComment { get; set; }
        public String SizeComment { get; set; }

    }
}
