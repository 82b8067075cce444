using torneTec.Common.Foundation.FundamentalTypes;
using Xunit;

namespace torneTec.Tests.B1
{
    public class FoundationFundamentalTypesTests
    {
        [Fact]
        public void Bool3_ThreeValuedLogic()
        {
            Assert.Equal(Bool3.Unknown, Bool3.True & Bool3.Unknown);
            Assert.Equal(Bool3.True, Bool3.True | Bool3.Unknown);
            Assert.Equal(Bool3.False, !Bool3.True);
        }
    }
}
