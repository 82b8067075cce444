/*
 * Holds a COMPU_METHOD entry. The nested Native class mirrors the unmanaged struct: the long
 * identifier, format and unit sit in fixed inline buffers, and the formula, both coefficient sets,
 * the table reference and the reference unit are optional pointers. MarshalToManaged trims the
 * buffers and follows each nonzero pointer into the matching Native class. For the table
 * reference, A2LCompuTabRefBase.Native picks the concrete subclass, so callers need a type check
 * on CompuTabRef to reach the table object.
 */
using System;
using System.Runtime.InteropServices;
using torneTec.Common.A2LParserWrapper.Constants;

namespace torneTec.Common.A2LParserWrapper.Model
{
    /// <summary>
    /// Data structure for the COMPU_METHOD keyword.
    /// </summary>
    public class A2LCompuMethod
    {
        public string Name { get; set; }

        public string LongIdentifier { get; set; }

        public A2LConversType ConversType { get; set; }

        public string Format { get; set; }

        public string Unit { get; set; }

        public A2LFormula Formula { get; set; }

        public A2LCoeffs Coeffs { get; set; }

        public A2LCoeffsLinear CoeffsLinear { get; set; }

        /// <summary>
        /// Holds one of A2LCompuTabRef, A2LCompuVTabRef or A2LCompuVTabRangeRef, as chosen by the
        /// holder type in the native data.
        /// </summary>
        public A2LCompuTabRefBase CompuTabRef { get; set; }

        public string StatusStringRef { get; set; }

        public A2LRefUnit RefUnit { get; set; }

        public string BlockComment { get; set; }

        public string NameComment { get; set; }

        public string LongIdentifierComment { get; set; }

        public string ConversTypeComment { get; set; }

        public string FormatComment { get; set; }

        public string UnitComment { get; set; }

        public string StatusStringRefComment { get; set; }

        /// <summary>
        /// Pack = 4 caps alignment at 4 bytes, so pointers after the inline buffers and enum start
        /// on 4-byte boundaries; field order, buffer sizes and Pack together fix every offset and
        /// must match the native struct.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        internal class Native
        {
            internal string Name;

            /// <summary>
            /// Each of the three char arrays here is a 256-character inline buffer, and the three
            /// buffers follow one another in the layout with only ConversType between the first and
            /// second.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            internal char[] LongIdentifier;

            internal A2LConversType ConversType;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            internal char[] Format;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            internal char[] Unit;

            internal IntPtr Formula;

            internal IntPtr Coeffs;

            internal IntPtr CoeffsLinear;

            /// <summary>
            /// Read through A2LCompuTabRefBase.Native, whose explicit offsets are independent of
            /// this struct's packing.
            /// </summary>
            internal IntPtr CompuTabRef;

            internal string StatusStringRef;

            internal IntPtr RefUnit;

            internal string BlockComment;

            internal string NameComment;

            internal string LongIdentifierComment;

            internal string ConversTypeComment;

            internal string FormatComment;

            internal string UnitComment;

            internal string StatusStringRefComment;

            /// <summary>
            /// Assigns the strings directly, trims the three fixed buffers, and maps each of the
            /// five pointer fields to null when zero or to the result of the matching Native
            /// class's MarshalToManaged.
            /// </summary>
            internal A2LCompuMethod MarshalToManaged()
            {
                A2LCompuMethod compuMethod = new A2LCompuMethod();

                compuMethod.Name = Name;
                // Each buffer is trimmed only at the end, so a Unit buffer holding "km/h" followed
                // by zeros becomes "km/h".
                compuMethod.LongIdentifier = new string(LongIdentifier).TrimEnd('\0');
                compuMethod.ConversType = ConversType;
                compuMethod.Format = new string(Format).TrimEnd('\0');
                compuMethod.Unit = new string(Unit).TrimEnd('\0');
                compuMethod.Formula =
                    (Formula == IntPtr.Zero)
                        ? null
                        : Marshal.PtrToStructure<A2LFormula.Native>(Formula).MarshalToManaged();
                compuMethod.Coeffs =
                    (Coeffs == IntPtr.Zero) ? null : Marshal.PtrToStructure<A2LCoeffs.Native>(Coeffs).MarshalToManaged();
                compuMethod.CoeffsLinear =
                    (CoeffsLinear == IntPtr.Zero)
                        ? null
                        : Marshal.PtrToStructure<A2LCoeffsLinear.Native>(CoeffsLinear).MarshalToManaged();
                // The concrete type of the result depends on the holder type read inside
                // A2LCompuTabRefBase.Native, not on anything in this struct.
                compuMethod.CompuTabRef =
                    (CompuTabRef == IntPtr.Zero)
                        ? null
                        : Marshal.PtrToStructure<A2LCompuTabRefBase.Native>(CompuTabRef).MarshalToManaged();
                compuMethod.StatusStringRef = StatusStringRef;
                compuMethod.RefUnit =
                    (RefUnit == IntPtr.Zero) ? null : Marshal.PtrToStructure<A2LRefUnit.Native>(RefUnit).MarshalToManaged();
                compuMethod.BlockComment = this.BlockComment;
                compuMethod.NameComment = this.NameComment;
                compuMethod.LongIdentifierComment = this.LongIdentifierComment;
                compuMethod.ConversTypeComment = this.ConversTypeComment;
                compuMethod.FormatComment = this.FormatComment;
                compuMethod.UnitComment = this.UnitComment;
                compuMethod.StatusStringRefComment = this.StatusStringRefComment;
                return compuMethod;
            }
        }
    }
}
