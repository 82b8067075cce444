/*
 * Holds one CHARACTERISTIC entry read from a native parser. The public class carries managed
 * properties, and the nested Native class mirrors the unmanaged struct field by field so
 * Marshal.PtrToStructure can fill it. Scalars and fixed text buffers are read inline. Each
 * optional sub-block arrives as a pointer, which MarshalToManaged follows into that block's own
 * Native class and its MarshalToManaged, producing a tree of new managed objects in which a zero
 * pointer shows up as a null property. Native's field order and packing must stay in step with the
 * native layout, and a property reaches callers only if MarshalToManaged assigns it.
 */
using System;
using System.Runtime.InteropServices;
using torneTec.Common.A2LParserWrapper.Constants;

namespace torneTec.Common.A2LParserWrapper.Model
{
    /// <summary>
    /// Data structure for the CHARACTERISTIC keyword.
    /// </summary>
    public class A2LCharacteristic
    {
        /// <summary>
        /// Internal name of the characteristic.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Long identifier of the characteristic.
        /// </summary>
        public string LongIdentifier { get; set; }

        /// <summary>
        /// Variable type.
        /// </summary>
        public A2LVariableType Type { get; set; }

        /// <summary>
        /// Address of the characteristic.
        /// </summary>
        public uint Address { get; set; }

        /// <summary>
        /// Reference to RECORD_LAYOUT data object.
        /// </summary>
        public string Deposit { get; set; }

        /// <summary>
        /// max. allowed deviation in conversion.
        /// </summary>
        public double MaxDiff { get; set; }

        /// <summary>
        /// Reference to COMPU_METHOD data object.
        /// </summary>
        /// <remarks>
        /// <para>The following reserved CompuMethods shall not be used:</para>
        /// <para>NO_COMPU_METHOD, IDENTITY, FORM</para>
        /// </remarks>
        public string Conversion { get; set; }

        /// <summary>
        /// Physical lower limit.
        /// </summary>
        /// <remarks>
        /// <para>If the characteristic has a COMPU_METHOD that is applicable to the Lower- and UpperLimit, they must be seen in physical units.</para>
        /// </remarks>
        public double LowerLimit { get; set; }

        /// <summary>
        /// Physical upper limit.
        /// </summary>
        /// <remarks>
        /// <para>If the characteristic has a COMPU_METHOD that is applicable to the Lower- and UpperLimit, they must be seen in physical units.</para>
        /// </remarks>
        public double UpperLimit { get; set; }

        /// <summary>
        /// BYTE_ORDER keyword is mandatory for MC_SUPPORT of memory segments of type CODE or DATA.
        /// </summary>
        public A2LByteOrderBlock Byteorder { get; set; }

        /// <summary>
        /// Bit mask.
        /// </summary>
        public A2LBitMask BitMask { get; set; }

        /// <summary>
        /// Function list for function variants.
        /// </summary>
        public A2LFunctionList FunctionList { get; set; }

        /// <summary>
        /// Number of elements for axes.
        /// </summary>
        public A2LNumber Number { get; set; }

        /// <summary>
        /// Physical Lower- and Upper-Limit for extended limit checking purpose.
        /// </summary>
        /// <remarks>
        /// <para>Rule: LowerEx &lt;= LowerLimit &lt;= UpperLimit &lt;= UpperEx</para>
        /// </remarks>
        public A2LExtendedLimits ExtendedLimits { get; set; }

        /// <summary>
        /// Characteristic is read only
        /// </summary>
        public A2LReadOnly ReadOnly { get; set; }

        /// <summary>
        /// Output format for measurement.
        /// </summary>
        public A2LFormat Format { get; set; }

        /// <summary>
        /// Physical Unit.
        /// </summary>
        public A2LPhysUnit PhysUnit { get; set; }

        /// <summary>
        /// BLOB characteristic definition.
        /// </summary>
        public A2LBlob Blob { get; set; }

        /// <summary>
        /// Axis definition.
        /// </summary>
        public A2LAxisDescr AxisDescr { get; set; }

        /// <summary>
        /// Guardrails are only valid for ASAM MCD-3 MC.
        /// </summary>
        public bool GuardRails { get; set; }

        /// <summary>
        /// Display identifier.
        /// </summary>
        public A2LDisplayIdentifier DisplayIdentifier { get; set; }

        /// <summary>
        /// Reference to MAP_LIST data object.
        /// </summary>
        public A2LIdList MapList { get; set; }

        /// <summary>
        /// Characteristic will be refreshed at intervals.
        /// </summary>
        /// <remarks>
        /// <para>event specific MaxRefresh exceptional for subgroup.</para>
        /// <para>Mandatory Keyword: SYMBOL_LINK</para>
        /// </remarks>
        public A2LMaxRefresh MaxRefresh { get; set; }

        /// <summary>
        /// List of referencing CHARACTERISTIC names.
        /// </summary>
        public A2LDependentCharacteristic DependentCharacteristic { get; set; }

        /// <summary>
        /// Reference to MEMORY_SEGMENT data object.
        /// </summary>
        public A2LRefMemorySegment RefMemorySegment { get; set; }

        /// <summary>
        /// Annotations to the CHARACTERISTIC.
        /// </summary>
        public A2LAnnotation Annotation { get; set; }

        /// <summary>
        /// Reference to MEASUREMENT data object.
        /// </summary>
        public A2LComparisonQuantity ComparisonQuantity { get; set; }

        /// <summary>
        /// List of referenced MEASUREMENT objects.
        /// </summary>
        public A2LDependentCharacteristic VirtualCharacteristic { get; set; }

        /// <summary>
        /// Access restriction of value tables to classes of INCA users.
        /// </summary>
        public A2LCalibrationAccess CalibrationAccess { get; set; }

        /// <summary>
        /// Definition of x/y/z array dimension.
        /// </summary>
        public A2LMatrixDim MatrixDim { get; set; }

        /// <summary>
        /// Null when the native EcuAddressExtension pointer is zero; otherwise built by
        /// A2LEcuAddressExtension.Native.MarshalToManaged.
        /// </summary>
        public A2LEcuAddressExtension EcuAddressExtension { get; set; }

        /// <summary>
        /// Null when the native StepSize pointer is zero; otherwise built by
        /// A2LStepSize.Native.MarshalToManaged.
        /// </summary>
        public A2LStepSize StepSize { get; set; }

        /// <summary>
        /// Consistency between A2L variable and symbol linked to.
        /// </summary>
        public A2LSymbolLink SymbolLink { get; set; }

        /// <summary>
        /// Set from the native int with Convert.ToBoolean, so any nonzero value gives true and only
        /// 0 gives false.
        /// </summary>
        public bool Discrete { get; set; }

        /// <summary>
        /// Encoding type, not related to ASAM MCD-2 MC.
        /// </summary>
        public A2LEncoding Encoding { get; set; }

        /// <summary>
        /// Null when the native ModelLink pointer is zero; otherwise built by
        /// A2LModelLink.Native.MarshalToManaged.
        /// </summary>
        public A2LModelLink ModelLink { get; set; }

        /// <summary>
        /// Resolved RECORD_LAYOUT object, filled from its own pointer and independently of the
        /// Deposit name string, so it can be null while Deposit holds a name.
        /// </summary>
        public A2LRecordLayout DepositObject { get; set; }

        /// <summary>
        /// Resolved COMPU_METHOD object, filled independently of the Conversion name string;
        /// building it also marshals the method's formula, coefficients, conversion table and
        /// reference unit where their pointers are nonzero.
        /// </summary>
        public A2LCompuMethod ConversionObject { get; set; }

        /// <summary>
        /// This and each following Comment string take the value of the same-named native string
        /// field, assigned at the end of MarshalToManaged; none of them feed into other properties.
        /// </summary>
        public string BlockComment { get; set; }

        public string NameComment { get; set; }

        public string LongIdentifierComment { get; set; }

        public string TypeComment { get; set; }

        public string AddressComment { get; set; }

        public string DepositComment { get; set; }

        public string MaxDiffComment { get; set; }

        public string ConversionComment { get; set; }

        public string LowerLimitComment { get; set; }

        public string UpperLimitComment { get; set; }

        public string GuardRailsComment { get; set; }

        public string ReadOnlyComment { get; set; }

        public string DiscreteComment { get; set; }

        /// <summary>
        /// Sequential layout with Pack = 4 must match the native struct exactly: each field's
        /// offset depends on every field before it. Reordering, adding or removing a field, or
        /// changing Pack shifts all later offsets and makes PtrToStructure read the wrong bytes.
        /// With Pack = 4, the doubles such as MaxDiff and LowerLimit sit on 4-byte boundaries
        /// rather than 8-byte ones.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        internal class Native
        {
            /// <summary>
            /// A string field with default marshalling, read from a native character pointer rather
            /// than from inline text.
            /// </summary>
            internal string Name;

            /// <summary>
            /// Inline buffer of 256 characters embedded in the struct rather than a pointer; its
            /// size is part of the layout, so every later field's offset depends on SizeConst.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            internal char[] LongIdentifier;

            /// <summary>
            /// Stored as the enum's underlying integer type, whose width must equal the one the
            /// native struct uses for this field.
            /// </summary>
            internal A2LVariableType Type;

            /// <summary>
            /// 32-bit unsigned value, passed unchanged to the uint Address property.
            /// </summary>
            internal UInt32 Address;

            internal string Deposit;

            internal double MaxDiff;

            internal string Conversion;

            internal double LowerLimit;

            internal double UpperLimit;

            /// <summary>
            /// First of the optional sub-block pointers; MarshalToManaged follows each nonzero one
            /// and maps zero to a null property.
            /// </summary>
            internal IntPtr Byteorder;

            internal IntPtr BitMask;

            internal IntPtr FunctionList;

            internal IntPtr Number;

            internal IntPtr ExtendedLimits;

            internal IntPtr ReadOnly;

            internal IntPtr Format;

            internal IntPtr PhysUnit;

            internal IntPtr Blob;

            internal IntPtr AxisDescr;

            /// <summary>
            /// Integer flag between pointer fields, turned into a bool only in MarshalToManaged.
            /// </summary>
            internal int GuardRails;

            internal IntPtr DisplayIdentifier;

            internal IntPtr MapList;

            internal IntPtr MaxRefresh;

            internal IntPtr DependentCharacteristic;

            internal IntPtr RefMemorySegment;

            internal IntPtr Annotation;
            
            internal IntPtr ComparisonQuantity;

            internal IntPtr VirtualCharacteristic;

            internal IntPtr CalibrationAccess;
           
            internal IntPtr MatrixDim;

            internal IntPtr EcuAddressExtension;

            internal IntPtr StepSize;

            internal IntPtr SymbolLink;

            internal int Discrete;

            internal IntPtr Encoding;

            internal IntPtr ModelLink;

            /// <summary>
            /// Points to a native record layout struct, read through A2LRecordLayout.Native.
            /// </summary>
            internal IntPtr DepositObject;

            /// <summary>
            /// Points to a native compu method struct, read through A2LCompuMethod.Native.
            /// </summary>
            internal IntPtr ConversionObject;

            /// <summary>
            /// The trailing comment strings are read from native character pointers, like Name.
            /// </summary>
            internal string BlockComment;

            internal string NameComment;

            internal string LongIdentifierComment;

            internal string TypeComment;

            internal string AddressComment;

            internal string DepositComment;

            internal string MaxDiffComment;

            internal string ConversionComment;

            internal string LowerLimitComment;

            internal string UpperLimitComment;

            internal string GuardRailsComment;

            internal string ReadOnlyComment;

            internal string DiscreteComment;

            /// <summary>
            /// Builds a new A2LCharacteristic in three steps: inline scalars and strings are
            /// assigned directly, the fixed LongIdentifier buffer is converted and trimmed, and
            /// every pointer field is either mapped to null when zero or dereferenced into the
            /// matching Native class and converted by that class's MarshalToManaged. The nested
            /// calls can reach further pointers in turn, so one call can read a whole subtree of
            /// native memory, and every nonzero pointer must be valid at call time.
            /// </summary>
            internal A2LCharacteristic MarshalToManaged()
            {
                A2LCharacteristic characteristic = new A2LCharacteristic();

                characteristic.Name = this.Name;
                // The char array holds the text followed by zero padding up to 256 characters, and
                // TrimEnd removes only that trailing padding; a buffer holding "CH_A" followed by
                // 252 zeros gives "CH_A".
                characteristic.LongIdentifier = new string(this.LongIdentifier).TrimEnd('\0'); ;
                characteristic.Type = this.Type;
                characteristic.Address = this.Address;
                characteristic.Deposit = this.Deposit;
                characteristic.MaxDiff = this.MaxDiff;
                characteristic.Conversion = this.Conversion;
                characteristic.LowerLimit = this.LowerLimit;
                characteristic.UpperLimit = this.UpperLimit;
                // The pattern used for each optional block: IntPtr.Zero yields null, otherwise
                // PtrToStructure reads the pointed-to memory into a fresh Native instance, which
                // then builds the managed object.
                characteristic.Byteorder =
                    (Byteorder == IntPtr.Zero)
                        ? null
                        : Marshal.PtrToStructure<A2LByteOrderBlock.Native>(Byteorder).MarshalToManaged();
                    characteristic.BitMask =
                        (BitMask == IntPtr.Zero) ? null : Marshal.PtrToStructure<A2LBitMask.Native>(BitMask).MarshalToManaged();
                    characteristic.FunctionList =
                        (FunctionList == IntPtr.Zero)
                        ? null
                        : Marshal.PtrToStructure<A2LFunctionList.Native>(FunctionList).MarshalToManaged();
                        characteristic.Number =
                            (Number == IntPtr.Zero) ? null : Marshal.PtrToStructure<A2LNumber.Native>(Number).MarshalToManaged();
                        characteristic.ExtendedLimits =
                            (ExtendedLimits == IntPtr.Zero)
                        ? null
                        : Marshal.PtrToStructure<A2LExtendedLimits.Native>(ExtendedLimits).MarshalToManaged();
                        characteristic.ReadOnly =
                            (ReadOnly == IntPtr.Zero)
                        ? null
                        : Marshal.PtrToStructure<A2LReadOnly.Native>(ReadOnly).MarshalToManaged();
                        characteristic.Format =
                            (Format == IntPtr.Zero) ? null : Marshal.PtrToStructure<A2LFormat.Native>(Format).MarshalToManaged();
                        characteristic.PhysUnit =
                            (PhysUnit == IntPtr.Zero)
                                ? null
                                : Marshal.PtrToStructure<A2LPhysUnit.Native>(PhysUnit).MarshalToManaged();
                        characteristic.Blob =
                            (Blob == IntPtr.Zero) ? null : Marshal.PtrToStructure<A2LBlob.Native>(Blob).MarshalToManaged();
                        characteristic.AxisDescr =
                            (AxisDescr == IntPtr.Zero)
                                ? null
                                : Marshal.PtrToStructure<A2LAxisDescr.Native>(AxisDescr).MarshalToManaged();
                        // Convert.ToBoolean on an int returns false only for 0, so 1 gives true
                        // and -1 also gives true.
                        characteristic.GuardRails = Convert.ToBoolean(GuardRails);
                        characteristic.DisplayIdentifier =
                            (DisplayIdentifier == IntPtr.Zero)
                                ? null
                                : Marshal.PtrToStructure<A2LDisplayIdentifier.Native>(DisplayIdentifier)
                                .MarshalToManaged();
                        characteristic.MapList =
                            (MapList == IntPtr.Zero) ? null : Marshal.PtrToStructure<A2LIdList.Native>(MapList).MarshalToManaged();
                        characteristic.MaxRefresh =
                            (MaxRefresh == IntPtr.Zero)
                                ? null
                                : Marshal.PtrToStructure<A2LMaxRefresh.Native>(MaxRefresh).MarshalToManaged();
                        characteristic.DependentCharacteristic =
                            (DependentCharacteristic == IntPtr.Zero)
                                ? null
                                : Marshal.PtrToStructure<A2LDependentCharacteristic.Native>(DependentCharacteristic)
                                .MarshalToManaged();
                        characteristic.RefMemorySegment =
                            (RefMemorySegment == IntPtr.Zero)
                                ? null
                                : Marshal.PtrToStructure<A2LRefMemorySegment.Native>(RefMemorySegment).MarshalToManaged();
                        characteristic.Annotation =
                            (Annotation == IntPtr.Zero)
                                ? null
                                : Marshal.PtrToStructure<A2LAnnotation.Native>(Annotation).MarshalToManaged();
                        characteristic.ComparisonQuantity =
                            (ComparisonQuantity == IntPtr.Zero)
                                ? null
                                : Marshal.PtrToStructure<A2LComparisonQuantity.Native>(ComparisonQuantity)
                                .MarshalToManaged();
                        // Read with the same A2LDependentCharacteristic native layout as
                        // DependentCharacteristic, so both pointers must refer to structs of that
                        // shape.
                        characteristic.VirtualCharacteristic =
                            (VirtualCharacteristic == IntPtr.Zero)
                                ? null
                                : Marshal.PtrToStructure<A2LDependentCharacteristic.Native>(VirtualCharacteristic)
                                .MarshalToManaged();
                        characteristic.CalibrationAccess =
                            (CalibrationAccess == IntPtr.Zero)
                                ? null
                                : Marshal.PtrToStructure<A2LCalibrationAccess.Native>(CalibrationAccess).MarshalToManaged();
                        characteristic.MatrixDim =
                            (MatrixDim == IntPtr.Zero)
                                ? null
                                : Marshal.PtrToStructure<A2LMatrixDim.Native>(MatrixDim).MarshalToManaged();
                        characteristic.EcuAddressExtension =
                            (EcuAddressExtension == IntPtr.Zero)
                                ? null
                                : Marshal.PtrToStructure<A2LEcuAddressExtension.Native>(EcuAddressExtension)
                                .MarshalToManaged();
                        characteristic.StepSize =
                            (StepSize == IntPtr.Zero)
                                ? null
                                : Marshal.PtrToStructure<A2LStepSize.Native>(StepSize).MarshalToManaged();
                        characteristic.SymbolLink =
                            (SymbolLink == IntPtr.Zero)
                                ? null
                                : Marshal.PtrToStructure<A2LSymbolLink.Native>(SymbolLink).MarshalToManaged();
                        // Same int-to-bool rule as GuardRails: nonzero gives true.
                        characteristic.Discrete = Convert.ToBoolean(Discrete);
                        characteristic.Encoding =
                            (Encoding == IntPtr.Zero) ? null : Marshal.PtrToStructure<A2LEncoding.Native>(Encoding).MarshalToManaged();
                        characteristic.ModelLink =
                            (ModelLink == IntPtr.Zero)
                                ? null
                                : Marshal.PtrToStructure<A2LModelLink.Native>(ModelLink).MarshalToManaged();
                        // Filled from its own pointer, not looked up from the Deposit string.
                        characteristic.DepositObject =
                            (DepositObject == IntPtr.Zero)
                                ? null
                                : Marshal.PtrToStructure<A2LRecordLayout.Native>(DepositObject).MarshalToManaged();
                        // Marshalling the compu method here also follows its own pointers, for
                        // example to a conversion table through A2LCompuTabRefBase.Native.
                        characteristic.ConversionObject =
                            (ConversionObject == IntPtr.Zero)
                                ? null
                                : Marshal.PtrToStructure<A2LCompuMethod.Native>(ConversionObject).MarshalToManaged();
                        // The comment strings are assigned last; their order among themselves does
                        // not matter, since none depends on another.
                        characteristic.BlockComment = this.BlockComment;
                        characteristic.NameComment = this.NameComment;
                        characteristic.LongIdentifierComment = this.LongIdentifierComment;
                        characteristic.TypeComment = this.TypeComment;
                        characteristic.AddressComment = this.AddressComment;
                        characteristic.DepositComment = this.DepositComment;
                        characteristic.MaxDiffComment = this.MaxDiffComment;
                        characteristic.ConversionComment = this.ConversionComment;
                        characteristic.LowerLimitComment = this.LowerLimitComment;
                        characteristic.UpperLimitComment = this.UpperLimitComment;
                        characteristic.GuardRailsComment = this.GuardRailsComment;
                        characteristic.ReadOnlyComment = this.ReadOnlyComment;
                        characteristic.DiscreteComment = this.DiscreteComment;
                        // The returned object holds no IntPtr, and nothing in this method releases
                        // the native memory it read.
                        return characteristic;
                    }
                }
            }
        }
