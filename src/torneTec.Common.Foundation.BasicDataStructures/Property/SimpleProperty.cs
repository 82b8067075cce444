/*
 * Properties are assembled from functions set one by one, either as IFunction objects or as
 * functors wrapped in SimpleFunction. Additional information is read from a functor when one is
 * set, otherwise from an optional dictionary, which is also where it is written. The
 * change-arguments class carries two optional functions that mark the objects whose values, or
 * whose meta data, changed.
 */
using System;
using System.Collections.Generic;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Function;
using torneTec.Common.Foundation.BasicDataStructures.Misc;
using torneTec.Common.Foundation.FundamentalTypes;

namespace torneTec.Common.Foundation.BasicDataStructures.Property
{
    /// <summary>
    /// A property made of functions that are set from outside; without a setter it is read-only.
    /// Its additional information comes from AdditionalInformationFunctor, else from the
    /// dictionary of CreateWithDictionary (a property without either stores none).
    /// </summary>
    public class SimpleProperty<O, V> : PropertyBase<O, V>
    {
        /// <summary>
        /// Null unless the property was made by CreateWithDictionary.
        /// </summary>
        private Dictionary<string, object> m_AdditionalInformation;

        /// <summary>A property whose additional information is kept in a dictionary.</summary>
        public static SimpleProperty<O, V> CreateWithDictionary()
        {
            return new SimpleProperty<O, V> { m_AdditionalInformation = new Dictionary<string, object>() };
        }

        /// <summary>
        /// When set, reads go to this functor. Writes still go to the dictionary, so a value
        /// written is not read back while the functor is set.
        /// </summary>
        public Functor<string, object> AdditionalInformationFunctor { get; set; }

        public void SetGetterFunction(IFunction<O, V> f)
        {
            GetterFunction = f;
        }

        public void SetGetterFunction(Functor<O, V> f)
        {
            GetterFunction = new SimpleFunction<O, V>(f);
        }

        public void SetSetterFunction(IFunction<Pair<O, V>, bool> f)
        {
            SetterFunction = f;
        }

        public void SetSetterFunction(Functor<Pair<O, V>, bool> f)
        {
            SetterFunction = new SimpleFunction<Pair<O, V>, bool>(f);
        }

        public void SetSettableFunction(IFunction<O, Bool3> f)
        {
            SettableFunction = f;
        }

        public void SetSettableFunction(Functor<O, Bool3> f)
        {
            SettableFunction = new SimpleFunction<O, Bool3>(f);
        }

        public void SetValueTypeFunction(IFunction<O, IType> f)
        {
            ValueTypeFunction = f;
        }

        public void SetValueTypeFunction(Functor<O, IType> f)
        {
            ValueTypeFunction = new SimpleFunction<O, IType>(f);
        }

        /// <summary>Takes the four functions of another property.</summary>
        public void SetFunctionsFromProperty(IProperty<O, V> p)
        {
            // The references are taken as they are at this moment. For a PropertyBase with no
            // settable or value-type function, its getters return newly built constants, which
            // become fixed here; a setter added later does not change settable.
            GetterFunction = p.GetterFunction;
            SetterFunction = p.SetterFunction;
            SettableFunction = p.SettableFunction;
            ValueTypeFunction = p.ValueTypeFunction;
        }

        public override object AdditionalInformation(string name)
        {
            if (AdditionalInformationFunctor != null)
            {
                return AdditionalInformationFunctor(name);
            }
            object v = null;
            // Without a dictionary, or for an unknown name, the result is null.
            m_AdditionalInformation?.TryGetValue(name, out v);
            return v;
        }

        public override bool SetAdditionalInformation(string name, object v)
        {
            if (m_AdditionalInformation == null)
            {
                // There is nowhere to store the value without a dictionary, so the call fails.
                return false;
            }
            // An existing entry under the same name is overwritten.
            m_AdditionalInformation[name] = v;
            return true;
        }
    }

    /// <summary>Property change arguments filled by setters; a null function means that everything may have changed.</summary>
    public class SimplePropertyChangedEventArgs<O, V> : PropertyChangedEventArgs<O, V>
    {
        /// <summary>
        /// Both functions stay null until set, meaning that every object's value, or meta data, may
        /// have changed.
        /// </summary>
        private IFunction<O, bool> m_Changed;
        private IFunction<O, bool> m_MetaDataChanged;

        public override IFunction<O, bool> Changed => m_Changed;

        public override IFunction<O, bool> MetaDataChanged => m_MetaDataChanged;

        public void SetChanged(IFunction<O, bool> changed)
        {
            m_Changed = changed;
        }

        public void SetMetaDataChanged(IFunction<O, bool> changed)
        {
            m_MetaDataChanged = changed;
        }
    }
}
