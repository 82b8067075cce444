/*
 * Converts a native record holding a position, a data type and their comments into
 * A2LNoRescaleXyz. MarshalToManaged copies the values and turns the ANSI string pointers into
 * managed strings.
 */
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LNoRescaleXyz
    {
        public ushort Position { get; set; }
        public A2LDatatype DataType { get; set; }
        public string BlockComment { get; set; }
        public string PositionComment { get; set; }
        public string DataTypeComment { get; set; }

        /// <summary>
        /// The layout must stay identical to the native struct: Position first, then DataType, then
        /// three string pointers, all packed to two-byte alignment.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 2)]
        internal class Native
        {
            internal ushort Position;
            internal A2LDatatype DataType;
            internal string BlockComment;
            internal string PositionComment;
            internal string DataTypeComment;

            internal A2LNoRescaleXyz MarshalToManaged()
            {
                var result = new A2LNoRescaleXyz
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
