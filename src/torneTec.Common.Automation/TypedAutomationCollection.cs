using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace torneTec.Common.Automation
{
    /// <summary>
    /// A collection of a platform's objects that automation clients see through their facades:
    /// an item by index or by the criteria the collection matches (a name).
    /// </summary>
    public class TypedAutomationCollection<TItem, TFacade>
    {
        private readonly List<TItem> items = new List<TItem>();

        public TypedAutomationCollection()
        {
        }

        public TypedAutomationCollection(IEnumerable<TItem> range)
        {
            items.AddRange(range);
        }

        /// <summary>The facade of an item.</summary>
        protected Func<TItem, TFacade> CurrentObjectGetter { get; set; }

        /// <summary>Whether an item matches the criteria given instead of an index.</summary>
        protected Func<TItem, object, bool> MatchSpecificCriteria { get; set; }

        protected void AddRange(IEnumerable<TItem> range)
        {
            items.AddRange(range);
        }

        public int Count => items.Count;

        public IEnumerator GetEnumerator()
        {
            return items.Select(item => CurrentObjectGetter(item)).ToList().GetEnumerator();
        }

        /// <summary>
        /// The facade of the item at the (zero-based) index, or of the first item that matches the
        /// criteria; an unknown one throws.
        /// </summary>
        public TFacade Item(object index)
        {
            if (index is int || index is short || index is long)
            {
                int position = Convert.ToInt32(index);
                if (position < 0 || position >= items.Count)
                {
                    throw new ArgumentOutOfRangeException(nameof(index));
                }

                return CurrentObjectGetter(items[position]);
            }

            foreach (var item in items.Where(item => MatchSpecificCriteria != null && MatchSpecificCriteria(item, index)))
            {
                return CurrentObjectGetter(item);
            }

            throw new ArgumentException("No item matches '" + index + "'.", nameof(index));
        }

        public bool Contains(object criteria)
        {
            return MatchSpecificCriteria != null && items.Any(item => MatchSpecificCriteria(item, criteria));
        }
    }
}
