/*
 * Pairs a tree node with a string value as a read-only record. DebuggerDisplay shows that string
 * in the debugger.
 */
using System.Diagnostics;
using torneTec.Common.GUI.VirtualTreeListControlInterfaces.TreeDataStructure;

namespace torneTec.Common.GUI.VirtualTreeListControlInterfaces.Utils
{
    //-----------------------------------------

    /// <summary>
    /// 
    /// </summary>
    /// <typeparam name="T"></typeparam>
    [DebuggerDisplay("Value = {Value}")]
    internal struct FastStringRow<T>
    {
        /// <summary>
        /// Both fields are readonly and set only in the constructor, so a row never changes after
        /// it is built.
        /// </summary>
        public readonly Node<T> Item;
        public readonly string Value;

        //--------------------------
        // constructor of class FastStringRow

        /// <summary>
        /// 
        /// </summary>
        /// <param name="item"></param>
        /// <param name="value"></param>
        public FastStringRow(Node<T> item, string value)
        {
            this.Item = item;
            this.Value = value;
        }
    }
}
