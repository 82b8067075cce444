/*
 * Position and data type of an identification entry, copied field by field from a native record.
 * The only strings to read are the comments, and no sub-block pointers need to be followed.
 */
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LIdentification
    {
        public ushort Position { get; set; }

        public A2LDatatype DataType { get; set; }

        public string BlockComment { get; set; }

        public string PositionComment { get; set; }

        public string DataTypeComment { get; set; }
        #region Native

        /// <summary>
        /// Packing of 2 caps alignment at 2 bytes, so the fields after the ushort Position are not
        /// padded out to 4 or 8. The native record must be packed the same way.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 2)]
        internal class Native
        {
            internal ushort Position;
            internal A2LDatatype DataType;
            internal string BlockComment;
            internal string PositionComment;
            internal string DataTypeComment;

            internal A2LIdentification MarshalToManaged() =>
                new A2LIdentification
                {
                    Position = Position,
                    DataType = DataType,
                    BlockComment = BlockComment,
                    PositionComment = PositionComment,
                    DataTypeComment = DataTypeComment
                };
        }
        #endregion
    }
}
