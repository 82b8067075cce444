/*
 * Converts a native record layout description into a managed object graph. The nested Native class
 * mirrors the unmanaged struct field for field. Once the marshaller has filled a Native instance,
 * its MarshalToManaged builds an A2LRecordLayout. It follows each non-zero pointer into the
 * matching nested Native type and calls that type's own MarshalToManaged, so the conversion
 * recurses down the whole tree. A zero pointer becomes a null property, the two int flags become
 * booleans and the strings are carried over as read.
 */
using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    /// <summary>
    /// Managed form of a record layout, built by Native.MarshalToManaged. Apart from Name, the two
    /// flags and the comment strings, every property is an optional nested object. Each stays null
    /// when the native struct held a zero pointer for it, so callers have to check for null before
    /// reading any of them.
    /// </summary>
    public class A2LRecordLayout
    {
        public string Name { get; set; }
        /// <summary>
        /// Single entries rather than per-axis groups; each is null when its native pointer was
        /// zero.
        /// </summary>
        public A2LFncValues FncValues { get; set; }
        public A2LIdentification Identification { get; set; }
        /// <summary>
        /// Axis entries come in groups of five with the suffixes X, Y, Z, 4 and 5, all sharing one
        /// type. The same pattern repeats for the NoAxisPts, SrcAddr, ShiftOp, DistOp, Offset,
        /// FixNoAxisPts, AxisRescale and NoRescale groups below. Each member of a group is filled
        /// from its own pointer, so any one may be null regardless of the others.
        /// </summary>
        public A2LAxisPtsXyz AxisPtsX { get; set; }
        public A2LAxisPtsXyz AxisPtsY { get; set; }
        public A2LAxisPtsXyz AxisPtsZ { get; set; }
        public A2LAxisPtsXyz AxisPts4 { get; set; }
        public A2LAxisPtsXyz AxisPts5 { get; set; }
        /// <summary>
        /// NoAxisPts and FixNoAxisPts are separate groups filled from separate pointers. For the
        /// same axis both can be set, both can be null, or only one can be set; nothing here
        /// relates them.
        /// </summary>
        public A2LNoAxisPtsXyz NoAxisPtsX { get; set; }
        public A2LNoAxisPtsXyz NoAxisPtsY { get; set; }
        public A2LNoAxisPtsXyz NoAxisPtsZ { get; set; }
        public A2LNoAxisPtsXyz NoAxisPts4 { get; set; }
        public A2LNoAxisPtsXyz NoAxisPts5 { get; set; }
        public A2LSrcAddrXyz SrcAddrX { get; set; }
        public A2LSrcAddrXyz SrcAddrY { get; set; }
        public A2LSrcAddrXyz SrcAddrZ { get; set; }
        public A2LSrcAddrXyz SrcAddr4 { get; set; }
        public A2LSrcAddrXyz SrcAddr5 { get; set; }
        /// <summary>
        /// This group has six members: besides X, Y, Z, 4 and 5 it has a W entry, filled from the
        /// RipAddrW pointer that comes last in the group.
        /// </summary>
        public A2LRipAddrXyzw RipAddrX { get; set; }
        public A2LRipAddrXyzw RipAddrY { get; set; }
        public A2LRipAddrXyzw RipAddrZ { get; set; }
        public A2LRipAddrXyzw RipAddr4 { get; set; }
        public A2LRipAddrXyzw RipAddr5 { get; set; }
        public A2LRipAddrXyzw RipAddrW { get; set; }
        public A2LShiftOpXyz ShiftOpX { get; set; }
        public A2LShiftOpXyz ShiftOpY { get; set; }
        public A2LShiftOpXyz ShiftOpZ { get; set; }
        public A2LShiftOpXyz ShiftOp4 { get; set; }
        public A2LShiftOpXyz ShiftOp5 { get; set; }
        public A2LDistOpXyz DistOpX { get; set; }
        public A2LDistOpXyz DistOpY { get; set; }
        public A2LDistOpXyz DistOpZ { get; set; }
        public A2LDistOpXyz DistOp4 { get; set; }
        public A2LDistOpXyz DistOp5 { get; set; }
        public A2LOffsetXyz OffsetX { get; set; }
        public A2LOffsetXyz OffsetY { get; set; }
        public A2LOffsetXyz OffsetZ { get; set; }
        public A2LOffsetXyz Offset4 { get; set; }
        public A2LOffsetXyz Offset5 { get; set; }
        public A2LFixNoAxisPtsXyz FixNoAxisPtsX { get; set; }
        public A2LFixNoAxisPtsXyz FixNoAxisPtsY { get; set; }
        public A2LFixNoAxisPtsXyz FixNoAxisPtsZ { get; set; }
        public A2LFixNoAxisPtsXyz FixNoAxisPts4 { get; set; }
        public A2LFixNoAxisPtsXyz FixNoAxisPts5 { get; set; }
        /// <summary>
        /// Holds only the first A2LReserved entry. Further entries are reached through its Next
        /// property, which A2LReserved's own MarshalToManaged fills by walking the native chain.
        /// </summary>
        public A2LReserved Reserved { get; set; }
        /// <summary>
        /// Six alignment entries, one per named data width, all of type A2LAlignmentBflw and each
        /// null when its pointer was zero.
        /// </summary>
        public A2LAlignmentBflw AlignmentByte { get; set; }
        public A2LAlignmentBflw AlignmentWord { get; set; }
        public A2LAlignmentBflw AlignmentLong { get; set; }
        public A2LAlignmentBflw AlignmentInt64 { get; set; }
        public A2LAlignmentBflw AlignmentFloat32Ieee { get; set; }
        public A2LAlignmentBflw AlignmentFloat64Ieee { get; set; }
        /// <summary>
        /// Rescale and no-rescale entries exist for all five axes and are filled independently, so
        /// for one axis both, either or neither may be present.
        /// </summary>
        public A2LAxisRescaleXyz AxisRescaleX { get; set; }
        public A2LAxisRescaleXyz AxisRescaleY { get; set; }
        public A2LAxisRescaleXyz AxisRescaleZ { get; set; }
        public A2LAxisRescaleXyz AxisRescale4 { get; set; }
        public A2LAxisRescaleXyz AxisRescale5 { get; set; }
        public A2LNoRescaleXyz NoRescaleX { get; set; }
        public A2LNoRescaleXyz NoRescaleY { get; set; }
        public A2LNoRescaleXyz NoRescaleZ { get; set; }
        public A2LNoRescaleXyz NoRescale4 { get; set; }
        public A2LNoRescaleXyz NoRescale5 { get; set; }
        /// <summary>
        /// Set from native ints by Convert.ToBoolean, so 0 gives false and any other value, such as
        /// 1 or -1, gives true.
        /// </summary>
        public bool StaticRecordLayout { get; set; }
        public bool StaticAddressOffsets { get; set; }
        /// <summary>
        /// Comment strings are taken as the marshaller read them; a null native string pointer
        /// leaves the property null.
        /// </summary>
        public string BlockComment { get; set; }
        public string NameComment { get; set; }
        public string StaticRecordLayoutComment { get; set; }
        public string StaticAddressOffsetsComment { get; set; }

        /// <summary>
        /// Fields are laid out in declaration order and Pack = 4 caps alignment at 4 bytes, so this
        /// order has to match the native struct exactly; moving or inserting a field shifts every
        /// offset after it. In a 64-bit process, Name is at 0, the 60 pointers run from 8 to 480,
        /// StaticRecordLayout is at 488, StaticAddressOffsets is at 492 and BlockComment is at 496.
        /// In 32-bit the same fields sit at 0, 4 to 240, 244, 248 and 252.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        internal class Native
        {
            /// <summary>
            /// Declared as string, so the marshaller reads a pointer to a native character string
            /// at this offset and copies its text into a new managed string when the struct is
            /// read.
            /// </summary>
            internal string Name;
            /// <summary>
            /// Each IntPtr holds the address of a nested native struct, or zero when that part is
            /// absent. MarshalToManaged tests each one for zero before reading through it.
            /// </summary>
            internal IntPtr FncValues;
            internal IntPtr Identification;
            internal IntPtr AxisPtsX;
            internal IntPtr AxisPtsY;
            internal IntPtr AxisPtsZ;
            internal IntPtr AxisPts4;
            internal IntPtr AxisPts5;
            internal IntPtr NoAxisPtsX;
            internal IntPtr NoAxisPtsY;
            internal IntPtr NoAxisPtsZ;
            internal IntPtr NoAxisPts4;
            internal IntPtr NoAxisPts5;
            internal IntPtr SrcAddrX;
            internal IntPtr SrcAddrY;
            internal IntPtr SrcAddrZ;
            internal IntPtr SrcAddr4;
            internal IntPtr SrcAddr5;
            internal IntPtr RipAddrX;
            internal IntPtr RipAddrY;
            internal IntPtr RipAddrZ;
            internal IntPtr RipAddr4;
            internal IntPtr RipAddr5;
            internal IntPtr RipAddrW;
            internal IntPtr ShiftOpX;
            internal IntPtr ShiftOpY;
            internal IntPtr ShiftOpZ;
            internal IntPtr ShiftOp4;
            internal IntPtr ShiftOp5;
            internal IntPtr DistOpX;
            internal IntPtr DistOpY;
            internal IntPtr DistOpZ;
            internal IntPtr DistOp4;
            internal IntPtr DistOp5;
            internal IntPtr OffsetX;
            internal IntPtr OffsetY;
            internal IntPtr OffsetZ;
            internal IntPtr Offset4;
            internal IntPtr Offset5;
            internal IntPtr FixNoAxisPtsX;
            internal IntPtr FixNoAxisPtsY;
            internal IntPtr FixNoAxisPtsZ;
            internal IntPtr FixNoAxisPts4;
            internal IntPtr FixNoAxisPts5;
            /// <summary>
            /// Points only to the first native reserved entry; the rest of the chain hangs off that
            /// struct's own Next pointer.
            /// </summary>
            internal IntPtr Reserved;
            internal IntPtr AlignmentByte;
            internal IntPtr AlignmentWord;
            internal IntPtr AlignmentLong;
            internal IntPtr AlignmentInt64;
            internal IntPtr AlignmentFloat32Ieee;
            internal IntPtr AlignmentFloat64Ieee;
            internal IntPtr AxisRescaleX;
            internal IntPtr AxisRescaleY;
            internal IntPtr AxisRescaleZ;
            internal IntPtr AxisRescale4;
            internal IntPtr AxisRescale5;
            internal IntPtr NoRescaleX;
            internal IntPtr NoRescaleY;
            internal IntPtr NoRescaleZ;
            internal IntPtr NoRescale4;
            internal IntPtr NoRescale5;
            /// <summary>
            /// Read as 4-byte ints rather than bool, and turned into booleans only in
            /// MarshalToManaged.
            /// </summary>
            internal int StaticRecordLayout;
            internal int StaticAddressOffsets;
            internal string BlockComment;
            internal string NameComment;
            internal string StaticRecordLayoutComment;
            internal string StaticAddressOffsetsComment;

            /// <summary>
            /// Builds the managed layout from this already filled instance. Every pointer field is
            /// handled the same way: zero gives null, and otherwise Marshal.PtrToStructure copies
            /// the pointed-to struct into the nested type's Native class. That instance's
            /// MarshalToManaged then produces the managed object and may follow pointers of its
            /// own. Native memory is only read here, never freed or changed.
            /// </summary>
            internal A2LRecordLayout MarshalToManaged()
            {
                // For example, if AxisPtsX is zero and AxisPtsY is not, the result has AxisPtsX
                // null and AxisPtsY set to a new A2LAxisPtsXyz. A non-zero Reserved pointer pulls
                // in that entry's whole Next chain. Each nested object is built from a copy taken
                // at this point.
                return new A2LRecordLayout
                {
                    Name =  Name,
                    FncValues =  FncValues == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LFncValues.Native>(FncValues).MarshalToManaged(),
                    Identification =  Identification == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LIdentification.Native>(Identification).MarshalToManaged(),
                    AxisPtsX =  AxisPtsX == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LAxisPtsXyz.Native>(AxisPtsX).MarshalToManaged(),
                    AxisPtsY =  AxisPtsY == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LAxisPtsXyz.Native>(AxisPtsY).MarshalToManaged(),
                    AxisPtsZ =  AxisPtsZ == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LAxisPtsXyz.Native>(AxisPtsZ).MarshalToManaged(),
                    AxisPts4 =  AxisPts4 == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LAxisPtsXyz.Native>(AxisPts4).MarshalToManaged(),
                    AxisPts5 =  AxisPts5 == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LAxisPtsXyz.Native>(AxisPts5).MarshalToManaged(),
                    NoAxisPtsX =  NoAxisPtsX == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LNoAxisPtsXyz.Native>(NoAxisPtsX).MarshalToManaged(),
                    NoAxisPtsY =  NoAxisPtsY == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LNoAxisPtsXyz.Native>(NoAxisPtsY).MarshalToManaged(),
                    NoAxisPtsZ =  NoAxisPtsZ == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LNoAxisPtsXyz.Native>(NoAxisPtsZ).MarshalToManaged(),
                    NoAxisPts4 =  NoAxisPts4 == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LNoAxisPtsXyz.Native>(NoAxisPts4).MarshalToManaged(),
                    NoAxisPts5 =  NoAxisPts5 == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LNoAxisPtsXyz.Native>(NoAxisPts5).MarshalToManaged(),
                    SrcAddrX =  SrcAddrX == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LSrcAddrXyz.Native>(SrcAddrX).MarshalToManaged(),
                    SrcAddrY =  SrcAddrY == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LSrcAddrXyz.Native>(SrcAddrY).MarshalToManaged(),
                    SrcAddrZ =  SrcAddrZ == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LSrcAddrXyz.Native>(SrcAddrZ).MarshalToManaged(),
                    SrcAddr4=  SrcAddr4 == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LSrcAddrXyz.Native>(SrcAddr4).MarshalToManaged(),
                    SrcAddr5 =  SrcAddr5 == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LSrcAddrXyz.Native>(SrcAddr5).MarshalToManaged(),
                    RipAddrX =  RipAddrX == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LRipAddrXyzw.Native>(RipAddrX).MarshalToManaged(),
                    RipAddrY =  RipAddrY == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LRipAddrXyzw.Native>(RipAddrY).MarshalToManaged(),
                    RipAddrZ =  RipAddrZ == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LRipAddrXyzw.Native>(RipAddrZ).MarshalToManaged(),
                    RipAddr4 =  RipAddr4 == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LRipAddrXyzw.Native>(RipAddr4).MarshalToManaged(),
                    RipAddr5 =  RipAddr5 == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LRipAddrXyzw.Native>(RipAddr5).MarshalToManaged(),
                    RipAddrW =  RipAddrW == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LRipAddrXyzw.Native>(RipAddrW).MarshalToManaged(),
                    ShiftOpX =  ShiftOpX == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LShiftOpXyz.Native>(ShiftOpX).MarshalToManaged(),
                    ShiftOpY =  ShiftOpY == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LShiftOpXyz.Native>(ShiftOpY).MarshalToManaged(),
                    ShiftOpZ =  ShiftOpZ == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LShiftOpXyz.Native>(ShiftOpZ).MarshalToManaged(),
                    ShiftOp4 =  ShiftOp4 == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LShiftOpXyz.Native>(ShiftOp4).MarshalToManaged(),
                    ShiftOp5 =  ShiftOp5 == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LShiftOpXyz.Native>(ShiftOp5).MarshalToManaged(),
                    DistOpX =  DistOpX == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LDistOpXyz.Native>(DistOpX).MarshalToManaged(),
                    DistOpY =  DistOpY == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LDistOpXyz.Native>(DistOpY).MarshalToManaged(),
                    DistOpZ =  DistOpZ == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LDistOpXyz.Native>(DistOpZ).MarshalToManaged(),
                    DistOp4 =  DistOp4 == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LDistOpXyz.Native>(DistOp4).MarshalToManaged(),
                    DistOp5 =  DistOp5 == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LDistOpXyz.Native>(DistOp5).MarshalToManaged(),
                    OffsetX =  OffsetX == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LOffsetXyz.Native>(OffsetX).MarshalToManaged(),
                    OffsetY =  OffsetY == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LOffsetXyz.Native>(OffsetY).MarshalToManaged(),
                    OffsetZ =  OffsetZ == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LOffsetXyz.Native>(OffsetZ).MarshalToManaged(),
                    Offset4 =  Offset4 == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LOffsetXyz.Native>(Offset4).MarshalToManaged(),
                    Offset5 =  Offset5 == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LOffsetXyz.Native>(Offset5).MarshalToManaged(),
                    FixNoAxisPtsX =  FixNoAxisPtsX == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LFixNoAxisPtsXyz.Native>(FixNoAxisPtsX).MarshalToManaged(),
                    FixNoAxisPtsY =  FixNoAxisPtsY == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LFixNoAxisPtsXyz.Native>(FixNoAxisPtsY).MarshalToManaged(),
                    FixNoAxisPtsZ =  FixNoAxisPtsZ == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LFixNoAxisPtsXyz.Native>(FixNoAxisPtsZ).MarshalToManaged(),
                    FixNoAxisPts4 =  FixNoAxisPts4 == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LFixNoAxisPtsXyz.Native>(FixNoAxisPts4).MarshalToManaged(),
                    FixNoAxisPts5 =  FixNoAxisPts5 == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LFixNoAxisPtsXyz.Native>(FixNoAxisPts5).MarshalToManaged(),
                    Reserved =  Reserved == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LReserved.Native>(Reserved).MarshalToManaged(),
                    AlignmentByte =  AlignmentByte == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LAlignmentBflw.Native>(AlignmentByte).MarshalToManaged(),
                    AlignmentWord =  AlignmentWord == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LAlignmentBflw.Native>(AlignmentWord).MarshalToManaged(),
                    AlignmentLong =  AlignmentLong == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LAlignmentBflw.Native>(AlignmentLong).MarshalToManaged(),
                    AlignmentInt64 =  AlignmentInt64 == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LAlignmentBflw.Native>(AlignmentInt64).MarshalToManaged(),
                    AlignmentFloat32Ieee =  AlignmentFloat32Ieee == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LAlignmentBflw.Native>(AlignmentFloat32Ieee).MarshalToManaged(),
                    AlignmentFloat64Ieee =  AlignmentFloat64Ieee == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LAlignmentBflw.Native>(AlignmentFloat64Ieee).MarshalToManaged(),
                    AxisRescaleX =  AxisRescaleX == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LAxisRescaleXyz.Native>(AxisRescaleX).MarshalToManaged(),
                    AxisRescaleY =  AxisRescaleY == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LAxisRescaleXyz.Native>(AxisRescaleY).MarshalToManaged(),
                    AxisRescaleZ =  AxisRescaleZ == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LAxisRescaleXyz.Native>(AxisRescaleZ).MarshalToManaged(),
                    AxisRescale4 =  AxisRescale4 == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LAxisRescaleXyz.Native>(AxisRescale4).MarshalToManaged(),
                    AxisRescale5 =  AxisRescale5 == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LAxisRescaleXyz.Native>(AxisRescale5).MarshalToManaged(),
                    NoRescaleX =  NoRescaleX == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LNoRescaleXyz.Native>(NoRescaleX).MarshalToManaged(),
                    NoRescaleY =  NoRescaleY == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LNoRescaleXyz.Native>(NoRescaleY).MarshalToManaged(),
                    NoRescaleZ =  NoRescaleZ == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LNoRescaleXyz.Native>(NoRescaleZ).MarshalToManaged(),
                    NoRescale4 =  NoRescale4 == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LNoRescaleXyz.Native>(NoRescale4).MarshalToManaged(),
                    NoRescale5 =  NoRescale5 == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LNoRescaleXyz.Native>(NoRescale5).MarshalToManaged(),
                    StaticRecordLayout =  Convert.ToBoolean(StaticRecordLayout),
                    StaticAddressOffsets =  Convert.ToBoolean(StaticAddressOffsets),
                    BlockComment =  BlockComment,
                    NameComment =  NameComment,
                    StaticRecordLayoutComment =  StaticRecordLayoutComment,
                    StaticAddressOffsetsComment =  StaticAddressOffsetsComment,
                };
            }  

        }
    }
}
