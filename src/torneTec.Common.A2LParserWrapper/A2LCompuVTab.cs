/*
 * Holds a COMPU_VTAB entry: a verbal conversion table with an optional default value and the head
 * of a chain of value entries. Native mirrors the unmanaged struct with two-byte packing, and
 * MarshalToManaged trims the inline long identifier and follows the DefaultValue and Val pointers
 * into their Native classes. It has the same shape as A2LCompuTab but without a numeric default.
 */
using System;
using System.Runtime.InteropServices;
using torneTec.Common.A2LParserWrapper.Constants;

namespace torneTec.Common.A2LParserWrapper.Model
{
    /// <summary>
    /// Data structure for the COMPU_VTAB keyword.
    /// </summary>
    public class A2LCompuVtab
    {
        public string Name { get; set; }

        public string LongIdentifier { get; set; }

        public A2LConversType ConversType { get; set; }

        public ushort NumberValuePairs { get; set; }

        public A2LDefaultValue DefaultValue { get; set; }

        public A2LCompuVtabVal Val { get; set; }

        public string BlockComment { get; set; }

        public string NameComment { get; set; }

        public string LongIdentifierComment { get; set; }

        public string ConversTypeComment { get; set; }

        public string NumberValuePairsComment { get; set; }

        /// <summary>
        /// Pack = 2 places DefaultValue directly after the two-byte NumberValuePairs with no
        /// padding; the native struct must be packed the same way.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 2)]
        internal class Native
        {
            internal string Name;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            internal char[] LongIdentifier;

            internal A2LConversType ConversType;

            internal ushort NumberValuePairs;

            internal IntPtr DefaultValue;

            /// <summary>
            /// Head of the A2LCompuVtabVal chain; null when zero.
            /// </summary>
            internal IntPtr Val;

            internal string BlockComment;

            internal string NameComment;

            internal string LongIdentifierComment;

            internal string ConversTypeComment;

            internal string NumberValuePairsComment;

            internal A2LCompuVtab MarshalToManaged()
            {
                A2LCompuVtab vTab = new A2LCompuVtab();
                vTab.Name = Name;
                // Trailing zero padding of the 256-character buffer is removed; text before it is
                // kept as is.
                vTab.LongIdentifier = new string(LongIdentifier).TrimEnd('\0');
                vTab.ConversType = ConversType;
                // Taken as stored, without checking it against the entries reachable through Val.
                vTab.NumberValuePairs = NumberValuePairs;
                vTab.DefaultValue =
                    (DefaultValue == IntPtr.Zero)
                        ? null
                        : Marshal.PtrToStructure<A2LDefaultValue.Native>(DefaultValue).MarshalToManaged();
                vTab.Val =
                    (Val == IntPtr.Zero)
                        ? null
                        : Marshal.PtrToStructure<A2LCompuVtabVal.Native>(Val).MarshalToManaged();
                vTab.BlockComment = this.BlockComment;
                vTab.NameComment = this.NameComment;
                vTab.LongIdentifierComment = this.LongIdentifierComment;
                vTab.ConversTypeComment = this.ConversTypeComment;
                vTab.NumberValuePairsComment = this.NumberValuePairsComment;
                return vTab;
            }
        }
    }
}
