/*
 * Converts a native characteristic-typedef record into a managed object. Scalars, strings and the
 * type value are copied, the fixed description buffer loses its NUL padding, and the Int32
 * Discrete flag becomes a Boolean. Each optional block pointer, plus the pointers to the
 * referenced conversion and record-layout records, is converted by the matching
 * Native.MarshalToManaged or left null when zero. Nested conversions can follow further pointers
 * of their own, so one call can build a deep managed tree.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LTypedefCharacteristic
    {
        public A2LTypedefCharacteristic() { }

        #region Native

        #pragma warning disable CS0649
        /// <summary>
        /// With Pack = 4, the Double fields align to at most 4 bytes. Field order, packing and the
        /// size of each member, including the A2LVariableType value, must match the unmanaged
        /// struct, or later fields are misread.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        internal class Native
        {
            internal String Name;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            internal Char[] Description;
            /// <summary>
            /// The type value is copied as is; its size in the native layout comes from the
            /// A2LVariableType declaration.
            /// </summary>
            internal A2LVariableType Type;
            internal String RecordLayout;
            internal Double MaxDiff;
            internal String Conversion;
            internal Double LowerLimit;
            internal Double UpperLimit;

            internal IntPtr Annotation;
            internal IntPtr AxisDescr;
            internal IntPtr BitMask;
            internal IntPtr ByteOrder;
            /// <summary>
            /// This 4-byte integer flag sits between two pointers in the layout and is converted to
            /// a Boolean below.
            /// </summary>
            internal Int32 Discrete;
            internal IntPtr ExtendedLimits;
            internal IntPtr Format;
            internal IntPtr MatrixDim;
            internal IntPtr MaxRefresh;
            internal IntPtr Number;
            internal IntPtr PhysUnit;
            internal IntPtr StepSize;
            internal IntPtr Encoding;

            internal String BlockComment;
            internal String NameComment;
            internal String DescriptionComment;
            internal String TypeComment;
            internal String RecordLayoutComment;
            internal String MaxDiffComment;
            internal String ConversionComment;
            internal String LowerLimitComment;
            internal String UpperLimitComment;
            internal String DiscreteComment;

            /// <summary>
            /// These pointers to the referenced conversion and record-layout records are
            /// independent of the Conversion and RecordLayout strings.
            /// </summary>
            internal IntPtr ConversionObject;
            internal IntPtr RecordLayoutObject;

            internal A2LTypedefCharacteristic MarshalToManaged()
            {
                A2LTypedefCharacteristic e = new A2LTypedefCharacteristic();

                e.Name = Name;
                // Only trailing NULs are removed, so bytes after the first NUL must also be zero
                // for the result to end at the terminator.
                e.Description = (new String(Description)).TrimEnd('\0');
                e.Type = Type;
                e.RecordLayout = RecordLayout;
                e.MaxDiff = MaxDiff;
                e.Conversion = Conversion;
                e.LowerLimit = LowerLimit;
                e.UpperLimit = UpperLimit;
                e.Annotation = (Annotation == IntPtr.Zero) ? null : Marshal.PtrToStructure<A2LAnnotation.Native>(Annotation).MarshalToManaged();
                // The axis-description block is converted through A2LAxisDescr's own Native type,
                // which may itself follow further pointers.
                e.AxisDescr = (AxisDescr == IntPtr.Zero) ? null : Marshal.PtrToStructure<A2LAxisDescr.Native>(AxisDescr).MarshalToManaged();
                e.BitMask = (BitMask == IntPtr.Zero) ? null : Marshal.PtrToStructure<A2LBitMask.Native>(BitMask).MarshalToManaged();
                e.ByteOrder = (ByteOrder == IntPtr.Zero) ? null : Marshal.PtrToStructure<A2LByteOrderBlock.Native>(ByteOrder).MarshalToManaged();
                // Convert.ToBoolean on an Int32 gives false only for 0; values such as 1, -1 or 42
                // all give true.
                e.Discrete = Convert.ToBoolean(Discrete);
                e.ExtendedLimits = (ExtendedLimits == IntPtr.Zero) ? null : Marshal.PtrToStructure<A2LExtendedLimits.Native>(ExtendedLimits).MarshalToManaged();
                e.Format = (Format == IntPtr.Zero) ? null : Marshal.PtrToStructure<A2LFormat.Native>(Format).MarshalToManaged();
                e.MatrixDim = (MatrixDim == IntPtr.Zero) ? null : Marshal.PtrToStructure<A2LMatrixDim.Native>(MatrixDim).MarshalToManaged();
                e.MaxRefresh = (MaxRefresh == IntPtr.Zero) ? null : Marshal.PtrToStructure<A2LMaxRefresh.Native>(MaxRefresh).MarshalToManaged();
                e.Number = (Number == IntPtr.Zero) ? null : Marshal.PtrToStructure<A2LNumber.Native>(Number).MarshalToManaged();
                e.PhysUnit = (PhysUnit == IntPtr.Zero) ? null : Marshal.PtrToStructure<A2LPhysUnit.Native>(PhysUnit).MarshalToManaged();
                e.StepSize = (StepSize == IntPtr.Zero) ? null : Marshal.PtrToStructure<A2LStepSize.Native>(StepSize).MarshalToManaged();
                e.Encoding = (Encoding == IntPtr.Zero) ? null : Marshal.PtrToStructure<A2LEncoding.Native>(Encoding).MarshalToManaged();
                
                e.BlockComment = BlockComment;
                e.NameComment = NameComment;
                e.DescriptionComment = DescriptionComment;
                e.TypeComment = TypeComment;
                e.RecordLayoutComment = RecordLayoutComment;
                e.MaxDiffComment = MaxDiffComment;
                e.ConversionComment = ConversionComment;
                e.LowerLimitComment = LowerLimitComment;
                e.UpperLimitComment = UpperLimitComment;
                e.DiscreteComment = DiscreteComment;

                // Each call makes a new managed copy of the referenced records, so typedefs that
                // share one native conversion record end up with separate objects.
                e.ConversionObject = (ConversionObject == IntPtr.Zero) ? null : Marshal.PtrToStructure<A2LCompuMethod.Native>(ConversionObject).MarshalToManaged();
                e.RecordLayoutObject = (RecordLayoutObject == IntPtr.Zero) ? null : Marshal.PtrToStructure<A2LRecordLayout.Native>(RecordLayoutObject).MarshalToManaged();

                return e;
            }
        }
        #pragma warning restore CS0649


        #endregion Native

        public String Name { get; set; }
        public String Description { get; set; }
        public A2LVariableType Type { get; set; }
        public String RecordLayout { get; set; }
        public Double MaxDiff { get; set; }
        public String Conversion { get; set; }
        public Double LowerLimit { get; set; }
        public Double UpperLimit { get; set; }
        public A2LAnnotation Annotation { get; set; }
        public A2LAxisDescr AxisDescr { get; set; }
        public A2LBitMask BitMask { get; set; }
        public A2LByteOrderBlock ByteOrder { get; set; }
        /// <summary>
        /// True when the native flag was non-zero.
        /// </summary>
        public Boolean Discrete { get; set; }
        public A2LExtendedLimits ExtendedLimits { get; set; }
        public A2LFormat Format { get; set; }
        public A2LMatrixDim MatrixDim { get; set; }
        public A2LMaxRefresh MaxRefresh { get; set; }
        public A2LNumber Number { get; set; }
        public A2LPhysUnit PhysUnit { get; set; }
        public A2LStepSize StepSize { get; set; }
        public A2LEncoding Encoding { get; set; }

        public String BlockComment { get; set; }
        public String NameComment { get; set; }
        public String DescriptionComment { get; set; }
        public String TypeComment { get; set; }
        public String RecordLayoutComment { get; set; }
        public String MaxDiffComment { get; set; }
        public String ConversionComment { get; set; }
        public String LowerLimitComment { get; set; }
        public String UpperLimitComment { get; set; }
        public String DiscreteComment { get; set; }

        /// <summary>
        /// These are null whenever the native record held no pointer to the referenced object, even
        /// if the Conversion or RecordLayout name is set.
        /// </summary>
        public A2LCompuMethod ConversionObject { get; set; }
        public A2LRecordLayout RecordLayoutObject { get; set; }

    }
}
