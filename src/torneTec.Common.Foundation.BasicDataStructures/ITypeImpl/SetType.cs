/*
 * Models sets over an element type as object[] arrays that hold each element once, and orders
 * those arrays by the element type's Values when it can enumerate them, otherwise keeps the order
 * in which elements arrive. TryCreate is the common path behind StringToValue, FromArbitraryValue,
 * SetTypeCreate and SetTypeAddElements. It converts each element through the element type, drops
 * duplicates under the element type's comparer and then calls Order. Set equality ignores element
 * order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;

namespace torneTec.Common.Foundation.BasicDataStructures.ITypeImpl
{
    /// <summary>
    /// The type of the sets of the values of an element type. A set is an array of elements, each
    /// once, in the order of the element type's values (where they can be enumerated); written as
    /// the elements' strings separated by ", ".
    /// </summary>
    public class SetType : SimpleType
    {
        public SetType(IType elementType)
            : base(typeof(object[]))
        {
            ElementType = elementType;
            // Sets compare equal whatever their element order, so {1, 2} equals {2, 1}.
            SetEqualityComparer(new SetComparer(elementType));
        }

        public IType ElementType { get; }

        public override bool IsSetType => true;

        public override IType SetTypeElementType => ElementType;

        /// <summary>
        /// A set type does not enumerate its own values: Values is null and NumberOfValues is -1.
        /// </summary>
        public override IEnumerable<object> Values => null;

        public override int NumberOfValues => -1;

        public override bool IsValue(object v)
        {
            var a = v as object[];
            // Checks that every element is valid and that none repeats under the element comparer;
            // element order is not checked, so an unsorted array still counts as a value.
            return a != null && a.All(ElementType.IsValue) && a.Distinct(ElementType.EqualityComparer).Count() == a.Length;
        }

        public override string ValueToString(object v)
        {
            var a = v as object[];
            // Elements are joined by ", ", e.g. {1, 2} is written as "1, 2"; anything that is not
            // an object[] is written as the empty string.
            return a == null ? string.Empty : string.Join(", ", a.Select(ElementType.ValueToString));
        }

        public override object StringToValue(string s)
        {
            object v;
            // Every comma separates elements, and empty pieces are dropped, so " a, ,b" gives "a"
            // and "b". The Select is lazy and runs inside TryCreate, so an exception from an
            // element's StringToValue passes out unchanged.
            var parts = (s ?? "").Split(',').Select(x => x.Trim()).Where(x => x.Length > 0).Select(x => ElementType.StringToValue(x));
            if (!TryCreate(out v, parts))
            {
                // Reached when an element string converts to something the element type does not
                // accept.
                throw new Exception("String cannot be converted to value of IType: " + s);
            }
            return v;
        }

        public override bool FromArbitraryValue(ref object v)
        {
            // An array that is already a valid set is kept as it is and is not re-sorted.
            if (IsValue(v))
            {
                return true;
            }
            // Strings are tested before IEnumerable because a string is itself an enumerable of
            // chars.
            if (v is string s)
            {
                try
                {
                    v = StringToValue(s);
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            // Any other collection is accepted element by element, e.g. a List {2, 1, 2} becomes
            // {2, 1}, then ordered by the element type's Values if there are any.
            if (v is IEnumerable e)
            {
                object r;
                if (TryCreate(out r, e.Cast<object>()))
                {
                    v = r;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns false at the first element that neither is a value nor can be converted to one;
        /// set is then null.
        /// </summary>
        bool TryCreate(out object set, IEnumerable<object> elements)
        {
            set = null;
            var list = new List<object>();
            foreach (object e in elements)
            {
                object x = e;
                if (!ElementType.IsValue(x) && !ElementType.FromArbitraryValue(ref x))
                {
                    return false;
                }
                // The first occurrence of a duplicate is kept, and later equal elements are
                // dropped.
                if (!list.Contains(x, ElementType.EqualityComparer))
                {
                    list.Add(x);
                }
            }
            set = Order(list);
            return true;
        }

        /// <summary>
        /// On failure the caller's set variable is left untouched.
        /// </summary>
        public override bool SetTypeCreate(ref object set, IEnumerable<object> elements)
        {
            object r;
            if (!TryCreate(out r, elements))
            {
                return false;
            }
            set = r;
            return true;
        }

        /// <summary>
        /// An element that is not found in Values gets index -1 and sorts first; OrderBy is stable,
        /// so ties keep their input order. With Values {false, true}, {true, false} becomes {false,
        /// true}.
        /// </summary>
        object[] Order(IEnumerable<object> elements)
        {
            var all = ElementType.Values;
            if (all == null)
            {
                return elements.ToArray();
            }
            var list = all.ToList();
            return elements.OrderBy(e => list.FindIndex(x => ElementType.EqualityComparer.Equals(x, e))).ToArray();
        }

        public override IEnumerable<object> SetTypeElements(object set)
        {
            // Anything that is not an object[], including null, is treated as the empty set.
            return (set as object[]) ?? new object[0];
        }

        public override bool SetTypeElementIsInSet(object set, object element)
        {
            return SetTypeElements(set).Contains(element, ElementType.EqualityComparer);
        }

        public override object SetTypeAddElements(object set, IEnumerable<object> elements)
        {
            object r;
            // If an added element cannot be converted, the original set is returned unchanged
            // rather than null.
            return TryCreate(out r, SetTypeElements(set).Concat(elements)) ? r : set;
        }

        public override object SetTypeRemoveElements(object set, IEnumerable<object> elements)
        {
            var remove = elements.ToList();
            // Removal cannot fail: elements missing from the set are ignored, and the remaining
            // elements are re-ordered.
            return Order(SetTypeElements(set).Where(e => !remove.Contains(e, ElementType.EqualityComparer)));
        }

        sealed class SetComparer : IEqualityComparer<object>
        {
            readonly IType elementType;

            public SetComparer(IType elementType) { this.elementType = elementType; }

            /// <summary>
            /// Since a set holds no duplicates, equal length plus containment of each element in
            /// the other means the same elements regardless of order; for non-arrays it falls back
            /// to object.Equals.
            /// </summary>
            public new bool Equals(object a, object b)
            {
                var x = a as object[];
                var y = b as object[];
                if (x == null || y == null)
                {
                    return object.Equals(a, b);
                }
                return x.Length == y.Length && x.All(e => y.Contains(e, elementType.EqualityComparer));
            }

            public int GetHashCode(object o)
            {
                var x = o as object[];
                // The hash is the length only, which agrees with Equals because equal sets always
                // have the same length.
                return x == null ? (o == null ? 0 : o.GetHashCode()) : x.Length;
            }
        }
    }
}
