using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Function;

namespace torneTec.Common.Foundation.BasicDataStructures.Property
{
    /// <summary>Small read-only properties that hold little more than what they return.</summary>
    public static class SlimProperty
    {
        /// <summary>A read-only property that returns the same value for every object.</summary>
        public static IProperty<T, TR> CreatePropertyThatReturnsOneValue<T, TR>(TR value)
        {
            var property = new SimpleProperty<T, TR>();
            property.SetGetterFunction(new ConstantFunction<T, TR>(value));
            return property;
        }

        /// <summary>A property without functions whose additional information is kept in a dictionary (set through IAdditionalInformation).</summary>
        public static IProperty<T, TR> CreatePropertyWithAdditionalInformationDictionary<T, TR>()
        {
            return SimpleProperty<T, TR>.CreateWithDictionary();
        }
    }
}
