/*
 * Converts a native record holding a position, a data type and their comments into
 * A2LNoAxisPtsXyz. MarshalToManaged builds the result by plain field copies, with no checks.
 */
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LNoAxisPtsXyz
    {
        public ushort Position { get; set; }
        public A2LDatatype DataType { get; set; }
        public string BlockComment { get; set; }
        public string PositionComment { get; set; }
        public string DataTypeComment { get; set; }

        /// <summary>
        /// Pack = 2 places the string pointers on two-byte boundaries. The field order and packing
        /// must stay identical to the native struct, or every string pointer is read from the wrong
        /// offset.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 2)]
        internal class Native
        {
            internal ushort Position;
            internal A2LDatatype DataType;
            internal string BlockComment;
            internal string PositionComment;
            internal string DataTypeComment;

            internal A2LNoAxisPtsXyz MarshalToManaged()
            {
                var result = new A2LNoAxisPtsXyz
                {
                    Position = Position,
                    DataType = DataType,
                    BlockComment = BlockComment,
                    PositionComment = PositionComment,
                    DataTypeComment = DataTypeComment
                };
                return result;
            }
        }
    }
}
