/*
 * Instance block copied from native memory into a managed object. Native mirrors the record:
 * strings for names and comments, an inline 256-character description buffer, the address as a
 * uint, and one pointer per optional sub-block. MarshalToManaged converts each non-zero pointer
 * through that sub-block's Native type and otherwise leaves the property null, so callers must
 * check each optional block before use. The copy is taken once, at the call, and later changes to
 * native memory are not seen.
 */
using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LInstance
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public string TypedefName { get; set; }

        public uint Address { get; set; }

        public A2LAnnotation Annotation { get; set; }

        public A2LCalibrationAccess CalibrationAccess { get; set; }

        public A2LDisplayIdentifier DisplayIdentifier { get; set; }

        public A2LEcuAddressExtension EcuAddressExtension { get; set; }

        public A2LBlob Blob { get; set; }

        public A2LLayout Layout { get; set; }

        public A2LMatrixDim MatrixDim { get; set; }

        public A2LRefMemorySegment RefMemorySegment { get; set; }

        public A2LSymbolLink SymbolLink { get; set; }

        public A2LMaxRefresh MaxRefresh { get; set; }

        public A2LModelLink ModelLink { get; set; }

        public A2LReadWrite ReadWrite { get; set; }

        public A2LOverwrite Overwrite { get; set; }

        public string BlockComment { get; set; }

        public string NameComment { get; set; }

        public string DescriptionComment { get; set; }

        public string TypedefNameComment { get; set; }

        public string AddressComment { get; set; }

        public string ReadWriteComment { get; set; }
        #region Native

        /// <summary>
        /// Packing of 4 caps alignment at 4 bytes, so in a 64-bit process a pointer may start at an
        /// offset that is not a multiple of 8. Field order and packing must match the native record
        /// exactly, or every later field is read from the wrong place.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        internal class Native
        {
            internal string Name;
            /// <summary>
            /// This inline buffer makes the record hold the description text itself. The trailing
            /// zeros are trimmed when it is copied.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            internal char[] Description;
            internal string TypedefName;
            /// <summary>
            /// The address is copied as a plain unsigned 32-bit value with no conversion.
            /// </summary>
            internal uint Address;
            internal IntPtr Annotation;
            internal IntPtr CalibrationAccess;
            internal IntPtr DisplayIdentifier;
            internal IntPtr EcuAddressExtension;
            internal IntPtr Blob;
            internal IntPtr Layout;
            internal IntPtr MatrixDim;
            internal IntPtr RefMemorySegment;
            internal IntPtr SymbolLink;
            internal IntPtr MaxRefresh;
            internal IntPtr ModelLink;
            internal IntPtr ReadWrite;
            internal IntPtr Overwrite;
            internal string BlockComment;
            internal string NameComment;
            internal string DescriptionComment;
            internal string TypedefNameComment;
            internal string AddressComment;
            internal string ReadWriteComment;

            /// <summary>
            /// Builds the managed instance in one initializer. For example, a record with only its
            /// Annotation and MatrixDim pointers set gives an object whose other sub-blocks are
            /// null. In that case MatrixDim becomes a full linked chain of dimensions through
            /// A2LMatrixDim's own recursion.
            /// </summary>
            internal A2LInstance MarshalToManaged()
            {
                A2LInstance a2LInstance = new A2LInstance()
                {
                    Name = Name,
                    Description = new string(Description).TrimEnd('\0'),
                    TypedefName = TypedefName,
                    Address = Address,
                    Annotation = Annotation == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LAnnotation.Native>(Annotation).MarshalToManaged(),
                    CalibrationAccess = CalibrationAccess == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LCalibrationAccess.Native>(CalibrationAccess).MarshalToManaged(),
                    DisplayIdentifier = DisplayIdentifier == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LDisplayIdentifier.Native>(DisplayIdentifier).MarshalToManaged(),
                    EcuAddressExtension = EcuAddressExtension == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LEcuAddressExtension.Native>(EcuAddressExtension).MarshalToManaged(),
                    Blob = Blob == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LBlob.Native>(Blob).MarshalToManaged(),
                    Layout = Layout == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LLayout.Native>(Layout).MarshalToManaged(),
                    MatrixDim = MatrixDim == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LMatrixDim.Native>(MatrixDim).MarshalToManaged(),
                    RefMemorySegment = RefMemorySegment == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LRefMemorySegment.Native>(RefMemorySegment).MarshalToManaged(),
                    SymbolLink = SymbolLink == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LSymbolLink.Native>(SymbolLink).MarshalToManaged(),
                    MaxRefresh = MaxRefresh == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LMaxRefresh.Native>(MaxRefresh).MarshalToManaged(),
                    ModelLink = ModelLink == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LModelLink.Native>(ModelLink).MarshalToManaged(),
                    ReadWrite = ReadWrite == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LReadWrite.Native>(ReadWrite).MarshalToManaged(),
                    Overwrite = Overwrite == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LOverwrite.Native>(Overwrite).MarshalToManaged(),
                    BlockComment = BlockComment,
                    NameComment = NameComment,
                    DescriptionComment = DescriptionComment,
                    TypedefNameComment = TypedefNameComment,
                    AddressComment = AddressComment,
                    ReadWriteComment = ReadWriteComment
                };
                return a2LInstance;
            }
        }
        #endregion
    }
}
