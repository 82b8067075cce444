/*
 * Copies one module blob record from native memory into a managed object. The nested Native class
 * mirrors the native struct field for field, so a caller first reads it with
 * Marshal.PtrToStructure and then calls MarshalToManaged to build the public A2LModuleBlob. Each
 * optional sub-block arrives as a pointer and goes through its own Native class the same way, so
 * one call converts the whole tree of attached blocks. Nothing here frees native memory, and the
 * managed result holds only copies.
 */
using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LModuleBlob
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public uint Address { get; set; }
        public uint Size { get; set; }
        public A2LAnnotation Annotation { get; set; }
        public A2LCalibrationAccess CalibrationAccess { get; set; }
        public A2LDisplayIdentifier DisplayIdentifier { get; set; }
        public A2LEcuAddressExtension EcuAddressExtension { get; set; }
        public A2LBlob Blob { get; set; }
        public A2LRefMemorySegment RefMemorySegment { get; set; }
        public A2LSymbolLink SymbolLink { get; set; }
        public A2LAddressType AddressType { get; set; }
        public A2LMaxRefresh MaxRefresh { get; set; }
        public A2LModelLink ModelLink { get; set; }
        public string BlockComment { get; set; }
        public string NameComment { get; set; }
        public string DescriptionComment { get; set; }
        public string AddressComment { get; set; }
        public string SizeComment { get; set; }

        /// <summary>
        /// Field order, the ANSI char set and Pack = 4 must match the native struct exactly,
        /// because reordering fields or changing the packing shifts every later offset.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
        internal class Native
        {
            internal string Name;
            /// <summary>
            /// This is an inline buffer stored inside the struct, not a pointer. With CharSet.Ansi
            /// each element takes one byte, so it fills 256 bytes between the Name pointer and
            /// Address.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            internal char[] Description;
            internal uint Address;
            internal uint Size;
            /// <summary>
            /// Each IntPtr from here down to ModelLink points to an optional sub-block. Zero means
            /// the block is absent, and it becomes null on the managed object.
            /// </summary>
            internal IntPtr Annotation;
            internal IntPtr CalibrationAccess;
            internal IntPtr DisplayIdentifier;
            internal IntPtr EcuAddressExtension;
            internal IntPtr Blob;
            internal IntPtr RefMemorySegment;
            internal IntPtr SymbolLink;
            internal IntPtr AddressType;
            internal IntPtr MaxRefresh;
            internal IntPtr ModelLink;
            internal string BlockComment;
            internal string NameComment;
            internal string DescriptionComment;
            internal string AddressComment;
            internal string SizeComment;

            internal A2LModuleBlob MarshalToManaged()
            {
                // Description is padded with NULs to 256 chars, so the trailing NULs are cut off:
                // "Map1" followed by 252 NULs yields "Map1". Each non-zero pointer is copied into
                // its Native class and converted in turn, so every non-zero pointer must reference
                // a valid struct of that type.
                var result = new A2LModuleBlob
                {
                    Name = Name,
                    Description = new string(Description).TrimEnd('\0'),
                    Address = Address,
                    Size = Size,
                    Annotation = Annotation == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LAnnotation.Native>(Annotation).MarshalToManaged(),
                    CalibrationAccess = CalibrationAccess == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LCalibrationAccess.Native>(CalibrationAccess).MarshalToManaged(),
                    DisplayIdentifier = DisplayIdentifier == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LDisplayIdentifier.Native>(DisplayIdentifier).MarshalToManaged(),
                    EcuAddressExtension = EcuAddressExtension == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LEcuAddressExtension.Native>(EcuAddressExtension).MarshalToManaged(),
                    Blob = Blob == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LBlob.Native>(Blob).MarshalToManaged(),
                    RefMemorySegment = RefMemorySegment == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LRefMemorySegment.Native>(RefMemorySegment).MarshalToManaged(),
                    SymbolLink = SymbolLink == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LSymbolLink.Native>(SymbolLink).MarshalToManaged(),
                    AddressType = AddressType == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LAddressType.Native>(AddressType).MarshalToManaged(),
                    MaxRefresh = MaxRefresh == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LMaxRefresh.Native>(MaxRefresh).MarshalToManaged(),
                    ModelLink = ModelLink == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LModelLink.Native>(ModelLink).MarshalToManaged(),
                    BlockComment = BlockComment,
                    NameComment = NameComment,
                    DescriptionComment = DescriptionComment,
                    AddressComment = AddressComment,
                    SizeComment = SizeComment
                };
                return result;
            }
        }
    }
}
