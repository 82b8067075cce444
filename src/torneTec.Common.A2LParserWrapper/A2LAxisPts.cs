/*
 * Converts an axis-points record from unmanaged memory into a managed object. The nested Native
 * class mirrors the unmanaged layout, including a fixed 256-element inline character buffer and an
 * integer flag. MarshalToManaged turns the buffer into a trimmed string and the integer into a
 * bool. Every non-zero pointer is followed into the matching Native type and converted by that
 * type's MarshalToManaged; zero pointers give null. Comment strings are copied last, after the
 * object initializer.
 */
namespace torneTec.Common.A2LParserWrapper.Model
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Managed form of the axis-points record. Scalar values and names sit beside optional
    /// sub-blocks, resolved objects and per-keyword comment strings. Every block-typed property may
    /// be null.
    /// </summary>
    public class A2LAxisPts
    {
        public string Name               { get; set; }
        public string LongIdentifier     { get; set; }
        /// <summary>
        /// Raw 32-bit value copied without any change or validation.
        /// </summary>
        public uint Address              { get; set; }
        public string InputQuantity      { get; set; }
        public string DepositRef         { get; set; }
        public double MaxDiff            { get; set; }
        public string Conversion         { get; set; }
        /// <summary>
        /// 16-bit count taken as is, ranging 0 to 65535.
        /// </summary>
        public ushort MaxAxisPoints      { get; set; }
        public double LowerLimit         { get; set; }
        public double UpperLimit         { get; set; }
        /// <summary>
        /// Derived from a native 32-bit integer, where zero gives false and any other value gives
        /// true.
        /// </summary>
        public bool GuardRails           { get; set; }
        /// <summary>
        /// The properties from here to ModelLink are null whenever the matching native pointer was
        /// zero.
        /// </summary>
        public A2LDeposit Deposit        { get; set; }
        public A2LByteOrderBlock ByteOrder { get; set; }
        public A2LFunctionList FunctionList { get; set; }
        public A2LReadOnly ReadOnly      { get; set; }
        public A2LFormat Format          { get; set; }
        public A2LPhysUnit PhysUnit      { get; set; }
        public A2LAnnotation Annotation  { get; set; }
        public A2LDisplayIdentifier DisplayIdentifier { get; set; }
        public A2LRefMemorySegment RefMemorySegment   { get; set; }
        public A2LExtendedLimits ExtendedLimits   { get; set; }
        public A2LBlob Blob              { get; set; }
        public A2LCalibrationAccess CalibrationAccess { get; set; }
        public A2LEcuAddressExtension EcuAddressExtension { get; set; }
        public A2LStepSize StepSize      { get; set; }
        public A2LMonotonyBlock Monotony { get; set; }
        public A2LSymbolLink SymbolLink  { get; set; }
        public A2LMaxRefresh MaxRefresh  { get; set; }
        public A2LModelLink ModelLink    { get; set; }
        /// <summary>
        /// Objects resolved from separate native pointers. Each can be null even when the name
        /// string it goes with is set.
        /// </summary>
        public A2LMeasurement InputQuantityObject { get; set; }
        public A2LRecordLayout DepositRefObject   { get; set; }
        public A2LCompuMethod ConversionObject    { get; set; }

        /// <summary>
        /// Per-keyword comment strings, each null when the native string pointer was null.
        /// </summary>
        public string BlockComment               { get; set; }
        public string NameComment                { get; set; }
        public string LongIdentifierComment      { get; set; }
        public string AddressComment             { get; set; }
        public string InputQuantityComment       { get; set; }
        public string DepositRefComment          { get; set; }
        public string MaxDiffComment             { get; set; }
        public string ConversionComment          { get; set; }
        public string MaxAxisPointsComment       { get; set; }
        public string LowerLimitComment          { get; set; }
        public string UpperLimitComment          { get; set; }
        public string GuardRailsComment          { get; set; }
        public string ReadOnlyComment            { get; set; }

        /// <summary>
        /// Pack = 2 caps alignment at 2 bytes, so the doubles and pointers below are not padded to
        /// their natural size. The field order must stay exactly as it is for PtrToStructure to
        /// read matching offsets.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 2)]
        internal class Native
        {
            [MarshalAs(UnmanagedType.LPStr)]    internal string Name;
            /// <summary>
            /// The text lies inline as a fixed 256-element array rather than behind a pointer. It
            /// takes room in the struct and shifts every later offset. Changing SizeConst moves all
            /// following fields.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)] internal char[] LongIdentifier;
            internal uint Address;
            [MarshalAs(UnmanagedType.LPStr)] internal string InputQuantity;
            [MarshalAs(UnmanagedType.LPStr)] internal string DepositRef;
            internal double MaxDiff;
            [MarshalAs(UnmanagedType.LPStr)] internal string Conversion;
            internal ushort MaxAxisPoints;
            /// <summary>
            /// Declaring several fields in one statement still lays them out in written order,
            /// LowerLimit before UpperLimit. The grouped IntPtr lines below follow the same rule.
            /// </summary>
            internal double LowerLimit, UpperLimit;
            /// <summary>
            /// Read as a 4-byte integer and turned into a bool in MarshalToManaged. A value of 1 or
            /// -1 becomes true; 0 becomes false.
            /// </summary>
            internal Int32 GuardRails;
            /// <summary>
            /// Each pointer below is 4 or 8 bytes depending on process bitness. A zero value means
            /// the block is absent.
            /// </summary>
            internal IntPtr Deposit, ByteOrder, FunctionList;
            internal IntPtr ReadOnly, Format, PhysUnit, Annotation;
            internal IntPtr DisplayIdentifier, RefMemorySegment, ExtendedLimits;
            internal IntPtr Blob, CalibrationAccess, EcuAddressExtension, StepSize;
            internal IntPtr Monotony, SymbolLink, MaxRefresh, ModelLink;
            /// <summary>
            /// Pointers to already resolved objects. They are converted like the blocks, so their
            /// whole graphs are copied too.
            /// </summary>
            internal IntPtr InputQuantityObject, DepositRefObject, ConversionObject;

            /// <summary>
            /// The comment pointers follow all object pointers in the unmanaged order.
            /// </summary>
            [MarshalAs(UnmanagedType.LPStr)] internal string BlockComment;
            [MarshalAs(UnmanagedType.LPStr)] internal string NameComment;
            [MarshalAs(UnmanagedType.LPStr)] internal string LongIdentifierComment;
            [MarshalAs(UnmanagedType.LPStr)] internal string AddressComment;
            [MarshalAs(UnmanagedType.LPStr)] internal string InputQuantityComment;
            [MarshalAs(UnmanagedType.LPStr)] internal string DepositRefComment;
            [MarshalAs(UnmanagedType.LPStr)] internal string MaxDiffComment;
            [MarshalAs(UnmanagedType.LPStr)] internal string ConversionComment;
            [MarshalAs(UnmanagedType.LPStr)] internal string MaxAxisPointsComment;
            [MarshalAs(UnmanagedType.LPStr)] internal string LowerLimitComment;
            [MarshalAs(UnmanagedType.LPStr)] internal string UpperLimitComment;
            [MarshalAs(UnmanagedType.LPStr)] internal string GuardRailsComment;
            [MarshalAs(UnmanagedType.LPStr)] internal string ReadOnlyComment;

            /// <summary>
            /// Builds a new A2LAxisPts and returns it; every non-zero pointer is copied deeply
            /// through the Native types of the pointed-to records.
            /// </summary>
            internal A2LAxisPts MarshalToManaged()
            {
                // LongIdentifier is built from the whole buffer and only trailing NUL characters
                // are removed. For example, "ABC" followed by 253 NULs becomes "ABC". Any other
                // data after the first NUL is kept.
                A2LAxisPts result = new A2LAxisPts
                {
                    Name               = this.Name,
                    LongIdentifier     = new string(this.LongIdentifier).TrimEnd(new char[] { '\0' }),
                    Address            = this.Address,
                    InputQuantity      = this.InputQuantity,
                    DepositRef         = this.DepositRef,
                    MaxDiff            = this.MaxDiff,
                    Conversion         = this.Conversion,
                    MaxAxisPoints      = this.MaxAxisPoints,
                    LowerLimit         = this.LowerLimit,
                    UpperLimit         = this.UpperLimit,
                    GuardRails         = Convert.ToBoolean(this.GuardRails),
                    Deposit            = this.Deposit == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LDeposit.Native>(this.Deposit).MarshalToManaged(),
                    ByteOrder          = this.ByteOrder == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LByteOrderBlock.Native>(this.ByteOrder).MarshalToManaged(),
                    FunctionList       = this.FunctionList == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LFunctionList.Native>(this.FunctionList).MarshalToManaged(),
                    ReadOnly           = this.ReadOnly == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LReadOnly.Native>(this.ReadOnly).MarshalToManaged(),
                    Format             = this.Format == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LFormat.Native>(this.Format).MarshalToManaged(),
                    PhysUnit           = this.PhysUnit == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LPhysUnit.Native>(this.PhysUnit).MarshalToManaged(),
                    Annotation         = this.Annotation == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LAnnotation.Native>(this.Annotation).MarshalToManaged(),
                    DisplayIdentifier  = this.DisplayIdentifier == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LDisplayIdentifier.Native>(this.DisplayIdentifier).MarshalToManaged(),
                    RefMemorySegment   = this.RefMemorySegment == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LRefMemorySegment.Native>(this.RefMemorySegment).MarshalToManaged(),
                    ExtendedLimits     = this.ExtendedLimits == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LExtendedLimits.Native>(this.ExtendedLimits).MarshalToManaged(),
                    Blob               = this.Blob == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LBlob.Native>(this.Blob).MarshalToManaged(),
                    CalibrationAccess  = this.CalibrationAccess == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LCalibrationAccess.Native>(this.CalibrationAccess).MarshalToManaged(),
                    EcuAddressExtension= this.EcuAddressExtension == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LEcuAddressExtension.Native>(this.EcuAddressExtension).MarshalToManaged(),
                    StepSize           = this.StepSize == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LStepSize.Native>(this.StepSize).MarshalToManaged(),
                    Monotony           = this.Monotony == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LMonotonyBlock.Native>(this.Monotony).MarshalToManaged(),
                    SymbolLink         = this.SymbolLink == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LSymbolLink.Native>(this.SymbolLink).MarshalToManaged(),
                    MaxRefresh         = this.MaxRefresh == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LMaxRefresh.Native>(this.MaxRefresh).MarshalToManaged(),
                    ModelLink          = this.ModelLink == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LModelLink.Native>(this.ModelLink).MarshalToManaged(),
                    InputQuantityObject= this.InputQuantityObject == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LMeasurement.Native>(this.InputQuantityObject).MarshalToManaged(),
                    DepositRefObject   = this.DepositRefObject == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LRecordLayout.Native>(this.DepositRefObject).MarshalToManaged(),
                    ConversionObject   = this.ConversionObject == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LCompuMethod.Native>(this.ConversionObject).MarshalToManaged(),
                };

                // The comment strings are set after the initializer. They are independent plain
                // strings, so the order of these assignments has no effect.
                result.BlockComment               = this.BlockComment;
                result.NameComment                = this.NameComment;
                result.LongIdentifierComment      = this.LongIdentifierComment;
                result.AddressComment             = this.AddressComment;
                result.InputQuantityComment       = this.InputQuantityComment;
                result.DepositRefComment          = this.DepositRefComment;
                result.MaxDiffComment             = this.MaxDiffComment;
                result.ConversionComment          = this.ConversionComment;
                result.MaxAxisPointsComment       = this.MaxAxisPointsComment;
                result.LowerLimitComment          = this.LowerLimitComment;
                result.UpperLimitComment          = this.UpperLimitComment;
                result.GuardRailsComment          = this.GuardRailsComment;
                result.ReadOnlyComment            = this.ReadOnlyComment;
                // The returned object shares no memory with the native struct.
                return result;
            }
        }
    }
}
