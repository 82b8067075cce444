/*
 * Checks IType objects from the type service point. It covers string, value and arbitrary-object
 * conversion for simple int and double types, types narrowed to a range or to listed values, a
 * rating type built from two types, an interval type with bracket notation, and the PinDirection
 * type registered by name. A failed conversion is expected to throw Exception naming the text, or
 * FromArbitraryValue returns false and leaves the value unchanged.
 */
using System;
using System.Linq;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.ITypeImpl;
using torneTec.Common.Foundation.BasicDataStructures.Misc;
using Xunit;

namespace torneTec.Tests.FoundationCore
{
    public class FoundationTypingTests
    {
        public FoundationTypingTests()
        {
            // xUnit creates a new instance for each test, so the type registry is initialized
            // before every test.
            ITypeHelper.Initialize();
        }

        [Fact]
        public void SimpleType_ConvertsStringToValueAndBack()
        {
            IType t = ITypeServicePoint.TypeForName("int");
            Assert.Same(ITypeServicePoint.intType, ITypeServicePoint.TypeForType(typeof(int)));
            // The leading space in " 42" is accepted.
            Assert.Equal(42, t.StringToValue(" 42"));
            Assert.Equal("-7", t.ValueToString(-7));
            Assert.True(t.IsValue(3));
            // A long 3L is not a value of the int type, even though the number fits.
            Assert.False(t.IsValue(3L));
            object v = "12";
            // The conversion goes through the ref argument: the string "12" becomes the int 12 in
            // v.
            Assert.True(t.FromArbitraryValue(ref v));
            Assert.Equal(12, v);
        }

        [Fact]
        public void SimpleType_RefusesABadString()
        {
            // Assert.Throws matches the exact type, so the parse failure must be a plain Exception
            // and not a subclass.
            var e = Assert.Throws<Exception>(() => ITypeServicePoint.doubleType.StringToValue("1.5.2"));
            Assert.Contains("1.5.2", e.Message);
            object v = "x";
            Assert.False(ITypeServicePoint.intType.FromArbitraryValue(ref v));
            Assert.Equal("x", v);
        }

        [Fact]
        public void RestrictedRangeType_ChecksItsBounds()
        {
            // The lower bound 1 is included and the upper bound 3 is excluded, so 1 and 2 pass
            // while 0 and 3 fail. "5" parses as an int but is refused for its range.
            var range = ITypeServicePoint.RestrictRangeTypeFunctor(ITypeServicePoint.intType, 1, true, 3, false);
            Assert.True(range.IsValue(1));
            Assert.True(range.IsValue(2));
            Assert.False(range.IsValue(3));
            Assert.False(range.IsValue(0));
            Assert.Equal(2, range.StringToValue("2"));
            var e = Assert.Throws<Exception>(() => range.StringToValue("5"));
            Assert.StartsWith("String cannot be converted to value of IType", e.Message);
            object v = 7;
            Assert.False(range.FromArbitraryValue(ref v));
            Assert.Equal(7, v);
        }

        [Fact]
        public void RestrictedAndRatedTypes_RateTheirValues()
        {
            var restricted = ITypeServicePoint.RestrictTypeFunctor(ITypeServicePoint.intType, new object[] { 1, 2 }, null);
            Assert.True(restricted.IsValue(2));
            Assert.False(restricted.IsValue(3));
            // Values keep the order in which they were listed.
            Assert.Equal(new object[] { 1, 2 }, restricted.Values.ToArray());
            Assert.Equal(2, restricted.NumberOfValues);

            var rated = ITypeHelper.CreateRateIsValueType0(ITypeServicePoint.intType, restricted);
            // The expected rates are 1.0 for 1, which is in the restricted set, 0.5 for 5, an int
            // outside it, and 0.0 for "a", which is no int at all.
            Assert.Equal(1.0, rated.RateIsValue(1));
            Assert.Equal(0.5, rated.RateIsValue(5));
            Assert.Equal(0.0, rated.RateIsValue("a"));
        }

        [Fact]
        public void IntervalType_WritesAndReadsBrackets()
        {
            var interval = ITypeServicePoint.RestrictIntervallTypeFunctor(ITypeServicePoint.intType,
                o => o is int[], null,
                o => { var a = (int[])o; return new torneTec.Common.Foundation.FundamentalTypes.Quadruple<object, bool, object, bool>(a[0], true, a[1], false); },
                (min, max) => new[] { (int)min, (int)max }, null);
            // The decomposer marks the minimum as included and the maximum as excluded, which is
            // written "[1; 3[". Reading "]4;9]" needs no space after the semicolon and yields only
            // the two bounds, because the composer takes no inclusion flags.
            Assert.Equal("[1; 3[", interval.ValueToString(new[] { 1, 3 }));
            Assert.Equal(new[] { 4, 9 }, (int[])interval.StringToValue("]4;9]"));
            // Two distinct arrays compare equal, so the comparer looks at the bounds and not at
            // references.
            Assert.True(interval.EqualityComparer.Equals(new[] { 1, 3 }, new[] { 1, 3 }));
        }

        [Fact]
        public void PinDirection_IsReadAndWrittenThroughItsIType()
        {
            PinDirection.RegisterIType("PinDirection");
            var t = ITypeServicePoint.TypeForName("PinDirection");
            Assert.Same(PinDirection.InOutDirection, t.StringToValue("InOut"));
            // Unlike the int and double types, an unknown name yields null here instead of an
            // exception.
            Assert.Null(t.StringToValue("sideways"));
            Assert.Equal("INOUT", PinDirection.Create(3).ToString());
            Assert.Equal(PinDirection.OutDirection, PinDirection.Create(2));
            Assert.NotEqual(PinDirection.InDirection, PinDirection.Create(4));
        }
    }
}
