/*
 * Converts a chain of native variant criterion records into linked A2LVarCriterion objects. Each
 * node copies its name and comments, trims its fixed long identifier buffer, and recursively
 * converts its value list, measurement and selection characteristic children. It then follows Next
 * to the following criterion.
 */
using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LVarCriterion
    {
        #region Properties

        public string Name { get; set; }
        public string LongIdentifier { get; set; }
        public A2LIdList Value { get; set; }
        public A2LVarMeasurement VarMeasurement { get; set; }
        public A2LVarSelectionCharacteristic VarSelectionCharacteristic { get; set; }
        public A2LVarCriterion Next { get; set; }
        public string BlockComment { get; set; }
        public string NameComment { get; set; }
        public string LongIdentifierComment { get; set; }

        #endregion

        #region Type Specific

        /// <summary>
        /// Pack = 8 and the field order must match the native record. The 256-character buffer sits
        /// inline between Name and the pointer fields.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        internal class Native
        {
            #region Properties

            internal string Name;
            /// <summary>
            /// Inline buffer of 256 characters, not a pointer; trailing NULs pad the unused space.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            internal char[] LongIdentifier;
            /// <summary>
            /// Pointer to an id list of the criterion's values, or zero when there is none.
            /// </summary>
            internal IntPtr Value;
            internal IntPtr VarMeasurement;
            internal IntPtr VarSelectionCharacteristic;
            /// <summary>
            /// Next criterion in the chain, or zero at the end.
            /// </summary>
            internal IntPtr Next;
            internal string BlockComment;
            internal string NameComment;
            internal string LongIdentifierComment;

            #endregion

            /// <summary>
            /// Builds one node and recursively converts every non-zero child pointer, including
            /// Next. Converting the first criterion copies the whole chain.
            /// </summary>
            internal A2LVarCriterion MarshalToManaged()
            {
                A2LVarCriterion a2lVarCrit = new A2LVarCriterion();

                a2lVarCrit.Name = this.Name;
                // The 256-character buffer becomes a string and loses its NUL padding, e.g.
                // "Gearbox" plus 249 NULs gives "Gearbox".
                a2lVarCrit.LongIdentifier = (new string(this.LongIdentifier)).TrimEnd('\0');
                a2lVarCrit.Value = this.Value != IntPtr.Zero ? ((A2LIdList.Native)Marshal.PtrToStructure(Value, typeof(A2LIdList.Native))).MarshalToManaged() : null;
                a2lVarCrit.VarMeasurement = this.VarMeasurement != IntPtr.Zero ? ((A2LVarMeasurement.Native)Marshal.PtrToStructure(VarMeasurement, typeof(A2LVarMeasurement.Native))).MarshalToManaged() : null;
                a2lVarCrit.VarSelectionCharacteristic = this.VarSelectionCharacteristic != IntPtr.Zero ? ((A2LVarSelectionCharacteristic.Native)Marshal.PtrToStructure(VarSelectionCharacteristic, typeof(A2LVarSelectionCharacteristic.Native))).MarshalToManaged() : null;
                a2lVarCrit.Next = this.Next != IntPtr.Zero ? ((A2LVarCriterion.Native)Marshal.PtrToStructure(Next, typeof(A2LVarCriterion.Native))).MarshalToManaged() : null;
                a2lVarCrit.BlockComment = this.BlockComment;
                a2lVarCrit.NameComment = this.NameComment;
                a2lVarCrit.LongIdentifierComment = this.LongIdentifierComment;

                return a2lVarCrit;
            }
        }

        #endregion
    }
}
