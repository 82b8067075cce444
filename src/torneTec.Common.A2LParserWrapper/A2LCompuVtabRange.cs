/*
 * Holds a COMPU_VTAB_RANGE entry: a default value and the head of a chain of range entries. Unlike
 * the other table types, its native struct carries LongIdentifier as a string pointer rather than
 * an inline buffer, so MarshalToManaged assigns every string directly and only follows the
 * DefaultValue and Val pointers.
 */
using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LCompuVtabRange
    {
        public string Name { get; set; }

        public string LongIdentifier { get; set; }

        public ushort NumberValueTriples { get; set; }

        public A2LDefaultValue DefaultValue { get; set; }

        public A2LCompuVtabRangeVal Val { get; set; }

        public string BlockComment { get; set; }

        public string NameComment { get; set; }

        public string LongIdentifierComment { get; set; }

        public string NumberValueTriplesComment { get; set; }

        /// <summary>
        /// Pack = 2 places DefaultValue directly after the two-byte NumberValueTriples, matching a
        /// native struct packed to two bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 2)]
        internal class Native
        {
            internal string Name;

            /// <summary>
            /// A pointer-marshalled string here, not a 256-character buffer, so no trimming is
            /// needed and the layout is shorter than in A2LCompuVtab.
            /// </summary>
            internal string LongIdentifier;

            internal ushort NumberValueTriples;

            internal IntPtr DefaultValue;

            /// <summary>
            /// Head of the A2LCompuVtabRangeVal chain; a zero pointer leaves Val null.
            /// </summary>
            internal IntPtr Val;

            internal string BlockComment;

            internal string NameComment;

            internal string LongIdentifierComment;

            internal string NumberValueTriplesComment;

            internal A2LCompuVtabRange MarshalToManaged()
            {
                return new A2LCompuVtabRange
                {
                    Name = Name,
                    LongIdentifier = LongIdentifier,
                    NumberValueTriples = NumberValueTriples,
                    DefaultValue =
                        (DefaultValue == IntPtr.Zero)
                            ? null
                            : Marshal.PtrToStructure<A2LDefaultValue.Native>(DefaultValue).MarshalToManaged(),
                    Val =
                        (Val == IntPtr.Zero)
                            ? null
                            : Marshal.PtrToStructure<A2LCompuVtabRangeVal.Native>(Val).MarshalToManaged(),
                    BlockComment = BlockComment,
                    NameComment = NameComment,
                    LongIdentifierComment = LongIdentifierComment,
                    NumberValueTriplesComment = NumberValueTriplesComment,
                };
            }
        }
    }
}
