using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;

namespace torneTec.Common.Foundation.BasicDataStructures.ITypeImpl
{
    /// <summary>
    /// A type whose values are written as their translations and read back from them. Hidden
    /// values are values as well and are translated, but they are not among Values (such as a
    /// "none" value that is shown but not offered).
    /// </summary>
    public class SimpleTranslationType : DecoratorType
    {
        private readonly Functor<object, string> m_Translation;
        private readonly object[] m_HiddenValues;

        public SimpleTranslationType(IType decorated, Functor<object, string> translation, IEnumerable<object> hiddenValues)
            : base(decorated)
        {
            m_Translation = translation;
            m_HiddenValues = (hiddenValues ?? new object[0]).ToArray();
            ForwardValueToString = true;
        }

        /// <summary>The name under which the translations are found.</summary>
        public string Name { get; private set; }

        /// <summary>
        /// A translation type whose texts are the localized texts of the values under the name.
        /// No localized texts ship with the product's files here, so a value's text is the one
        /// the decorated type writes.
        /// </summary>
        public static SimpleTranslationType CreateLocalizationBased(IType decorated, string name, IEnumerable<object> hiddenValues)
        {
            return new SimpleTranslationType(decorated, decorated.ValueToString, hiddenValues) { Name = name };
        }

        private IEnumerable<object> AllValues
        {
            get
            {
                var v = Decorated.Values;
                return v == null ? null : v.Concat(m_HiddenValues);
            }
        }

        private bool IsHidden(object v)
        {
            return m_HiddenValues.Contains(v, EqualityComparer);
        }

        public override string ValueToString(object v)
        {
            return m_Translation(v);
        }

        /// <summary>Finds the value whose translation is the string (case aside), else reads it as the decorated type does.</summary>
        public override object StringToValue(string s)
        {
            var all = AllValues;
            if (s != null && all != null)
            {
                foreach (var v in all)
                {
                    if (string.Equals(m_Translation(v), s.Trim(), StringComparison.OrdinalIgnoreCase))
                    {
                        return v;
                    }
                }
            }
            var r = Decorated.StringToValue(s);
            if (!IsValue(r))
            {
                throw new Exception("String cannot be converted to value of IType: " + s);
            }
            return r;
        }

        public override bool IsValue(object v)
        {
            return IsHidden(v) || Decorated.IsValue(v);
        }

        public override double RateIsValue(object v)
        {
            return IsHidden(v) ? 1.0 : Decorated.RateIsValue(v);
        }

        public override string ToString()
        {
            return "SimpleTranslationType(" + Name + ", " + Decorated + ")";
        }
    }
}
