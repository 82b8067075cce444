/*
 * Converts a chain of native variant characteristic records into linked A2LVarCharacteristic
 * objects. Each node brings along its criterion name list and its address chain, both converted
 * from their own pointers. Following Next recursively converts every later node.
 */
using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.A2LParserWrapper.Model
{
    public class A2LVarCharacteristic
    {
        #region Properties

        public string Name { get; set; }
        public A2LIdList CriterionName { get; set; }
        public A2LVarAddress VarAddress { get; set; }
        public A2LVarCharacteristic Next { get; set; }
        public string BlockComment { get; set; }
        public string NameComment { get; set; }

        #endregion

        #region Type Specific

        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        internal class Native
        {
            #region Properties

            internal string Name;
            /// <summary>
            /// Pointer to an id list record; zero gives a null CriterionName.
            /// </summary>
            internal IntPtr CriterionName;
            internal IntPtr VarAddress;
            /// <summary>
            /// Next node of the chain, or zero at its end. Converting the head therefore converts
            /// the entire chain.
            /// </summary>
            internal IntPtr Next;
            internal string BlockComment;
            internal string NameComment;

            #endregion

            /// <summary>
            /// Converts the children first and then recurses into Next, so recursion depth equals
            /// the number of nodes that follow.
            /// </summary>
            internal A2LVarCharacteristic MarshalToManaged()
            {
                return new A2LVarCharacteristic
                {
                    Name = this.Name,
                    CriterionName = this.CriterionName != IntPtr.Zero ? ((A2LIdList.Native)Marshal.PtrToStructure(CriterionName, typeof(A2LIdList.Native))).MarshalToManaged() : null,
                    VarAddress = this.VarAddress != IntPtr.Zero ? ((A2LVarAddress.Native)Marshal.PtrToStructure(VarAddress, typeof(A2LVarAddress.Native))).MarshalToManaged() : null,
                    Next = this.Next != IntPtr.Zero ? ((A2LVarCharacteristic.Native)Marshal.PtrToStructure(Next, typeof(A2LVarCharacteristic.Native))).MarshalToManaged() : null,
                    BlockComment = this.BlockComment,
                    NameComment = this.NameComment
                };
            }
        }

        #endregion
    }
}
