/*
 * Holds one function block read from a native parser and copies it into managed objects. The
 * nested Native class mirrors the native record field for field, and each optional sub-block is
 * held as a pointer. MarshalToManaged reads each non-zero pointer with Marshal.PtrToStructure and
 * calls the matching Native type's MarshalToManaged, so the whole tree is copied in one call. A
 * zero pointer leaves the managed property null. The fixed long-identifier buffer becomes a string
 * without its trailing zero padding.
 */
using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LFunction
    {
        public string Name { get; set; }

        public string LongIdentifier { get; set; }

        public A2LIdList DefCharacteristic { get; set; }

        public A2LIdList RefCharacteristic { get; set; }

        public A2LIdList InMeasurement { get; set; }

        public A2LIdList OutMeasurement { get; set; }

        public A2LIdList LocMeasurement { get; set; }

        public A2LIdList SubFunction { get; set; }

        public A2LAnnotation Annotation { get; set; }

        public A2LFunctionVersion FunctionVersion { get; set; }

        public A2LBlob Blob { get; set; }

        public string BlockComment { get; set; }

        public string NameComment { get; set; }

        public string LongIdentifierComment { get; set; }
        #region Native

        /// <summary>
        /// Field order and the 8-byte packing must match the native record exactly, because fields
        /// are read by position. Adding, removing or reordering a field shifts every later offset.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        internal class Native
        {
            internal string Name;
            /// <summary>
            /// This is an inline 256-character buffer rather than a pointer, so the text takes
            /// space inside the record itself.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            internal char[] LongIdentifier;
            internal IntPtr DefCharacteristic;
            internal IntPtr RefCharacteristic;
            internal IntPtr InMeasurement;
            internal IntPtr OutMeasurement;
            internal IntPtr LocMeasurement;
            internal IntPtr SubFunction;
            internal IntPtr Annotation;
            internal IntPtr FunctionVersion;
            internal IntPtr Blob;
            internal string BlockComment;
            internal string NameComment;
            internal string LongIdentifierComment;

            /// <summary>
            /// Builds a managed copy of the record. For example, a record whose SubFunction pointer
            /// is zero and whose LongIdentifier buffer holds "abc" followed by zeros gives
            /// SubFunction null and LongIdentifier "abc". Reading the record does not release the
            /// native memory.
            /// </summary>
            internal A2LFunction MarshalToManaged() =>
                new A2LFunction
                {
                    Name = Name,
                    LongIdentifier = new string(LongIdentifier).TrimEnd('\0'),
                    DefCharacteristic = DefCharacteristic == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LIdList.Native>(DefCharacteristic).MarshalToManaged(),
                    RefCharacteristic = RefCharacteristic == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LIdList.Native>(RefCharacteristic).MarshalToManaged(),
                    InMeasurement = InMeasurement == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LIdList.Native>(InMeasurement).MarshalToManaged(),
                    OutMeasurement = OutMeasurement == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LIdList.Native>(OutMeasurement).MarshalToManaged(),
                    LocMeasurement = LocMeasurement == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LIdList.Native>(LocMeasurement).MarshalToManaged(),
                    SubFunction = SubFunction == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LIdList.Native>(SubFunction).MarshalToManaged(),
                    Annotation = Annotation == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LAnnotation.Native>(Annotation).MarshalToManaged(),
                    FunctionVersion = FunctionVersion == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LFunctionVersion.Native>(FunctionVersion).MarshalToManaged(),
                    Blob = Blob == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LBlob.Native>(Blob).MarshalToManaged(),
                    BlockComment = BlockComment,
                    NameComment = NameComment,
                    LongIdentifierComment = LongIdentifierComment
                };
        }
        #endregion        
    }
}
