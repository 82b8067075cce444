/*
 * Holds a position, a data type, an index mode and an address type, each with its own optional
 * comment, plus a block comment. The Native mirror reads the unmanaged struct, and
 * MarshalToManaged copies all nine fields into a new object without interpreting them.
 */
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{

    public class A2LFncValues
    {
        public ushort Position { get; set; }

        public A2LDatatype DataType { get; set; }

        public A2LIndexMode IndexMode { get; set; }

        public A2LAddrType AddressType { get; set; }

        public string? BlockComment { get; set; }

        public string? PositionComment { get; set; }

        public string? DataTypeComment { get; set; }

        public string? IndexModeComment { get; set; }

        public string? AddressTypeComment { get; set; }

        /// <summary>
        /// Pack 2 caps every field's alignment at two bytes, so the three enums and the comment
        /// pointers follow the ushort with no wider padding. The enums must match the native field
        /// sizes, or each later field is read from the wrong offset.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 2)]
        internal class Native
        {
            public ushort Position;
            public A2LDatatype DataType;
            public A2LIndexMode IndexMode;
            public A2LAddrType AddressType;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? BlockComment;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? PositionComment;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? DataTypeComment;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? IndexModeComment;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? AddressTypeComment;

            public A2LFncValues MarshalToManaged()
            {
                return new A2LFncValues()
                {
                    Position = Position,
                    DataType = DataType,
                    IndexMode = IndexMode,
                    AddressType = AddressType,
                    BlockComment = BlockComment,
                    PositionComment = PositionComment,
                    DataTypeComment = DataTypeComment,
                    IndexModeComment = IndexModeComment,
                    AddressTypeComment = AddressTypeComment
                };
            }
        }
    }
}
