/*
 * Checks the code-list classes: their Values hold the named constants, Linkspeed's flag
 * combination counts as one value once cast to int, GetOrdered yields roles in ascending order,
 * and IsSignal tells the signal role from the low reference.
 */
using System.Linq;
using torneTec.Common.CorePlatformManagement.CommonTypes;
using Xunit;

namespace torneTec.Tests.BasicParts
{
    public class CorePlatformManagementCommonTypesTests
    {
        [Fact]
        public void CodeLists_ListTheirValuesAndClassifyRoles()
        {
            Assert.Contains(HardwareFunctionType.AnalogIn, HardwareFunctionType.Values);
            Assert.Contains(HardwareFunctionType.Unspecified, HardwareFunctionType.Values);
            Assert.Contains(HardwareFunctionalitiesType.AnalogIn, HardwareFunctionalitiesType.Values);
            Assert.Contains((int)(Linkspeed.Value.FullDuplex | Linkspeed.Value.Base100), Linkspeed.Values);
            Assert.Contains(MeasurementPoint.Ecu, MeasurementPoint.Values);
            var ordered = PotentialRole.GetOrdered().ToArray();
            // Comparing with its own sorted copy proves ascending order without naming the roles.
            Assert.Equal(ordered.OrderBy(x => x), ordered);
            Assert.True(PotentialRole.IsSignal(PotentialRole.Signal));
            Assert.False(PotentialRole.IsSignal(PotentialRole.LowReference));
        }
    }
}
