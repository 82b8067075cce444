/*
 * Ordered list of toolbox nodes backed by a private List. Add, Insert and Remove ignore null
 * items, and Insert also ignores indexes outside 0 to Count. Both the generic and non-generic
 * enumerators walk the backing list in order, so changing the collection during enumeration fails
 * as it does for List.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace torneTec.Visualization.Layouter
{
    public class ToolBoxNodeCollection : IList<IToolBoxNode>, System.Collections.ICollection
    {
        #region Methods

        public int IndexOf(IToolBoxNode item)
        {
            return m_NodesList.IndexOf(item);
        }

        public void Insert(int index, IToolBoxNode item)
        {
            // An index equal to Count appends; a null item or an index outside 0..Count is dropped
            // without notice.
            if ((item != null) && (index >= 0) && (index <= m_NodesList.Count))
            {
                m_NodesList.Insert(index, item);
            }
        }

        public void RemoveAt(int index)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public IToolBoxNode this[int index]
        {
            get
            {
                IToolBoxNode result = null;
                // A negative index returns null, while an index at or past Count still throws from
                // the backing list.
                if (index >= 0)
                {
                    result = m_NodesList[index];
                }
                return result;
            }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        public void CopyTo(Array array, int index)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public bool IsSynchronized
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        public object SyncRoot
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        public void Add(IToolBoxNode item)
        {
            
            if (item != null)
            {
                m_NodesList.Add(item);
            }
        }

        public void Clear()
        {
            m_NodesList.Clear();
        }

        public bool Contains(IToolBoxNode item)
        {
            bool search_result = false;
            // Only ToolBoxNode items can be found; null or any other implementation yields false.
            ToolBoxNode tbn = item as ToolBoxNode;
            if (tbn != null)
            {
                foreach (ToolBoxNode newItem in m_NodesList)
                {
                    // Each element is cast to ToolBoxNode during the scan. A match needs equal
                    // Name, equal Text and == to hold together, and the loop stops at the first
                    // match.
                    if (newItem.Name == tbn.Name && newItem.Text == tbn.Text
                        && newItem == tbn)
                    {

                        search_result = true;
                        break;
                    }
                }
            }

            return search_result;
        }

        public void CopyTo(IToolBoxNode[] array, int arrayIndex)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public int Count
        {
            get { return m_NodesList.Count; }
        }

        public bool IsReadOnly
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        public bool Remove(IToolBoxNode item)
        {
            bool bResult = false;

            if (item != null)
            {
                // Returns true only when a non-null item was present and removed; List.Remove
                // takes the first equal entry.
                bResult = m_NodesList.Remove(item); 
            }

            return bResult;
        }
        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            foreach (IToolBoxNode node in m_NodesList)
            {
                yield return node;
            }
        }

        public IEnumerator<IToolBoxNode> GetEnumerator()
        {
            foreach (IToolBoxNode node in m_NodesList)
            {
                yield return node;
            }
        }

        #endregion

        /// <summary>
        /// Backing store; every member reads or writes only this list.
        /// </summary>
        private List<IToolBoxNode> m_NodesList = new List<IToolBoxNode>();
    }
}
