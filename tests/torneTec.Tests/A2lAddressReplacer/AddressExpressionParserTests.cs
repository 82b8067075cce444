/*
 * Checks Parser.Parse, which splits an address expression into three parts: the symbol name, an
 * Element tree for the layout after the symbol, and a trailing "+ offset". On bad input it throws
 * ParserException carrying the index of the first error.
 */
using torneTec.Common.A2lAddressReplacer.AddressExpressionParser;
using torneTec.Common.OffsetCalculatorAdapter;
using Xunit;

namespace torneTec.Tests.A2lAddressReplacer
{
    public class AddressExpressionParserTests
    {
        [Fact]
        public void Parse_StructArrayAndHexOffset()
        {
            // There are three top-level children: UINT8, the STRUCT array and UINT32[3]. "[4][2]"
            // gives array size 4 with item 2 selected, and 0x1F is 31.
            Parser.Parse("g_data UINT8 STRUCT{INT16 FLOAT64}[4][2] UINT32[3] + 0x1F", out var symbol, out var element, out var offset);
            using (element)
            {
                Assert.Equal("g_data", symbol);
                Assert.Equal(31u, offset);
                Assert.Equal(3, element.Children.Count);
                var inner = element.Children[1];
                Assert.Equal(DataType.Struct, inner.DataType);
                Assert.Equal(4u, inner.ArraySize);
                Assert.Equal(2, inner.SelectedItem);
                Assert.Equal(new[] { DataType.Int16, DataType.Float64 }, new[] { inner.Children[0].DataType, inner.Children[1].DataType });
                Assert.Equal(3u, element.Children[2].ArraySize);
                // FLOAT64 lands at 48: the struct is aligned to 8 after the UINT8, item 2 adds 2 ×
                // 16, and FLOAT64 sits 8 into the item after the INT16.
                Assert.Equal(8u + 16u * 2 + 8u, inner.Children[1].Offset);
            }
        }

        [Fact]
        public void Parse_SymbolOnly_NoLayout()
        {
            Parser.Parse("g_gain + 12", out var symbol, out var element, out var offset);
            Assert.Equal("g_gain", symbol);
            // With no data types after the symbol no Element is built, so nothing needs disposing.
            Assert.Null(element);
            Assert.Equal(12u, offset);
        }

        [Theory]
        [InlineData("", 0)]                       // no symbol name
        [InlineData("sym UINT7", 4)]              // unknown data type
        [InlineData("sym STRUCT UINT8}", 10)]     // STRUCT without its brace
        [InlineData("sym UINT8 {", 10)]           // brace without STRUCT
        [InlineData("sym UINT8 }", 10)]           // closing brace at top level
        [InlineData("sym STRUCT{UINT8", 17)]      // missing closing brace: one past the end
        [InlineData("sym [4]", 4)]                // array size without a type
        [InlineData("sym + 4 UINT8", 7)]          // text after the offset
        public void Parse_Malformed_ThrowsAtIndex(string formula, int index)
        {
            var exception = Assert.Throws<ParserException>(() => Parser.Parse(formula, out _, out _, out _));
            Assert.Equal(index, exception.ErrorIndexInFormula);
        }
    }
}
