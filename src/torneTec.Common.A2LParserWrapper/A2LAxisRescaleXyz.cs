/*
 * Converts a rescale-axis record from native memory into a managed object. The record holds a
 * position, data type, maximum pair count, index order and addressing mode, with a comment string
 * for each. It contains no nested pointers, so MarshalToManaged only copies fields and strings.
 */
namespace torneTec.Common.A2LParserWrapper.Model
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Managed form of the record. Enum values are copied without range checks.
    /// </summary>
    public class A2LAxisRescaleXyz
    {
        public ushort Position { get; set; }
        public A2LDatatype DataType { get; set; }
        /// <summary>
        /// Copied unchanged from a native 16-bit field, so at most 65535 pairs can be expressed.
        /// </summary>
        public ushort MaxNumberOfRescalePairs { get; set; }
        public A2LIndexOrder IndexIncr { get; set; }
        public A2LAddrType Addressing { get; set; }

        public string BlockComment { get; set; }
        public string PositionComment { get; set; }
        public string DataTypeComment { get; set; }
        public string MaxNumberOfRescalePairsComment { get; set; }
        public string IndexIncrComment { get; set; }
        public string AddressingComment { get; set; }

        /// <summary>
        /// Pack = 2 keeps the 16-bit field after DataType on a 2-byte boundary. The field order
        /// must match the unmanaged struct for the offsets to line up.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 2)]
        internal class Native
        {
            internal ushort Position;
            internal A2LDatatype DataType;
            /// <summary>
            /// Sits between two enum fields. Moving it changes the offset of every later field.
            /// </summary>
            internal ushort MaxNumberOfRescalePairs;
            internal A2LIndexOrder IndexIncr;
            internal A2LAddrType Addressing;

            [MarshalAs(UnmanagedType.LPStr)] internal string BlockComment;
            [MarshalAs(UnmanagedType.LPStr)] internal string PositionComment;
            [MarshalAs(UnmanagedType.LPStr)] internal string DataTypeComment;
            [MarshalAs(UnmanagedType.LPStr)] internal string MaxNumberOfRescalePairsComment;
            [MarshalAs(UnmanagedType.LPStr)] internal string IndexIncrComment;
            [MarshalAs(UnmanagedType.LPStr)] internal string AddressingComment;
            
            internal A2LAxisRescaleXyz MarshalToManaged()
            {
                return new A2LAxisRescaleXyz
                {
                    Position                  = this.Position,
                    DataType                  = this.DataType,
                    MaxNumberOfRescalePairs   = this.MaxNumberOfRescalePairs,
                    IndexIncr                 = this.IndexIncr,
                    Addressing                = this.Addressing,
                    BlockComment              = this.BlockComment,
                    PositionComment           = this.PositionComment,
                    DataTypeComment           = this.DataTypeComment,
                    MaxNumberOfRescalePairsComment = this.MaxNumberOfRescalePairsComment,
                    IndexIncrComment          = this.IndexIncrComment,
                    AddressingComment         = this.AddressingComment
                };
            }
        }
    }
}
