using System.Collections.Generic;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;

namespace torneTec.Common.Foundation.BasicDataStructures.Containers
{
    /// <summary>
    /// An unchangeable singly linked list cell: a payload and the rest of the list (null ends it).
    /// Pushing is creating a new cell in front; the old list stays as it is for whoever holds it.
    /// </summary>
    public class LinkedList<T>
    {
        public LinkedList(T payload, LinkedList<T> tail)
        {
            Payload = payload;
            Tail = tail;
        }

        public T Payload { get; }

        public LinkedList<T> Tail { get; }

        public IEnumerable<T> GetEnumerable()
        {
            return LinkedListHelper.GetEnumerable(this);
        }
    }

    public static class LinkedListHelper
    {
        /// <summary>The list with payload in front (list null: the empty list).</summary>
        public static LinkedList<T> Prepend<T>(LinkedList<T> list, T payload)
        {
            return new LinkedList<T>(payload, list);
        }

        public static IEnumerable<T> GetEnumerable<T>(LinkedList<T> list)
        {
            for (var l = list; l != null; l = l.Tail)
            {
                yield return l.Payload;
            }
        }

        /// <summary>
        /// Removes up to maxCount cells whose payload matches, from the front on; the list is
        /// rebuilt in front of the last removed cell, so lists held by others stay unchanged.
        /// </summary>
        public static void RemoveFromThisList<T>(ref LinkedList<T> list, Functor<T, bool> isToRemove, long maxCount)
        {
            var kept = new List<T>();
            long removed = 0;
            var l = list;
            for (; l != null && removed < maxCount; l = l.Tail)
            {
                if (isToRemove(l.Payload))
                {
                    removed++;
                }
                else
                {
                    kept.Add(l.Payload);
                }
            }
            if (removed == 0)
            {
                return;
            }
            for (int i = kept.Count - 1; i >= 0; i--)
            {
                l = new LinkedList<T>(kept[i], l);
            }
            list = l;
        }
    }
}
