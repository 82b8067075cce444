/*
 * Layout block holding the index mode, copied from a native record that contains only the enum
 * value and two comment strings.
 */
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LLayout
    {
        public A2LIndexMode IndexMode { get; set; }

        public string BlockComment { get; set; }

        public string IndexModeComment { get; set; }
        #region Native

        /// <summary>
        /// Packing of 4 must match the native record. The enum is copied as is, so a value the enum
        /// does not name passes through unchanged.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        internal class Native
        {
            internal A2LIndexMode IndexMode;
            internal string BlockComment;
            internal string IndexModeComment;

            internal A2LLayout MarshalToManaged() =>
                new A2LLayout
                {
                    IndexMode = IndexMode,
                    BlockComment = BlockComment,
                    IndexModeComment = IndexModeComment
                };
        }
        #endregion
    }
}
