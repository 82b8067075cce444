/*
 * Left-shift bit count copied from a native record into a managed object.
 */
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LLeftShift
    {
        public uint Bitcount
        {
            get;
            set;
        }

        public string BlockComment
        {
            get;
            set;
        }

        public string BitcountComment
        {
            get;
            set;
        }
        #region Native

        /// <summary>
        /// The uint Bitcount is copied unchanged with no range check, and the two comment strings
        /// follow it under 4-byte packing.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        internal class Native
        {
            internal uint Bitcount;
            internal string BlockComment;
            internal string BitcountComment;

            internal A2LLeftShift MarshalToManaged() =>
                new A2LLeftShift
                {
                    Bitcount = Bitcount,
                    BlockComment = BlockComment,
                    BitcountComment = BitcountComment
                };
        }
        #endregion
    }
}
