/*
 * Converts a native variant selection characteristic record, a name and two comment strings, into
 * an A2LVarSelectionCharacteristic by copying fields.
 */
using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LVarSelectionCharacteristic
    {
        #region Properties

        public string Name { get; set; }
        public string BlockComment { get; set; }
        public string NameComment { get; set; }
        
        #endregion

        #region Type Specific

        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        internal class Native
        {
            #region Properties

            internal string Name;
            internal string BlockComment;
            internal string NameComment;
            
            #endregion

            /// <summary>
            /// Plain copy; the record has no child pointers or inline buffers.
            /// </summary>
            internal A2LVarSelectionCharacteristic MarshalToManaged()
            {
                return new A2LVarSelectionCharacteristic
                {
                    Name = this.Name,
                    BlockComment = this.BlockComment,
                    NameComment = this.NameComment
                };
            }
        }

        #endregion
    }
}
