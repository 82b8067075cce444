/*
 * Holds a COMPU_TAB entry: a numeric conversion table with an optional default value, an optional
 * numeric default and the head of a chain of value pairs. Native mirrors the unmanaged struct with
 * two-byte packing, and MarshalToManaged trims the inline long identifier and follows each nonzero
 * pointer into its Native class. The whole pair chain is built through A2LCompuTabVal.
 */
using System;
using System.Runtime.InteropServices;
using torneTec.Common.A2LParserWrapper.Constants;

namespace torneTec.Common.A2LParserWrapper.Model
{
    /// <summary>
    /// Data structure for the COMPU_TAB keyword.
    /// </summary>
    public class A2LCompuTab
    {
        public string Name { get; set; }

        public string LongIdentifier { get; set; }

        public A2LConversType ConversType { get; set; }

        /// <summary>
        /// Taken as stored; nothing here compares it with the number of nodes actually reachable
        /// through Val.
        /// </summary>
        public ushort NumberValuePairs { get; set; }

        public A2LDefaultValue DefaultValue { get; set; }

        public A2LDefaultValueNumeric DefaultValueNumeric { get; set; }

        public A2LCompuTabVal Val { get; set; }

        public string BlockComment { get; set; }

        public string NameComment { get; set; }

        public string LongIdentifierComment { get; set; }

        public string ConversTypeComment { get; set; }

        public string NumberValuePairsComment { get; set; }

        /// <summary>
        /// With Pack = 2, the DefaultValue pointer begins two bytes after NumberValuePairs begins
        /// instead of at an eight-byte boundary; the native struct must use the same packing or
        /// every later field is misread.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 2)]
        internal class Native
        {
            internal string Name;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            internal char[] LongIdentifier;

            internal A2LConversType ConversType;

            /// <summary>
            /// Two-byte unsigned count, range 0 to 65535.
            /// </summary>
            internal ushort NumberValuePairs;

            internal IntPtr DefaultValue;

            internal IntPtr DefaultValueNumeric;

            /// <summary>
            /// Points to the first A2LCompuTabVal node; the remaining nodes are reached through
            /// each node's Next pointer.
            /// </summary>
            internal IntPtr Val;

            internal string BlockComment;

            internal string NameComment;

            internal string LongIdentifierComment;

            internal string ConversTypeComment;

            internal string NumberValuePairsComment;

            internal A2LCompuTab MarshalToManaged()
            {
                A2LCompuTab compuTab = new A2LCompuTab();

                compuTab.Name = Name;
                // Only trailing zeros are removed, so "TAB_1" followed by zeros becomes "TAB_1".
                compuTab.LongIdentifier = new string(LongIdentifier).TrimEnd('\0');
                compuTab.ConversType = ConversType;
                compuTab.NumberValuePairs = NumberValuePairs;
                compuTab.DefaultValue =
                    (DefaultValue == IntPtr.Zero)
                        ? null
                        : Marshal.PtrToStructure<A2LDefaultValue.Native>(DefaultValue).MarshalToManaged();
                compuTab.DefaultValueNumeric =
                    (DefaultValueNumeric == IntPtr.Zero)
                        ? null
                        : Marshal.PtrToStructure<A2LDefaultValueNumeric.Native>(DefaultValueNumeric)
                        .MarshalToManaged();
                // Converting the first node converts the whole chain, because each node marshals
                // its own Next.
                compuTab.Val =
                    (Val == IntPtr.Zero) ? null : Marshal.PtrToStructure<A2LCompuTabVal.Native>(Val).MarshalToManaged();
                compuTab.BlockComment = this.BlockComment;
                compuTab.NameComment = this.NameComment;
                compuTab.LongIdentifierComment = this.LongIdentifierComment;
                compuTab.ConversTypeComment = this.ConversTypeComment;
                compuTab.NumberValuePairsComment = this.NumberValuePairsComment;
                return compuTab;
            }
        }
    }
}
