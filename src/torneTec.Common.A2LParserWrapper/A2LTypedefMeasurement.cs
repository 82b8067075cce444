/*
 * Converts a measurement type definition that native code has built into a managed object graph.
 * Native mirrors the native record and is filled by Marshal.PtrToStructure from a pointer.
 * MarshalToManaged then copies the scalar and string fields, trims the fixed-size description
 * buffer and turns the int flag into a bool. For each non-zero child pointer it reads that child's
 * own Native record and converts it the same way. The resulting A2LTypedefMeasurement and its
 * nested objects are managed copies and keep no IntPtr into native memory.
 */
using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    /// <summary>
    /// Managed form of the record. A child-object property is null when the native record held a
    /// zero pointer for it, and the *Comment strings are copied unchanged from the matching native
    /// fields.
    /// </summary>
    public class A2LTypedefMeasurement
    {
        #region Properties

        public string Name { get; set; }
        public string Description { get; set; }
        public A2LDatatype DataType { get; set; }
        public string Conversion { get; set; }
        public ushort Resolution { get; set; }
        public double Accuracy { get; set; }
        public double LowerLimit { get; set; }
        public double UpperLimit { get; set; }
        public A2LAnnotation Annotation { get; set; }
        public A2LBitMask BitMask { get; set; }
        public A2LBitOperation BitOperation { get; set; }
        public A2LByteOrderBlock ByteOrder { get; set; }
        public bool Discrete { get; set; }
        public A2LErrorMask ErrorMask { get; set; }
        public A2LFormat Format { get; set; }
        public A2LLayout Layout { get; set; }
        public A2LMatrixDim MatrixDim { get; set; }
        public A2LMaxRefresh MaxRefresh { get; set; }
        public A2LPhysUnit PhysUnit { get; set; }
        public A2LReadWrite ReadWrite { get; set; }
        public A2LAddressType AddressType { get; set; }
        public string BlockComment { get; set; }
        public string NameComment { get; set; }
        public string DescriptionComment { get; set; }
        public string DataTypeComment { get; set; }
        public string ConversionComment { get; set; }
        public string ResolutionComment { get; set; }
        public string AccuracyComment { get; set; }
        public string LowerLimitComment { get; set; }
        public string UpperLimitComment { get; set; }
        public string DiscreteComment { get; set; }
        public string ReadWriteComment { get; set; }
        /// <summary>
        /// Filled from the separate ConversionObject pointer and not derived from the Conversion
        /// string; the two are set independently of each other.
        /// </summary>
        public A2LCompuMethod ConversionObject { get; set; }

        #endregion

        #region Type Specific

        /// <summary>
        /// Field order, field types and Pack = 2 must match the native record byte for byte. Pack =
        /// 2 aligns no field past a 2-byte boundary, so the doubles after the 2-byte Resolution
        /// follow it directly instead of being padded to a multiple of 8. Reordering, adding or
        /// removing a field shifts every later offset. No CharSet is given, so the default ANSI
        /// marshaling applies to strings and chars.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 2)]
        internal class Native
        {
            #region Properties

            /// <summary>
            /// Marshaled as a pointer to NUL-terminated ANSI text; the marshaler copies the text
            /// into a new managed string when the record is read.
            /// </summary>
            internal string Name;
            /// <summary>
            /// Inline buffer of 256 characters stored inside the record, not a pointer. With ANSI
            /// marshaling each character takes one byte, so it occupies 256 bytes of the layout.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            internal char[] Description;
            /// <summary>
            /// Copied as the enum's underlying integer. A native value that matches no member still
            /// converts and gives an unnamed enum value.
            /// </summary>
            internal A2LDatatype DataType;
            internal string Conversion;
            internal UInt16 Resolution;
            internal double Accuracy;
            internal double LowerLimit;
            internal double UpperLimit;
            /// <summary>
            /// Each IntPtr from here to AddressType points to a separate native child record, or is
            /// zero when that child is absent.
            /// </summary>
            internal IntPtr Annotation;
            internal IntPtr BitMask;
            internal IntPtr BitOperation;
            internal IntPtr ByteOrder;
            /// <summary>
            /// Native flag stored as an int; MarshalToManaged maps 0 to false and any other value
            /// to true.
            /// </summary>
            internal int Discrete;
            internal IntPtr ErrorMask;
            internal IntPtr Format;
            internal IntPtr Layout;
            internal IntPtr MatrixDim;
            internal IntPtr MaxRefresh;
            internal IntPtr PhysUnit;
            internal IntPtr ReadWrite;
            internal IntPtr AddressType;
            /// <summary>
            /// These strings use the same pointer-to-ANSI-text marshaling as Name.
            /// </summary>
            internal string BlockComment;
            internal string NameComment;
            internal string DescriptionComment;
            internal string DataTypeComment;
            internal string ConversionComment;
            internal string ResolutionComment;
            internal string AccuracyComment;
            internal string LowerLimitComment;
            internal string UpperLimitComment;
            internal string DiscreteComment;
            internal string ReadWriteComment;
            internal IntPtr ConversionObject;

            #endregion

            /// <summary>
            /// Builds the managed object field by field. The marshaler has already copied the
            /// strings. Each child pointer is resolved here by reading a fresh Native with
            /// PtrToStructure and converting it recursively, so one call copies the whole reachable
            /// tree. Nothing in this method frees native memory.
            /// </summary>
            internal A2LTypedefMeasurement MarshalToManaged()
            {
                A2LTypedefMeasurement a2lTypeDefMeas = new A2LTypedefMeasurement();

                a2lTypeDefMeas.Name = this.Name;
                // new string takes all 256 characters, and TrimEnd removes the NUL padding at the
                // end: "SPEED" followed by 251 NULs gives "SPEED".
                a2lTypeDefMeas.Description = (new string(this.Description)).TrimEnd('\0');
                a2lTypeDefMeas.DataType = this.DataType;
                a2lTypeDefMeas.Conversion = this.Conversion;
                a2lTypeDefMeas.Resolution = this.Resolution;
                a2lTypeDefMeas.Accuracy = this.Accuracy;
                a2lTypeDefMeas.LowerLimit = this.LowerLimit;
                a2lTypeDefMeas.UpperLimit = this.UpperLimit;
                // A zero pointer means the block is absent and gives null. Otherwise the child
                // record is copied out of native memory and converted by its own MarshalToManaged.
                // Every pointer field below follows this pattern.
                a2lTypeDefMeas.Annotation = this.Annotation != IntPtr.Zero ? ((A2LAnnotation.Native)Marshal.PtrToStructure(Annotation, typeof(A2LAnnotation.Native))).MarshalToManaged() : null;
                a2lTypeDefMeas.BitMask = this.BitMask != IntPtr.Zero ? ((A2LBitMask.Native)Marshal.PtrToStructure(BitMask, typeof(A2LBitMask.Native))).MarshalToManaged() : null;
                a2lTypeDefMeas.BitOperation = this.BitOperation != IntPtr.Zero ? ((A2LBitOperation.Native)Marshal.PtrToStructure(BitOperation, typeof(A2LBitOperation.Native))).MarshalToManaged() : null;
                a2lTypeDefMeas.ByteOrder = this.ByteOrder != IntPtr.Zero ? ((A2LByteOrderBlock.Native)Marshal.PtrToStructure(ByteOrder, typeof(A2LByteOrderBlock.Native))).MarshalToManaged() : null;
                // Convert.ToBoolean(int) returns true for any non-zero value, so both 1 and -1
                // give true.
                a2lTypeDefMeas.Discrete = Convert.ToBoolean(Discrete);
                a2lTypeDefMeas.ErrorMask = this.ErrorMask != IntPtr.Zero ? ((A2LErrorMask.Native)Marshal.PtrToStructure(ErrorMask, typeof(A2LErrorMask.Native))).MarshalToManaged() : null;
                a2lTypeDefMeas.Format = this.Format != IntPtr.Zero ? ((A2LFormat.Native)Marshal.PtrToStructure(Format, typeof(A2LFormat.Native))).MarshalToManaged() : null;
                a2lTypeDefMeas.Layout = this.Layout != IntPtr.Zero ? ((A2LLayout.Native)Marshal.PtrToStructure(Layout, typeof(A2LLayout.Native))).MarshalToManaged() : null;
                a2lTypeDefMeas.MatrixDim = this.MatrixDim != IntPtr.Zero ? ((A2LMatrixDim.Native)Marshal.PtrToStructure(MatrixDim, typeof(A2LMatrixDim.Native))).MarshalToManaged() : null;
                a2lTypeDefMeas.MaxRefresh = this.MaxRefresh != IntPtr.Zero ? ((A2LMaxRefresh.Native)Marshal.PtrToStructure(MaxRefresh, typeof(A2LMaxRefresh.Native))).MarshalToManaged() : null;
                a2lTypeDefMeas.PhysUnit = this.PhysUnit != IntPtr.Zero ? ((A2LPhysUnit.Native)Marshal.PtrToStructure(PhysUnit, typeof(A2LPhysUnit.Native))).MarshalToManaged() : null;
                a2lTypeDefMeas.ReadWrite = this.ReadWrite != IntPtr.Zero ? ((A2LReadWrite.Native)Marshal.PtrToStructure(ReadWrite, typeof(A2LReadWrite.Native))).MarshalToManaged() : null;
                a2lTypeDefMeas.AddressType = this.AddressType != IntPtr.Zero ? ((A2LAddressType.Native)Marshal.PtrToStructure(AddressType, typeof(A2LAddressType.Native))).MarshalToManaged() : null;
                a2lTypeDefMeas.BlockComment = this.BlockComment;
                a2lTypeDefMeas.NameComment = this.NameComment;
                a2lTypeDefMeas.DescriptionComment = this.DescriptionComment;
                a2lTypeDefMeas.DataTypeComment = this.DataTypeComment;
                a2lTypeDefMeas.ConversionComment = this.ConversionComment;
                a2lTypeDefMeas.ResolutionComment = this.ResolutionComment;
                a2lTypeDefMeas.AccuracyComment = this.AccuracyComment;
                a2lTypeDefMeas.LowerLimitComment = this.LowerLimitComment;
                a2lTypeDefMeas.UpperLimitComment = this.UpperLimitComment;
                a2lTypeDefMeas.DiscreteComment = this.DiscreteComment;
                a2lTypeDefMeas.ReadWriteComment = this.ReadWriteComment;
                // Same pointer pattern as the other children, producing the A2LCompuMethod tree
                // that ConversionObject exposes.
                a2lTypeDefMeas.ConversionObject = this.ConversionObject != IntPtr.Zero ? ((A2LCompuMethod.Native)Marshal.PtrToStructure(ConversionObject, typeof(A2LCompuMethod.Native))).MarshalToManaged() : null;

                return a2lTypeDefMeas;
            }
        }

        #endregion
    }
}
