/*
 * Holds a default display string and its optional comments. Every string here is a pointer that
 * the marshaler copies into a managed string when the Native mirror is read, and MarshalToManaged
 * only transfers the fields.
 */
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LDefaultValue
    {
        public string DisplayString { get; set; }

        public string? BlockComment { get; set; }

        public string? DisplayStringComment { get; set; }

        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        internal class Native
        {
            /// <summary>
            /// A null native pointer becomes a null string, even though the property is declared
            /// non-nullable.
            /// </summary>
            [MarshalAs(UnmanagedType.LPStr)]
            public string DisplayString;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? BlockComment;
            [MarshalAs(UnmanagedType.LPStr)]
            public string? DisplayStringComment;

            public A2LDefaultValue MarshalToManaged()
            {
                return new A2LDefaultValue()
                {
                    DisplayString = DisplayString,
                    BlockComment = BlockComment,
                    DisplayStringComment = DisplayStringComment
                };
            }
        }
    }
}
