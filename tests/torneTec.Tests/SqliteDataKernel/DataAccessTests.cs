/*
 * Tests the typed accessors (Generator, DataAccessor, ClientAccess.Role and Relation) on a kernel
 * created from DataKernelORMTests.Model(). Entities are created and related inside
 * DataKernelORMTests.Write, read after it, and each test closes its kernel at the end.
 */
using System.Linq;
using torneTec.Common.CorePlatformManagement.DataAccess;
using torneTec.Common.CorePlatformManagement.DataAccess.Extensions;
using TorneTec.Hbc.Data;
using Xunit;
using ORM = torneTec.Common.DataFramework.DataKernelORM.DataKernelORM;

namespace torneTec.Tests.SqliteDataKernel
{
    /// <summary>Part 017: the typed access on a kernel whose names are 017's. Its kernels share the entity classes of one process, so the SqliteDataKernel tests run one at a time.</summary>
    [Collection("Data kernels")]
    public class DataAccessTests
    {
        [Fact]
        public void TypedAccess_GeneratesSetsAndRelatesThroughTheKernelsNames()
        {
            Access access = ORM.Create(DataKernelORMTests.Model());
            // These are declared outside the lambda so that the entities created inside Write can
            // be read afterwards.
            IObjectBase rack = null, slot = null;
            DataKernelORMTests.Write(access, () =>
            {
                rack = Generator.Rack(access).Generate();
                slot = Generator.Slot(access).Generate();
                DataAccessor.Name<string>(access).SetValue(rack, "R1");
                ClientAccess.Role.Slot().Property.Name(access).SetValue(slot, "S1");
                // The lambda's last call supplies Write's result.
                return Relation.ToRack(access).Add(rack, slot);
            });

            Assert.Equal("R1", ClientAccess.Role.Rack().Property.Name(access).GetValue(rack));
            Assert.Equal("S1", DataAccessor.Name<string>(access).GetValue(slot));
            // One Add is visible from both ends: ToRack from the slot yields the rack, and
            // ToSlots, fetched by name, yields the slot.
            Assert.Equal(new[] { rack }, Relation.ToRack(access).Children(slot).ToArray());
            Assert.Equal(new[] { slot }, access.DataAspect.GetRelationAccessor("ToSlots").Children(rack).ToArray());
            Assert.True(ClientAccess.Role.Rack().IsOfRole(access).GetValue(rack));
            // The name-based role check gives False for a slot asked about the rack role.
            Assert.False(DataAccessor.IsOfRole(access, "Rack").GetValue(slot));
            DataKernelORMTests.Close(access);
        }

        [Fact]
        public void TypedAccess_RefusesAnUnknownNameAndAValueOfTheWrongType()
        {
            Access access = ORM.Create(DataKernelORMTests.Model());
            // An unknown property, an unknown entity type and a known property read as the wrong
            // type (Name as int) each throw when the accessor is created, not when it is used.
            Assert.Throws<AccessException>(() => DataAccessor.PackageName<string>(access));
            Assert.Throws<AccessException>(() => Generator.Box(access));
            Assert.Throws<AccessException>(() => DataAccessor.Name<int>(access));
            DataKernelORMTests.Close(access);
        }
    }
}
