/*
 * Converts a native axis-typedef record into a managed object. Scalar values and strings are
 * copied, and the fixed description buffer is trimmed of NUL padding. Each optional sub-block
 * pointer is converted through the matching type's Native.MarshalToManaged, or left null when
 * zero. Three further pointers carry referenced records (input quantity, conversion, record
 * layout) and are converted the same way, so the result holds both the name strings and full
 * managed copies of those records.
 */
using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LTypedefAxis
    {
        public A2LTypedefAxis() { }

        #region Native

        #pragma warning disable CS0649
        /// <summary>
        /// Pack = 2 lets Double fields sit on 2-byte boundaries. For example, LowerLimit follows
        /// the UInt16 MaxAxisPoints directly, without the up-to-6-byte padding that 8-byte packing
        /// could add there. The unmanaged struct must use the same packing and order, or every
        /// later field is read from the wrong offset.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 2)]
        internal class Native
        {
            internal String Name;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            internal Char[] Description;
            internal String InputQuantity;
            internal String RecordLayout;
            internal Double MaxDiff;
            internal String Conversion;
            /// <summary>
            /// This is an unsigned 16-bit count, from 0 to 65535, copied unchanged.
            /// </summary>
            internal UInt16 MaxAxisPoints;
            internal Double LowerLimit;
            internal Double UpperLimit;
            internal IntPtr Annotation;
            internal IntPtr ByteOrder;
            internal IntPtr Deposit;
            internal IntPtr ExtendedLimits;
            internal IntPtr Format;
            internal IntPtr Monotony;
            internal IntPtr PhysUnit;
            internal IntPtr StepSize;

            internal String BlockComment;
            internal String NameComment;
            internal String DescriptionComment;
            internal String InputQuantityComment;
            internal String RecordLayoutComment;
            internal String MaxDiffComment;
            internal String ConversionComment;
            internal String MaxAxisPointsComment;
            internal String LowerLimitComment;
            internal String UpperLimitComment;

            /// <summary>
            /// These pointers to referenced records are separate from the name strings above. The
            /// names are copied even when a pointer is zero, so a name can be set while its object
            /// is null.
            /// </summary>
            internal IntPtr InputQuantityObject;
            internal IntPtr ConversionObject;
            internal IntPtr RecordLayoutObject;

            internal A2LTypedefAxis MarshalToManaged()
            {
                A2LTypedefAxis e = new A2LTypedefAxis();

                e.Name = Name;
                // Trailing NULs are stripped, so "Axis" padded with 252 NULs becomes "Axis". An
                // all-NUL buffer gives an empty string, not null.
                e.Description = (new String(Description)).TrimEnd('\0');
                e.InputQuantity = InputQuantity;
                e.RecordLayout = RecordLayout;
                e.MaxDiff = MaxDiff;
                e.Conversion = Conversion;
                e.MaxAxisPoints = MaxAxisPoints;
                e.LowerLimit = LowerLimit;
                e.UpperLimit = UpperLimit;
                // Each optional block is an independent pointer. A zero pointer yields null and
                // any other is dereferenced, so every non-zero pointer must point at a valid
                // record of the expected native type.
                e.Annotation = (Annotation == IntPtr.Zero) ? null : Marshal.PtrToStructure<A2LAnnotation.Native>(Annotation).MarshalToManaged();
                e.ByteOrder = (ByteOrder == IntPtr.Zero) ? null : Marshal.PtrToStructure<A2LByteOrderBlock.Native>(ByteOrder).MarshalToManaged();
                e.Deposit = (Deposit == IntPtr.Zero) ? null : Marshal.PtrToStructure<A2LDeposit.Native>(Deposit).MarshalToManaged();
                e.ExtendedLimits = (ExtendedLimits == IntPtr.Zero) ? null : Marshal.PtrToStructure<A2LExtendedLimits.Native>(ExtendedLimits).MarshalToManaged();
                e.Format = (Format == IntPtr.Zero) ? null : Marshal.PtrToStructure<A2LFormat.Native>(Format).MarshalToManaged();
                e.Monotony = (Monotony == IntPtr.Zero) ? null : Marshal.PtrToStructure<A2LMonotonyBlock.Native>(Monotony).MarshalToManaged();
                e.PhysUnit = (PhysUnit == IntPtr.Zero) ? null : Marshal.PtrToStructure<A2LPhysUnit.Native>(PhysUnit).MarshalToManaged();
                e.StepSize = (StepSize == IntPtr.Zero) ? null : Marshal.PtrToStructure<A2LStepSize.Native>(StepSize).MarshalToManaged();

                e.BlockComment = BlockComment;
                e.NameComment = NameComment;
                e.DescriptionComment = DescriptionComment;
                e.InputQuantityComment = InputQuantityComment;
                e.RecordLayoutComment = RecordLayoutComment;
                e.MaxDiffComment = MaxDiffComment;
                e.ConversionComment = ConversionComment;
                e.MaxAxisPointsComment = MaxAxisPointsComment;
                e.LowerLimitComment = LowerLimitComment;
                e.UpperLimitComment = UpperLimitComment;

                // Referenced records get a fresh managed copy on every conversion, with no map of
                // already converted addresses. As a result, two typedefs pointing to the same
                // native conversion record receive two distinct objects.
                e.InputQuantityObject = (InputQuantityObject == IntPtr.Zero) ? null : Marshal.PtrToStructure<A2LMeasurement.Native>(InputQuantityObject).MarshalToManaged();
                e.ConversionObject = (ConversionObject == IntPtr.Zero) ? null : Marshal.PtrToStructure<A2LCompuMethod.Native>(ConversionObject).MarshalToManaged();
                e.RecordLayoutObject = (RecordLayoutObject == IntPtr.Zero) ? null : Marshal.PtrToStructure<A2LRecordLayout.Native>(RecordLayoutObject).MarshalToManaged();

                return e;
            }
        }
        #pragma warning restore CS0649


        #endregion Native


        public String Name { get; set; }
        public String Description { get; set; }
        public String InputQuantity { get; set; }
        public String RecordLayout { get; set; }
        public Double MaxDiff { get; set; }
        public String Conversion { get; set; }
        public UInt16 MaxAxisPoints { get; set; }
        public Double LowerLimit { get; set; }
        public Double UpperLimit { get; set; }
        public A2LAnnotation Annotation { get; set; }
        public A2LByteOrderBlock ByteOrder { get; set; }
        public A2LDeposit Deposit { get; set; }
        public A2LExtendedLimits ExtendedLimits { get; set; }
        public A2LFormat Format { get; set; }
        public A2LMonotonyBlock Monotony { get; set; }
        public A2LPhysUnit PhysUnit { get; set; }
        public A2LStepSize StepSize { get; set; }

        public String BlockComment { get; set; }
        public String NameComment { get; set; }
        public String DescriptionComment { get; set; }
        public String InputQuantityComment { get; set; }
        public String RecordLayoutComment { get; set; }
        public String MaxDiffComment { get; set; }
        public String ConversionComment { get; set; }
        public String MaxAxisPointsComment { get; set; }
        public String LowerLimitComment { get; set; }
        public String UpperLimitComment { get; set; }

        /// <summary>
        /// These are filled only from the native pointers and are null whenever the native record
        /// did not link the referenced object.
        /// </summary>
        public A2LMeasurement InputQuantityObject { get; set; }
        public A2LCompuMethod ConversionObject { get; set; }
        public A2LRecordLayout RecordLayoutObject { get; set; }

    }
}
