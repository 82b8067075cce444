/*
 * Converts a small fixed-layout record of a position, data type, index order and addressing mode,
 * plus comment strings, from native memory into a managed object. The record has no pointers to
 * other blocks, so conversion is a flat field copy.
 */
namespace torneTec.Common.A2LParserWrapper.Model
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Managed form of the record. The enum properties are copied as raw values, so a value outside
    /// the declared enum members still passes through unchanged.
    /// </summary>
    public class A2LAxisPtsXyz
    {
        public ushort Position { get; set; }
        public A2LDatatype DataType { get; set; }
        public A2LIndexOrder IndexIncr { get; set; }
        public A2LAddrType Addressing { get; set; }

        public string BlockComment { get; set; }
        public string PositionComment { get; set; }
        public string DataTypeComment { get; set; }
        public string IndexIncrComment { get; set; }
        public string AddressingComment { get; set; }

        /// <summary>
        /// Pack = 2 caps field alignment at 2 bytes. The unmanaged struct must use the same order
        /// and packing.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 2)]
        internal class Native
        {
            /// <summary>
            /// Unsigned 16-bit value, copied as is in the range 0 to 65535.
            /// </summary>
            internal ushort Position;
            internal A2LDatatype DataType;
            internal A2LIndexOrder IndexIncr;
            internal A2LAddrType Addressing;

            [MarshalAs(UnmanagedType.LPStr)] internal string BlockComment;
            [MarshalAs(UnmanagedType.LPStr)] internal string PositionComment;
            [MarshalAs(UnmanagedType.LPStr)] internal string DataTypeComment;
            [MarshalAs(UnmanagedType.LPStr)] internal string IndexIncrComment;
            [MarshalAs(UnmanagedType.LPStr)] internal string AddressingComment;

            internal A2LAxisPtsXyz MarshalToManaged()
            {
                return new A2LAxisPtsXyz
                {
                    Position          = this.Position,
                    DataType          = this.DataType,
                    IndexIncr         = this.IndexIncr,
                    Addressing        = this.Addressing,
                    BlockComment      = this.BlockComment,
                    PositionComment   = this.PositionComment,
                    DataTypeComment   = this.DataTypeComment,
                    IndexIncrComment  = this.IndexIncrComment,
                    AddressingComment = this.AddressingComment
                };
            }
        }
    }
}
