/*
 * Converts a native record holding a position, a data type and their comments into A2LOffsetXyz.
 * MarshalToManaged copies each field straight across, with no checks.
 */
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LOffsetXyz
    {
        public ushort Position { get; set; }
        public A2LDatatype DataType { get; set; }
        public string BlockComment { get; set; }
        public string PositionComment { get; set; }
        public string DataTypeComment { get; set; }

        /// <summary>
        /// The field order and Pack = 2 must match the native struct, because the three string
        /// pointers are found by these offsets alone.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 2)]
        internal class Native
        {
            internal ushort Position;
            internal A2LDatatype DataType;
            internal string BlockComment;
            internal string PositionComment;
            internal string DataTypeComment;

            internal A2LOffsetXyz MarshalToManaged()
            {
                var result = new A2LOffsetXyz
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
