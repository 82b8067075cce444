/*
 * Checks the fundamental types: tuples from FTuple.Get and NTuple compare by value, Bool3 follows
 * three-valued logic and parses text, Arithmetics hands generic operations to registered per-type
 * arithmetics, and ExceptionBase keeps positional and named arguments.
 */
using System;
using System.ComponentModel;
using System.Linq;
using torneTec.Common.Foundation.FundamentalTypes;
using Xunit;

namespace torneTec.Tests.BasicParts
{
    public class FoundationFundamentalTypesTests
    {
        [Fact]
        public void Tuples_CompareByValue()
        {
            // A two-item FTuple equals a Pair built from the same values.
            Assert.Equal(FTuple.Get(1, "a"), new Pair<int, string>(1, "a"));
            Assert.NotEqual(FTuple.Get(1, "a"), FTuple.Get(1, "b"));
            Assert.Equal(FTuple.Get(1, 2, 3), FTuple.Get(1, 2, 3));
            Assert.Equal(FTuple.Get(1, 2, 3, 4), FTuple.Get(1, 2, 3, 4));
            Assert.Equal(FTuple.Get(1, 2, 3, 4, 5).GetHashCode(), FTuple.Get(1, 2, 3, 4, 5).GetHashCode());
            Assert.NotEqual(FTuple.Get(1, 2, 3, 4, 5), FTuple.Get(1, 2, 3, 4, 6));
            var arg = FTuple.GetArg("v", 3);
            Assert.Equal("v", arg.First);
            Assert.Equal(3, arg.Second);
            Assert.True(NTuple<int>.Create(1, 2, 3, 4, 5, 6) == NTuple<int>.Create(1, 2, 3, 4, 5, 6));
            Assert.False(NTuple<int>.Create(1, 2, 3, 4, 5, 6) == NTuple<int>.Create(1, 2, 3, 4, 5, 7));
        }

        [Fact]
        public void Bool3_ThreeValuedLogicAndParsing()
        {
            Assert.Equal(Bool3.Unknown, Bool3.True & Bool3.Unknown);
            // False wins an And even against Unknown, just as True wins an Or.
            Assert.Equal(Bool3.False, Bool3.False & Bool3.Unknown);
            Assert.Equal(Bool3.True, Bool3.True | Bool3.Unknown);
            Assert.Equal(Bool3.False, !Bool3.True);
            Assert.Equal(Bool3.Unknown, !Bool3.Unknown);
            Assert.Equal(Bool3.Unknown, Bool3.Parse(Bool3.Unknown.ToString()));
            // Surrounding blanks and upper case are accepted.
            Assert.Equal(Bool3.True, Bool3.Parse(" TRUE "));
            Assert.Equal(Bool3.False, TypeDescriptor.GetConverter(typeof(Bool3)).ConvertFrom("false"));
        }

        [Fact]
        public void Bool3_BadStringIsRefused()
        {
            Bool3 value;
            Assert.False(Bool3.TryParse("maybe", out value));
            // Assert.Throws needs the exact type, so Parse throws Exception itself and not a
            // subclass.
            Assert.Throws<Exception>(() => Bool3.Parse("maybe"));
        }

        [Fact]
        public void Arithmetics_DispatchesToRegisteredArithmetic()
        {
            // A repeated registration throws ArgumentException; ignoring it lets the test pass
            // whether or not the arithmetics are already registered.
            try { IntegerArithmetic.Register(); } catch (ArgumentException) { }
            try { FloatingArithmetic.Register(); } catch (ArgumentException) { }
            ArithmeticValue<int> a = 7, b = 2;
            Assert.Equal(9, (int)a.Add(b));
            Assert.Equal(5, (int)a.Sub(b));
            Assert.Equal(14, (int)a.Mul(b));
            // Integer division: 7 / 2 gives 3, while the double pair below gives 3.5.
            Assert.Equal(3, (int)a.Div(b));
            ArithmeticValue<double> x = 7.0, y = 2.0;
            Assert.Equal(3.5, (double)x.Div(y));
            // No arithmetic for decimal is registered here, so Get fails with
            // InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => Arithmetics.Get<decimal>());
        }

        [Fact]
        public void ExceptionBase_KeepsPositionalAndNamedArguments()
        {
            // After the message and a null inner exception, the remaining arguments become
            // positional ones; named ones are added separately, and an unknown name yields null.
            var ex = new ExceptionBase("failed", null, 1, "two");
            ex.SetNamedArgument("file", "a.txt");
            Assert.Equal(new object[] { 1, "two" }, ex.AdditionalArguments.ToArray());
            Assert.Equal("a.txt", ex.GetNamedArgument("file"));
            Assert.Null(ex.GetNamedArgument("missing"));
        }
    }
}
