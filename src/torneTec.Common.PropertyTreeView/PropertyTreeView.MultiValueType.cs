using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.ITypeImpl;

namespace torneTec.Common.PropertyTreeView
{
    public partial class PropertyTreeView<T>
    {
        /// <summary>
        /// The type of a folded value: the one type of the folded objects, whose texts also show the
        /// summaries of differing values ("2 Different Values: ..."); none where the types differ.
        /// </summary>
        private static IType MultiValueSingleType(IType type)
        {
            return type == null ? null : new MultiValueType(type);
        }

        private sealed class MultiValueType : DecoratorType
        {
            internal MultiValueType(IType single)
                : base(single)
            {
            }

            public override string ValueToString(object v)
            {
                return Decorated.IsValue(v) ? Decorated.ValueToString(v) : v == null ? string.Empty : v.ToString();
            }

            public override string ToString()
            {
                return Decorated.ToString();
            }
        }
    }
}
