using System.Collections.Generic;
using torneTec.Common.Foundation.BasicDataStructures.Misc;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;

namespace torneTec.Common.Foundation.BasicDataStructures.Containers
{
    /// <summary>
    /// This class describes a min-heap container (i.e. smaller means higher priority)
    /// <remarks>
    /// Note that this is an acutal min-heap. Hence a max-heap can be easily simulated by having a negated comparison
    /// </remarks>
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class Heap<T> : DisposableBase
    {
        #region Private Member

        private IList<T> m_List;

        #endregion

        #region Public Members

        /// <summary>
        /// Determines the max/min status of the container
        /// </summary>
        public Functor<T, T, bool> IsGreaterFunctor;

        #endregion

        #region Private Methods

        /// <summary>
        /// Sift-up of the element just appended at the end: parents that compare greater are
        /// shifted down one slot and the new element is written once into the hole left at the end,
        /// instead of swapping at each level.
        /// </summary>
        private void MoveDown()
        {
            int childIndex = m_List.Count - 1;

            T child = m_List[childIndex];

            while (childIndex > 0)
            {
                // Implicit binary tree layout: the children of k sit at 2k+1 and 2k+2, so for
                // child 5 or 6 the parent is 2.
                int parentIndex = (childIndex - 1) / 2;
                T parent = m_List[parentIndex];
                // Stops on equality too, so an element equal to its parent stays below it and
                // equal items are not moved further.
                if (false == this.IsGreaterFunctor(parent, child))
                {
                    break;
                }

                m_List[childIndex] = parent;
                childIndex = parentIndex;
            }
            m_List[childIndex] = child;
        }


        /// <summary>
        /// Sift-down of the element placed at index 0 by Get; the smaller child moves up until the
        /// held element no longer compares greater than its children.
        /// </summary>
        private void MoveUp()
        {
            var count = m_List.Count;

            T parent = m_List[0];
            int parentIndex = 0;
            while (true)
            {
                int childIndex = 2 * parentIndex + 1;
                if (childIndex >= count)
                {
                    // Make sure the parent is at the end of the line
                    m_List[parentIndex] = parent;
                    break; // leaf node
                }

                T child = m_List[childIndex];
                int childIndex2 = childIndex + 1;
                if (childIndex2 >= count)
                {
                    // this node has only one child
                    if (this.IsGreaterFunctor(parent, child))
                    {
                        m_List[parentIndex] = child;
                        parentIndex = childIndex;
                    }
                    // Make sure the parent is at the end of the line
                    m_List[parentIndex] = parent;
                    break; // leaf node
                }

                T child2 = m_List[childIndex2];

                // Know that 2*k+1 and 2*k+2 are existing node indices
                if (this.IsGreaterFunctor(parent, child))
                {
                    // Chooses the smaller of the two children; when they are equal the second
                    // child is taken.
                    if (this.IsGreaterFunctor(child2, child))
                    {
                        m_List[parentIndex] = child;
                        parentIndex = childIndex;
                    }
                    else
                    {
                        m_List[parentIndex] = child2;
                        parentIndex = childIndex2;
                    }
                }
                else if (this.IsGreaterFunctor(parent, child2))
                {
                    m_List[parentIndex] = child2;
                    parentIndex = childIndex2;
                }
                else
                {
                    // parent is the min, we are done
                    m_List[parentIndex] = parent;
                    break;
                }
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// A constructor that allows to define both the base container and the sorting relation
        /// </summary>
        /// <param name="baseList">Base container (if null then we allocate an empty List)</param>
        /// <param name="isGreaterFunctor">Functor that determines sortig relation</param>
        public Heap(IList<T> baseList, Functor<T, T, bool> isGreaterFunctor)
        {
            // A caller-supplied list is used in place rather than copied, and its existing
            // contents are not reordered into heap order.
            if (baseList == null)
            {
                baseList = new List<T>();
            }
            m_List = baseList;
            IsGreaterFunctor = isGreaterFunctor;
        }

        /// <summary>
        /// A constructor that allows to define sorting relation (and use a default list initialization)
        /// </summary>
        /// <param name="comparer">Comparer for sorting relation</param>
        public Heap(IComparer<T> comparer)
            : this(null, (v1, v2) => comparer.Compare(v1, v2) > 0)
        { }

        /// <summary>
        /// A ctor that relies on default parameters
        /// </summary>
        public Heap()
            : this(Comparer<T>.Default)
        { }



        /// <summary>
        /// Add an element to the hepa
        /// </summary>
        /// <param name="t"></param>
        public void Add(T t)
        {
            m_List.Add(t);
            MoveDown();
        }

        /// <summary>
        /// Add an element to the hepa
        /// </summary>
        /// <param name="eN"></param>
        public void Add(IEnumerable<T> eN)
        {
            foreach (T i in eN)
            {
                Add(i);
            }
        }

        /// <summary>
        /// Checks if empty
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return m_List.Count == 0;
            }
        }

        /// <summary>
        /// Peek the first element but don't remove it. (Note: may throw when empty)
        /// </summary>
        /// <returns></returns>
        public T Peek()
        {
            // Throws the list's index exception when the heap is empty.
            return m_List[0];
        }

        /// <summary>
        /// Returns the min element. If container becomes empty return false
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        public bool Get(out T t)
        {
            t = m_List[0];
            int i = m_List.Count - 1; // last index (so far)
            if (i == 0)
            {
                m_List.Clear();
                return false;
            }

            // Moving the last item to the head and then removing the tail keeps the removal at the
            // end of the list, so a List<T> shifts no elements.
            T lastT = m_List[i];	 // copy the last item after [0]
            m_List[0] = lastT;			// move it to the head
            m_List.RemoveAt(i);			// removed the last item, (without incurring a copy realloc)

            MoveUp();

            return true;
        }

        /// <summary>
        /// Get the size of the container
        /// </summary>
        public long Count
        {
            get
            {
                return m_List.Count;
            }
        }

        #endregion
    }

}
