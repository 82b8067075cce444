/*
 * Converts a native linked chain of overwrite records into managed objects. Native mirrors one
 * node. MarshalToManaged copies the name and axis number, converts each non-zero optional block
 * pointer through that block's Native class, and follows Next by converting the next node the same
 * way. The result is a managed chain with the same length and order, and each node holds its own
 * copies of the data.
 */
using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LOverwrite
    {
        public string Name { get; set; }
        public ushort AxisNumber { get; set; }
        public A2LConversion Conversion { get; set; }
        public A2LExtendedLimits ExtendedLimits { get; set; }
        public A2LFormat Format { get; set; }
        public A2LInputQuantity InputQuantity { get; set; }
        public A2LLimits Limits { get; set; }
        public A2LMonotonyBlock Monotony { get; set; }
        public A2LPhysUnit PhysUnit { get; set; }
        /// <summary>
        /// This is the following overwrite in the same chain, and null marks the last node.
        /// </summary>
        public A2LOverwrite Next { get; set; }
        public string BlockComment { get; set; }
        public string NameComment { get; set; }
        public string AxisNumberComment { get; set; }

        /// <summary>
        /// Pack = 2 lets the pointers follow AxisNumber without padding. In a 64-bit process Name
        /// sits at 0, AxisNumber at 8 and Conversion at 10, and the native struct must use the same
        /// layout.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 2)]
        internal class Native
        {
            internal string Name;
            internal ushort AxisNumber;
            internal IntPtr Conversion;
            internal IntPtr ExtendedLimits;
            internal IntPtr Format;
            internal IntPtr InputQuantity;
            internal IntPtr Limits;
            /// <summary>
            /// This points to a whole monotony block struct, which is converted through
            /// A2LMonotonyBlock.Native, not to a bare monotony value.
            /// </summary>
            internal IntPtr Monotony;
            internal IntPtr PhysUnit;
            internal IntPtr Next;
            internal string BlockComment;
            internal string NameComment;
            internal string AxisNumberComment;

            /// <summary>
            /// Conversion goes one level deeper for each Next link, so a chain of n nodes makes n
            /// nested conversions of A2LOverwrite.Native.
            /// </summary>
            internal A2LOverwrite MarshalToManaged()
            {
                var result = new A2LOverwrite
                {
                    Name = Name,
                    AxisNumber = AxisNumber,
                    Conversion = Conversion == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LConversion.Native>(Conversion).MarshalToManaged(),
                    ExtendedLimits = ExtendedLimits == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LExtendedLimits.Native>(ExtendedLimits).MarshalToManaged(),
                    Format = Format == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LFormat.Native>(Format).MarshalToManaged(),
                    InputQuantity = InputQuantity == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LInputQuantity.Native>(InputQuantity).MarshalToManaged(),
                    Limits = Limits == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LLimits.Native>(Limits).MarshalToManaged(),
                    Monotony = Monotony == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LMonotonyBlock.Native>(Monotony).MarshalToManaged(),
                    PhysUnit = PhysUnit == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LPhysUnit.Native>(PhysUnit).MarshalToManaged(),
                    Next = Next == IntPtr.Zero ? null : Marshal.PtrToStructure<A2LOverwrite.Native>(Next).MarshalToManaged(),
                    BlockComment = BlockComment,
                    NameComment = NameComment,
                    AxisNumberComment = AxisNumberComment
                };
                return result;
            }
        }
    }
}
