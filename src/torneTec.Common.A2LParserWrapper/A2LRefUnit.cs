/*
 * Converts a native unit reference into a managed one. It keeps the unit name and, when the native
 * side supplied one, the referenced A2LUnit object.
 */
using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LRefUnit
    {
        public string Unit { get; set; }
        /// <summary>
        /// Null when the native UnitObject pointer was zero, so Unit can carry a name while
        /// UnitObject stays null.
        /// </summary>
        public A2LUnit UnitObject { get; set; }
        public string BlockComment { get; set; }
        public string UnitComment { get; set; }

        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        internal class Native
        {
            internal string Unit;
            internal IntPtr UnitObject;
            internal string BlockComment;
            internal string UnitComment;

            /// <summary>
            /// Copies the strings and, for a non-zero UnitObject, reads the pointed-to
            /// A2LUnit.Native and converts it in turn.
            /// </summary>
            internal A2LRefUnit MarshalToManaged()
            {
                return new A2LRefUnit
                {
                    Unit =  Unit,
                    UnitObject =  UnitObject == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LUnit.Native>(UnitObject).MarshalToManaged(),
                    BlockComment =  BlockComment,
                    UnitComment =  UnitComment,
                };
            }  

        }
    }
}
