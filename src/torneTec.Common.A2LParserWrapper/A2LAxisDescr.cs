/*
 * Converts one axis description held in unmanaged memory into a managed object graph. The nested
 * Native class mirrors the unmanaged struct field by field. Its MarshalToManaged copies scalars
 * and strings directly. For each pointer, it reads the target with Marshal.PtrToStructure and
 * calls that type's own MarshalToManaged. Zero pointers become null properties, and the Next
 * pointer is followed the same way, so a native chain becomes a managed linked list in the same
 * order.
 */
namespace torneTec.Common.A2LParserWrapper.Model
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Managed result of the conversion. It holds plain values, optional sub-blocks that stay null
    /// when absent, resolved objects for the input quantity and conversion, and one comment string
    /// per keyword. It keeps no pointer into native memory.
    /// </summary>
    public class A2LAxisDescr
    {
        public A2LAxidescrAttribute Attribute { get; set; }
        public string InputQuantity           { get; set; }
        public string Conversion              { get; set; }
        /// <summary>
        /// Copied unchanged from the native 16-bit field, so the value lies between 0 and 65535.
        /// </summary>
        public ushort MaxAxisPoints           { get; set; }
        public double LowerLimit              { get; set; }
        public double UpperLimit              { get; set; }
        /// <summary>
        /// Each block-typed property below is null when its native pointer was zero. Otherwise it
        /// is a new object built from the pointed-to struct.
        /// </summary>
        public A2LAxisPtsRef AxisPtsRef       { get; set; }
        public A2LMaxGrad MaxGrad             { get; set; }
        public A2LMonotonyBlock Monotony      { get; set; }
        public A2LByteOrderBlock ByteOrder    { get; set; }
        public A2LFixAxisPar FixAxisPar       { get; set; }
        public A2LFixAxisParDist FixAxisParDist { get; set; }
        public A2LFormat Format               { get; set; }
        public A2LPhysUnit PhysUnit           { get; set; }
        public A2LReadOnly ReadOnly           { get; set; }
        public A2LDeposit Deposit             { get; set; }
        public A2LFixAxisParList FixAxisParList { get; set; }
        public A2LAnnotation Annotation       { get; set; }
        public A2LExtendedLimits ExtendedLimits { get; set; }
        public A2LCurveAxisRef CurveAxisRef   { get; set; }
        public A2LStepSize StepSize           { get; set; }
        /// <summary>
        /// Following axis description in the chain, or null on the last node.
        /// </summary>
        public A2LAxisDescr Next              { get; set; }
        /// <summary>
        /// These two come from their own native pointers, separate from the InputQuantity and
        /// Conversion strings. A name can therefore be set while its object is null.
        /// </summary>
        public A2LMeasurement InputQuantityObject { get; set; }
        public A2LCompuMethod ConversionObject    { get; set; }

        public string BlockComment            { get; set; }
        public string AttributeComment        { get; set; }
        public string InputQuantityComment    { get; set; }
        public string ConversionComment       { get; set; }
        public string MaxAxisPointsComment    { get; set; }
        public string LowerLimitComment       { get; set; }
        public string UpperLimitComment       { get; set; }
        public string ReadOnlyComment         { get; set; }

        /// <summary>
        /// Field order, field types and Pack = 2 fix every offset. Adding, removing or reordering a
        /// field here shifts all later fields, and PtrToStructure then reads the wrong bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 2)]
        internal class Native
        {
            internal A2LAxidescrAttribute Attribute;
            /// <summary>
            /// The native field is a pointer to a NUL-terminated ANSI string. The marshaler copies
            /// the text into a new managed string, or gives null for a null pointer.
            /// </summary>
            [MarshalAs(UnmanagedType.LPStr)] 
            internal string InputQuantity;
            [MarshalAs(UnmanagedType.LPStr)] 
            internal string Conversion;
            internal ushort MaxAxisPoints;
            /// <summary>
            /// With Pack = 2 this double starts at the next even offset after MaxAxisPoints, not at
            /// the next multiple of 8. For example, if MaxAxisPoints sat at offset 18, LowerLimit
            /// would start at 20 rather than 24.
            /// </summary>
            internal double LowerLimit;
            internal double UpperLimit;
            /// <summary>
            /// Each IntPtr, like each LPStr field, takes 4 bytes in a 32-bit process and 8 in a
            /// 64-bit one. All later offsets therefore depend on process bitness.
            /// </summary>
            internal IntPtr AxisPtsRef;
            internal IntPtr MaxGrad;
            internal IntPtr Monotony;
            internal IntPtr ByteOrder;
            internal IntPtr FixAxisPar;
            internal IntPtr FixAxisParDist;
            internal IntPtr Format;
            internal IntPtr PhysUnit;
            internal IntPtr ReadOnly;
            internal IntPtr Deposit;
            internal IntPtr FixAxisParList;
            internal IntPtr Annotation;
            internal IntPtr ExtendedLimits;
            internal IntPtr CurveAxisRef;
            internal IntPtr StepSize;
            /// <summary>
            /// MarshalToManaged converts this recursively, one nested call per list node.
            /// </summary>
            internal IntPtr Next;
            internal IntPtr InputQuantityObject;
            internal IntPtr ConversionObject;

            [MarshalAs(UnmanagedType.LPStr)]  internal string BlockComment;
            [MarshalAs(UnmanagedType.LPStr)] internal string AttributeComment;
            [MarshalAs(UnmanagedType.LPStr)] internal string InputQuantityComment;
            [MarshalAs(UnmanagedType.LPStr)] internal string ConversionComment;
            [MarshalAs(UnmanagedType.LPStr)] internal string MaxAxisPointsComment;
            [MarshalAs(UnmanagedType.LPStr)] internal string LowerLimitComment;
            [MarshalAs(UnmanagedType.LPStr)] internal string UpperLimitComment;
            [MarshalAs(UnmanagedType.LPStr)] internal string ReadOnlyComment;

            /// <summary>
            /// Builds a new A2LAxisDescr eagerly, copying the whole reachable native graph in one
            /// call. Nothing is cached, so two pointers to the same native struct yield two
            /// distinct managed objects.
            /// </summary>
            internal A2LAxisDescr MarshalToManaged()
            {
                return new A2LAxisDescr
                {
                    Attribute               = this.Attribute,
                    InputQuantity           = this.InputQuantity,
                    Conversion              = this.Conversion,
                    MaxAxisPoints           = this.MaxAxisPoints,
                    LowerLimit              = this.LowerLimit,
                    UpperLimit              = this.UpperLimit,
                    AxisPtsRef              = this.AxisPtsRef == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LAxisPtsRef.Native>(this.AxisPtsRef).MarshalToManaged(),
                    MaxGrad                 = this.MaxGrad == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LMaxGrad.Native>(this.MaxGrad).MarshalToManaged(),
                    Monotony                = this.Monotony == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LMonotonyBlock.Native>(this.Monotony).MarshalToManaged(),
                    ByteOrder               = this.ByteOrder == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LByteOrderBlock.Native>(this.ByteOrder).MarshalToManaged(),
                    FixAxisPar              = this.FixAxisPar == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LFixAxisPar.Native>(this.FixAxisPar).MarshalToManaged(),
                    FixAxisParDist          = this.FixAxisParDist == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LFixAxisParDist.Native>(this.FixAxisParDist).MarshalToManaged(),
                    Format                  = this.Format == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LFormat.Native>(this.Format).MarshalToManaged(),
                    PhysUnit                = this.PhysUnit == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LPhysUnit.Native>(this.PhysUnit).MarshalToManaged(),
                    ReadOnly                = this.ReadOnly == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LReadOnly.Native>(this.ReadOnly).MarshalToManaged(),
                    Deposit                 = this.Deposit == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LDeposit.Native>(this.Deposit).MarshalToManaged(),
                    FixAxisParList          = this.FixAxisParList == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LFixAxisParList.Native>(this.FixAxisParList).MarshalToManaged(),
                    Annotation              = this.Annotation == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LAnnotation.Native>(this.Annotation).MarshalToManaged(),
                    ExtendedLimits          = this.ExtendedLimits == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LExtendedLimits.Native>(this.ExtendedLimits).MarshalToManaged(),
                    CurveAxisRef            = this.CurveAxisRef == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LCurveAxisRef.Native>(this.CurveAxisRef).MarshalToManaged(),
                    StepSize                = this.StepSize == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LStepSize.Native>(this.StepSize).MarshalToManaged(),
                    Next                    = this.Next == IntPtr.Zero ? null : Marshal.PtrToStructure<Native>(this.Next).MarshalToManaged(),
                    InputQuantityObject     = this.InputQuantityObject == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LMeasurement.Native>(this.InputQuantityObject).MarshalToManaged(),
                    ConversionObject        = this.ConversionObject == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LCompuMethod.Native>(this.ConversionObject).MarshalToManaged(),
                    BlockComment            = this.BlockComment,
                    AttributeComment        = this.AttributeComment,
                    InputQuantityComment    = this.InputQuantityComment,
                    ConversionComment       = this.ConversionComment,
                    MaxAxisPointsComment    = this.MaxAxisPointsComment,
                    LowerLimitComment       = this.LowerLimitComment,
                    UpperLimitComment       = this.UpperLimitComment,
                    ReadOnlyComment         = this.ReadOnlyComment
                };
            }
        }
    }
}
