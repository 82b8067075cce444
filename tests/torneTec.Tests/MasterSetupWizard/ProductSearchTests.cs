using System.Linq;
using torneTec.Tests.MasterSetupEngine;
using Xunit;

namespace torneTec.Tests.MasterSetupWizard
{
    /// <summary>
    /// 053's products page search box (SearchBoxStepCommand): the sets found are stepped through
    /// with First, Next and Prev, wrapping around; the box shows the hit's place and the count.
    /// </summary>
    [Collection("MasterSetup")]
    public class ProductSearchTests
    {
        [Fact]
        public void SearchResults_StepForwardAndBackWrappingAround()
        {
            using (var fixture = new MasterSetupFixture())
            {
                var results = fixture.Connector.GetProductSetDetailsSearchResult("torneTec");
                Assert.Equal(2, results.Sum(e => e.UiSearchCount));

                Assert.Equal("Docs", results.GetFirst().UniqueProductSetName);
                Assert.Equal("Tool", results.GetNext().UniqueProductSetName);
                Assert.Equal(2, results.Index + results[results.Index].UiSearchIndex); // "2 of 2"
                Assert.Equal("Docs", results.GetNext().UniqueProductSetName);
                Assert.Equal("Tool", results.GetPrevious().UniqueProductSetName);
                Assert.Equal("Docs", results.GetFirst().UniqueProductSetName);
            }
        }
    }
}
