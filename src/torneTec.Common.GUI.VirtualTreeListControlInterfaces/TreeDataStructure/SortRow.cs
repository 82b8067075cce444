using System;
using System.Diagnostics;
using System.Collections.Generic;
using torneTec.Common.GUI.VirtualTreeListControlInterfaces.ColumnModel;

namespace torneTec.Common.GUI.VirtualTreeListControlInterfaces.TreeDataStructure
{
    /// <summary>
    /// 
    /// </summary>
    /// <typeparam name="T"></typeparam>
    [DebuggerDisplay("Value = {Value}")]
    internal struct SortRow<T> : IComparable<SortRow<T>>
    {
        internal readonly Node<T> Item;
        internal readonly IComparable Value;
        /// <summary>
        /// The shared comparer decides the order; Value holds a key taken in advance so that
        /// sorting does not read it again.
        /// </summary>
        private readonly BasePropertyComparer<T> comparer;

        //--------------------------
        // constructor of class SortRow

        /// <summary>
		/// 
		/// </summary>
		/// <param name="item"></param>
		/// <param name="comparer"></param>
		/// <param name="value"></param>
		public SortRow(Node<T> item, BasePropertyComparer<T> comparer, IComparable value)
        {
            this.Item = item;
            this.comparer = comparer;
            this.Value = value;
        }

		/// <summary>
		/// Compares the current object with another object of the same type.
		/// </summary>
		/// <param name="other">An object to compare with this object.</param>
		/// <returns>
		/// A value that indicates the relative order of the objects being compared. The return value has the following meanings: Value Meaning Less than zero This object is less than the <paramref name="other" /> parameter.Zero This object is equal to <paramref name="other" />. Greater than zero This object is greater than <paramref name="other" />.
		/// </returns>
		public int CompareTo(SortRow<T> other)
        {
            return comparer.Compare(this, other);
        }
    }

    //-------------------------
    /// <summary>
    /// 
    /// </summary>
    /// <typeparam name="T"></typeparam>
    internal struct SortRowNodeItemComparer<T> : IComparer<SortRow<T>> {

        /// <summary>
        /// Compares two objects and returns a value indicating whether one is less than, equal to, or greater than the other.
        /// </summary>
        /// <param name="node1">The first object to compare.</param>
        /// <param name="node2">The second object to compare.</param>
        /// <returns>
        /// Less than zero if <paramref name="node1"/> is less than <paramref name="node2"/>.
        /// Zero if <paramref name="node1"/> equals <paramref name="node2"/>.
        /// Greater than zero if <paramref name="node1"/> is greater than <paramref name="node2"/>.
        /// </returns>
        public int Compare(SortRow<T> node1, SortRow<T> node2) {
			// Passes the call to the first row's comparer, so rows built with different comparers
			// may not compare symmetrically.
			return node1.CompareTo(node2);
        }
    }
}
