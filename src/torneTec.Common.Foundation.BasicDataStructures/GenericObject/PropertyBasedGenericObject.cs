using System.Collections;
using System.Collections.Generic;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Function;
using torneTec.Common.Foundation.BasicDataStructures.Misc;
using torneTec.Common.Foundation.BasicDataStructures.Property;
using torneTec.Common.Foundation.FundamentalTypes;

namespace torneTec.Common.Foundation.BasicDataStructures.GenericObject
{
    /// <summary>
    /// A generic object made of one object and a functor that gives the property of each name:
    /// a property value is the property's value of that object. A value set where the property
    /// can't be set is kept by the generic object itself and read back before the property.
    /// While IsValidFunctor says the object is invalid, it has no values and nothing is settable.
    /// </summary>
    public class PropertyBasedGenericObject<T, V> : IGenericObject
    {
        public EventWrapper<object, GenericObjectChangedEventArgs> ChangedWrapper;

        private readonly Functor<string, IProperty<T, V>> m_PropertyFunctor;
        private readonly Dictionary<string, object> m_LocalValues = new Dictionary<string, object>();

        public PropertyBasedGenericObject(Functor<string, IProperty<T, V>> propertyFunctor, T obj)
        {
            m_PropertyFunctor = propertyFunctor;
            Object = obj;
        }

        public T Object { get; }

        public Functor<T, bool> IsValidFunctor { get; set; }

        /// <summary>The children under a name: (this, name, additional arguments) to the children.</summary>
        public Functor<IGenericObject, string, IList, IEnumerable<object>> ChildrenFunctor { get; set; }

        public event VoidFunctor<object, GenericObjectChangedEventArgs> Changed
        {
            add { ChangedWrapper.Event += value; }
            remove { ChangedWrapper.Event -= value; }
        }

        public void RaiseEvent(GenericObjectChangedEventArgs eA = null)
        {
            ChangedWrapper.RaiseEvent(this, eA);
        }

        private bool IsValid => IsValidFunctor == null || IsValidFunctor(Object);

        private IProperty<T, V> Property(string name)
        {
            return m_PropertyFunctor == null ? null : m_PropertyFunctor(name);
        }

        public object GetPropertyValue(string name)
        {
            return IsValid ? GetPropertyValue1(name) : null;
        }

        public object GetPropertyValue1(string name)
        {
            object v;
            lock (m_LocalValues)
            {
                if (m_LocalValues.TryGetValue(name, out v))
                {
                    return v;
                }
            }
            var p = Property(name);
            return p == null || p.GetterFunction == null ? null : (object)p.GetterFunction.Apply(Object);
        }

        public bool SetPropertyValue(string name, object value)
        {
            var p = Property(name);
            if (p != null && p.SetterFunction != null && (value == null || value is V) && GetPropertyIsSettable(name).IsTrue)
            {
                return p.SetterFunction.Apply(new Pair<T, V>(Object, value == null ? default(V) : (V)value));
            }
            lock (m_LocalValues)
            {
                m_LocalValues[name] = value;
            }
            RaiseEvent();
            return true;
        }

        public Bool3 GetPropertyIsSettable(string name)
        {
            var p = Property(name);
            if (!IsValid || p == null || p.SettableFunction == null)
            {
                return Bool3.False;
            }
            return p.SettableFunction.Apply(Object);
        }

        public IType GetPropertyType(string name)
        {
            var p = Property(name);
            return p == null || p.ValueTypeFunction == null ? null : p.ValueTypeFunction.Apply(Object);
        }

        public IEnumerable<object> GetChildren(string name)
        {
            var f = ChildrenFunctor;
            return (f == null ? null : f(this, name, null)) ?? new object[0];
        }

        public override string ToString()
        {
            return "PropertyBasedGenericObject(" + Object + ")";
        }
    }

    /// <summary>
    /// The property of one name over generic objects: value, setter, settable and type are the
    /// object's own for that name. An object whose value was read is watched, and its change is
    /// reported as a change of this property for it, until ResetEventKnowledge forgets the
    /// watched objects (kept in the list given).
    /// </summary>
    public class GenericObjectProperty<O, V> : PropertyBase<O, V> where O : IGenericObject
    {
        private readonly string m_Name;
        private readonly IList<O> m_Watched;

        public GenericObjectProperty(string name, IList<O> watched)
        {
            m_Name = name;
            m_Watched = watched;
            GetterFunction = new SimpleFunction<O, V>(o =>
            {
                Watch(o);
                var v = o.GetPropertyValue(m_Name);
                return v is V ? (V)v : default(V);
            });
            SetterFunction = new SimpleFunction<Pair<O, V>, bool>(p => p.First.SetPropertyValue(m_Name, p.Second));
            SettableFunction = new SimpleFunction<O, Bool3>(o => o.GetPropertyIsSettable(m_Name));
            ValueTypeFunction = new SimpleFunction<O, IType>(o => o.GetPropertyType(m_Name));
        }

        public string Name => m_Name;

        private void Watch(O o)
        {
            if (o == null)
            {
                return;
            }
            lock (m_Watched)
            {
                if (m_Watched.Contains(o))
                {
                    return;
                }
                m_Watched.Add(o);
            }
            o.Changed += ObjectChanged;
        }

        private void ObjectChanged(object sender, GenericObjectChangedEventArgs eA)
        {
            var eP = new SimplePropertyChangedEventArgs<O, V>();
            eP.SetChanged(new SimpleFunction<O, bool>(o => ReferenceEquals(o, sender)));
            RaiseEvent(eP);
        }

        public override void ResetEventKnowledge()
        {
            O[] watched;
            lock (m_Watched)
            {
                watched = new O[m_Watched.Count];
                m_Watched.CopyTo(watched, 0);
                m_Watched.Clear();
            }
            foreach (var o in watched)
            {
                o.Changed -= ObjectChanged;
            }
        }

        public override void Dispose()
        {
            ResetEventKnowledge();
            base.Dispose();
        }
    }
}
