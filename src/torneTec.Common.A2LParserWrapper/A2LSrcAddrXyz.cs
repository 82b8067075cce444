/*
 * Holds a position and data type for one SrcAddr entry, copied field by field from the native
 * struct by MarshalToManaged. A2LRecordLayout uses this type for its X, Y, Z, 4 and 5 entries.
 */
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LSrcAddrXyz
    {
        public ushort Position { get; set; }
        public A2LDatatype DataType { get; set; }
        public string BlockComment { get; set; }
        public string PositionComment { get; set; }
        public string DataTypeComment { get; set; }

        /// <summary>
        /// Pack = 2 limits alignment to 2 bytes, so the string pointers after Position and DataType
        /// are aligned to at most 2 bytes rather than to pointer size; the native struct must be
        /// packed alike.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 2)]
        internal class Native
        {
            internal ushort Position;
            internal A2LDatatype DataType;
            internal string BlockComment;
            internal string PositionComment;
            internal string DataTypeComment;

            internal A2LSrcAddrXyz MarshalToManaged()
            {
                return new A2LSrcAddrXyz
                {
                    Position =  Position,
                    DataType =  DataType,
                    BlockComment =  BlockComment,
                    PositionComment =  PositionComment,
                    DataTypeComment =  DataTypeComment,
                };
            }  

        }
    }
}
