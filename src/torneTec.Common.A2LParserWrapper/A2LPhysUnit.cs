/*
 * Converts a native physical unit record, which is made of three string pointers, into
 * A2LPhysUnit, and MarshalToManaged copies each field one to one.
 */
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LPhysUnit
    {
        public string Unit { get; set; }
        public string BlockComment { get; set; }
        public string UnitComment { get; set; }

        /// <summary>
        /// With Pack = 8 and only pointer-sized fields there is no padding, and each ANSI pointer
        /// is marshalled into a new managed string.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 8)]
        internal class Native
        {
            internal string Unit;
            internal string BlockComment;
            internal string UnitComment;

            internal A2LPhysUnit MarshalToManaged()
            {
                var result = new A2LPhysUnit
                {
                    Unit = Unit,
                    BlockComment = BlockComment,
                    UnitComment = UnitComment
                };
                return result;
            }
        }
    }
}
