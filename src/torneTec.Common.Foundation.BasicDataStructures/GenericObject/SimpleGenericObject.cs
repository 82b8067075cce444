/*
 * Builds a generic object whose answers each come from a settable functor, called with the object,
 * the name and a null argument list. A missing functor gives null, Bool3.False, false or no
 * children. Equality and hashing go through an equality object, and Changed is raised through
 * ChangedWrapper with this object as sender.
 */
using System.Collections;
using System.Collections.Generic;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Misc;
using torneTec.Common.Foundation.FundamentalTypes;

namespace torneTec.Common.Foundation.BasicDataStructures.GenericObject
{
    /// <summary>
    /// A generic object whose answers come from functors (each gets the object, the name and the
    /// additional arguments); a functor that is not set answers null, not settable, or no children.
    /// Its equality is that of the object GetEqualityObjectFunctor gives (by default itself).
    /// </summary>
    public class SimpleGenericObject : IGenericObject
    {
        /// <summary>
        /// Changed adds and removes its listeners through this public field, and RaiseEvent raises
        /// the event through it.
        /// </summary>
        public EventWrapper<object, GenericObjectChangedEventArgs> ChangedWrapper;

        /// <summary>
        /// Called with a null name and null arguments; a null result, like a missing functor, makes
        /// the object its own equality object.
        /// </summary>
        public Functor<SimpleGenericObject, string, IList, object> GetEqualityObjectFunctor { get; set; }

        public Functor<SimpleGenericObject, string, IList, IEnumerable<object>> GetChildrenFunctor { get; set; }

        public Functor<SimpleGenericObject, string, IList, object> GetPropertyValueFunctor { get; set; }

        public Functor<SimpleGenericObject, string, IList, object, bool> SetPropertyValueFunctor { get; set; }

        public Functor<SimpleGenericObject, string, IList, Bool3> GetPropertyIsSettableFunctor { get; set; }

        public Functor<SimpleGenericObject, string, IList, IType> GetPropertyTypeFunctor { get; set; }

        public object GetPropertyValue(string name)
        {
            return GetPropertyValueFunctor == null ? null : GetPropertyValueFunctor(this, name, null);
        }

        /// <summary>
        /// Has no separate path: it reads exactly as GetPropertyValue does.
        /// </summary>
        public object GetPropertyValue1(string name)
        {
            return GetPropertyValue(name);
        }

        public bool SetPropertyValue(string name, object value)
        {
            // Without a setter functor every set fails with false, and nothing here raises Changed
            // on a set.
            return SetPropertyValueFunctor != null && SetPropertyValueFunctor(this, name, null, value);
        }

        public Bool3 GetPropertyIsSettable(string name)
        {
            return GetPropertyIsSettableFunctor == null ? Bool3.False : GetPropertyIsSettableFunctor(this, name, null);
        }

        public IType GetPropertyType(string name)
        {
            return GetPropertyTypeFunctor == null ? null : GetPropertyTypeFunctor(this, name, null);
        }

        public IEnumerable<object> GetChildren(string name)
        {
            // A null from the functor becomes an empty sequence, so callers can enumerate the
            // result without checking it.
            return (GetChildrenFunctor == null ? null : GetChildrenFunctor(this, name, null)) ?? new object[0];
        }

        public event VoidFunctor<object, GenericObjectChangedEventArgs> Changed
        {
            add { ChangedWrapper.Event += value; }
            remove { ChangedWrapper.Event -= value; }
        }

        public void RaiseEvent(GenericObjectChangedEventArgs eA = null)
        {
            ChangedWrapper.RaiseEvent(this, eA);
        }

        private object EqualityObject
        {
            get { return GetEqualityObjectFunctor == null ? this : GetEqualityObjectFunctor(this, null, null) ?? this; }
        }

        public override bool Equals(object obj)
        {
            var other = obj as SimpleGenericObject;
            if (other == null)
            {
                return false;
            }
            object mine = EqualityObject;
            object theirs = other.EqualityObject;
            // When either side is its own equality object, only reference identity counts;
            // otherwise the two equality objects are compared with Equals. Example: a and b both
            // give the string "k", so they are equal; if a gives "k" but b has no functor, they
            // are equal only if they are the same instance.
            return ReferenceEquals(mine, this) || ReferenceEquals(theirs, other) ? ReferenceEquals(this, other) : Equals(mine, theirs);
        }

        public override int GetHashCode()
        {
            object mine = EqualityObject;
            // RuntimeHelpers.GetHashCode gives the identity hash, which matches the reference
            // comparison in Equals and avoids calling this overridden GetHashCode again.
            return ReferenceEquals(mine, this) ? System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this) : mine.GetHashCode();
        }

        public override string ToString()
        {
            // The "Name" property is read through GetPropertyValueFunctor; when that gives null,
            // the text between the parentheses is empty.
            return "SimpleGenericObject(" + GetPropertyValue("Name") + ")";
        }
    }
}
