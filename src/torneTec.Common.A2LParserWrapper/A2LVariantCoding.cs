/*
 * Converts the root native variant coding record into an A2LVariantCoding. Each of its five child
 * pointers leads to a separator, naming, criterion chain, forbidden combination chain or
 * characteristic chain, and each is converted through that type's MarshalToManaged. Converting
 * this root therefore copies every variant coding list reachable from it.
 */
using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    /// <summary>
    /// Root of the variant coding data. Any child property is null when its native pointer was
    /// zero.
    /// </summary>
    public class A2LVariantCoding
    {
        #region Properties

        public A2LVarSeparator VarSeparator { get; set; }
        public A2LVarNaming VarNaming { get; set; }
        public A2LVarCriterion VarCriterion { get; set; }
        public A2LVarForbiddenComb VarForbiddenComb { get; set; }
        public A2LVarCharacteristic VarCharacteristic { get; set; }
        public string BlockComment { get; set; }

        #endregion

        #region Type Specific

        /// <summary>
        /// Five IntPtr fields followed by one string pointer; their order and Pack = 8 must match
        /// the native record.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        internal class Native
        {
            #region Properties

            internal IntPtr VarSeparator;
            internal IntPtr VarNaming;
            internal IntPtr VarCriterion;
            internal IntPtr VarForbiddenComb;
            internal IntPtr VarCharacteristic;
            internal string BlockComment;

            #endregion

            /// <summary>
            /// Resolves each child pointer independently, and the list-typed children recurse
            /// through their own Next chains.
            /// </summary>
            internal A2LVariantCoding MarshalToManaged()
            {
                return new A2LVariantCoding
                {                    
                    VarSeparator = this.VarSeparator != IntPtr.Zero ? ((A2LVarSeparator.Native)Marshal.PtrToStructure(VarSeparator, typeof(A2LVarSeparator.Native))).MarshalToManaged() : null,
                    VarNaming = this.VarNaming != IntPtr.Zero ? ((A2LVarNaming.Native)Marshal.PtrToStructure(VarNaming, typeof(A2LVarNaming.Native))).MarshalToManaged() : null,
                    VarCriterion = this.VarCriterion != IntPtr.Zero ? ((A2LVarCriterion.Native)Marshal.PtrToStructure(VarCriterion, typeof(A2LVarCriterion.Native))).MarshalToManaged() : null,
                    VarForbiddenComb = this.VarForbiddenComb != IntPtr.Zero ? ((A2LVarForbiddenComb.Native)Marshal.PtrToStructure(VarForbiddenComb, typeof(A2LVarForbiddenComb.Native))).MarshalToManaged() : null,
                    VarCharacteristic = this.VarCharacteristic != IntPtr.Zero ? ((A2LVarCharacteristic.Native)Marshal.PtrToStructure(VarCharacteristic, typeof(A2LVarCharacteristic.Native))).MarshalToManaged() : null,
                    BlockComment = this.BlockComment
                };
            }
        }

        #endregion
    }
}
