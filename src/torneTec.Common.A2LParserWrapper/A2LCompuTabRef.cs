/*
 * Holds the conversion-table reference of a compu method. The abstract base keeps the table name
 * and comments, and three subclasses add a ConvTableObject typed for a COMPU_TAB, a COMPU_VTAB or
 * a COMPU_VTAB_RANGE. Native reads a tagged struct and lets the holder type decide which subclass,
 * and which native table layout, to build.
 */
using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public abstract class A2LCompuTabRefBase
    {
        public string ConversionTable { get; set; }
        public string BlockComment { get; set; }

        public string ConversionTableComment { get; set; }

        /// <summary>
        /// Explicit offsets instead of sequential layout: ConversionTable at 0 to 7, the holder
        /// type at 8, ConvTableObject at 12 to 19, BlockComment at 20 to 27 and
        /// ConversionTableComment at 28. These match a native layout with eight-byte pointers and
        /// four bytes reserved for the holder type, and they must be moved by hand if the native
        /// struct changes.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        internal class Native
        {
            /// <summary>
            /// Kept as raw pointers rather than string fields and converted with PtrToStringAnsi in
            /// MarshalToManaged.
            /// </summary>
            [FieldOffset(0)]
            internal IntPtr ConversionTable;

            [FieldOffset(8)]
            internal A2LConvTableObjectHolderType ConvTableObjectHolderType;

            [FieldOffset(12)]
            internal IntPtr ConvTableObject;

            [FieldOffset(20)]
            internal IntPtr BlockComment;

            [FieldOffset(28)]
            internal IntPtr ConversionTableComment;

            internal A2LCompuTabRefBase MarshalToManaged()
            {
                A2LCompuTabRefBase compuTabRef;

                // The holder type selects both the subclass and the native struct read from
                // ConvTableObject. CompuTab and CompuVtab are tested explicitly, and any other
                // value falls through to the range variant.
                if (ConvTableObjectHolderType == A2LConvTableObjectHolderType.CompuTab)
                {
                    compuTabRef = new A2LCompuTabRef
                    {
                        ConvTableObject =
                            (ConvTableObject == IntPtr.Zero)
                                ? null
                                : Marshal.PtrToStructure<A2LCompuTab.Native>(ConvTableObject).MarshalToManaged()
                    };
                }
                else if (ConvTableObjectHolderType == A2LConvTableObjectHolderType.CompuVtab)
                {
                    compuTabRef = new A2LCompuVTabRef
                    {
                        ConvTableObject =
                            (ConvTableObject == IntPtr.Zero)
                                ? null
                                : Marshal.PtrToStructure<A2LCompuVtab.Native>(ConvTableObject).MarshalToManaged()
                    };
                }
                else
                {
                    // Reached for every holder type other than the two tested above, including
                    // values outside those named.
                    compuTabRef = new A2LCompuVTabRangeRef
                    {
                        ConvTableObject =
                            (ConvTableObject == IntPtr.Zero)
                                ? null
                                : Marshal.PtrToStructure<A2LCompuVtabRange.Native>(ConvTableObject).MarshalToManaged()
                    };
                }

                // PtrToStringAnsi reads a zero-terminated ANSI string and returns null for a zero
                // pointer; these fields are set after the subclass is chosen, since only then does
                // the object exist.
                compuTabRef.ConversionTable = Marshal.PtrToStringAnsi(ConversionTable);
                compuTabRef.BlockComment = Marshal.PtrToStringAnsi(BlockComment);
                compuTabRef.ConversionTableComment = Marshal.PtrToStringAnsi(ConversionTableComment);
                return compuTabRef;
            }
        }
    }

    public class A2LCompuTabRef : A2LCompuTabRefBase
    {
        public A2LCompuTab ConvTableObject { get; set; }
    }

    public class A2LCompuVTabRef : A2LCompuTabRefBase
    {
        public A2LCompuVtab ConvTableObject { get; set; }
    }

    public class A2LCompuVTabRangeRef : A2LCompuTabRefBase
    {
        public A2LCompuVtabRange ConvTableObject { get; set; }
    }
}
