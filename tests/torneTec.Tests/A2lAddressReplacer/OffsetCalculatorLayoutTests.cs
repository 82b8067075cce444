using torneTec.Common.OffsetCalculatorAdapter;
using Xunit;

namespace torneTec.Tests.A2lAddressReplacer
{
    public class OffsetCalculatorLayoutTests
    {
        [Fact]
        public void Layout_NestedStructWithPaddingAndArray()
        {
            // struct { uint8 a; struct { uint16 b; uint64 c; } s[3]; uint32 d; }
            using (var root = new Element())
            {
                var a = root.AddChild(DataType.Uint8);
                var s = root.AddChild(DataType.Struct, 3);
                var b = s.AddChild(DataType.Uint16);
                var c = s.AddChild(DataType.Uint64);
                var d = root.AddChild(DataType.Uint32);

                Assert.Equal(0u, a.Offset);
                Assert.Equal(8u, s.Offset);
                Assert.Equal(16u, s.SizeOfItem);
                Assert.Equal(8u + 8u, c.Offset);
                Assert.Equal(56u, d.Offset);
                Assert.Equal(64u, root.SizeOfItem);

                // The selected item moves the elements under the array; a new array size moves what follows it.
                s.SelectedItem = 2;
                Assert.Equal(8u + 32u + 8u, c.Offset);
                Assert.Equal(8u + 32u, b.Offset);
                s.ArraySize = 1;
                Assert.Equal(24u, d.Offset);
            }
        }
    }
}
