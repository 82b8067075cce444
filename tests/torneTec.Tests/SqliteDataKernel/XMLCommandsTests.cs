/*
 * Tests the interpreter's copy command and the ApplicationData.Copy operation on kernels created
 * from the shared model. GetCopyFunctor registers the commands with a fresh interpreter and
 * interprets a one-element XML command to get the copy delegate. That delegate is then called
 * inside a Write with the entities to copy and a round count. A second test checks that Copy
 * refuses an entity of another kernel and leaves the target kernel as it was.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.SimpleInterpreter;
using TorneTec.DataAccessOperationsXMLCommands;
using TorneTec.Hbc.Data;
using Xunit;
using CopyFunctor = torneTec.Common.Foundation.BasicDataStructureInterfaces.FunctorO<System.Collections.Generic.ICollection<System.Collections.Generic.ICollection<TorneTec.Hbc.Data.IObjectBase>>, TorneTec.Hbc.Data.Access, System.Collections.Generic.IEnumerable<TorneTec.Hbc.Data.IObjectBase>, int, torneTec.Common.Foundation.BasicDataStructureInterfaces.IResult>;
using ORM = torneTec.Common.DataFramework.DataKernelORM.DataKernelORM;

namespace torneTec.Tests.SqliteDataKernel
{
    /// <summary>Part 031: the copy command of the interpreter, and the copy it hands out. Its kernels share the entity classes of one process, so the SqliteDataKernel tests run one at a time.</summary>
    [Collection("Data kernels")]
    public class XMLCommandsTests
    {
        /// <summary>
        /// Each call builds its own interpreter. Names are registered through the identity mapping,
        /// and the cast fails if the command returns anything other than the copy delegate.
        /// </summary>
        private static CopyFunctor GetCopyFunctor()
        {
            var interpreter = new SimpleInterpreter();
            RegisterCommands.Register(interpreter, n => n);
            var command = new XmlDocument();
            command.LoadXml("<GetCopyFunctor/>");
            return (CopyFunctor)interpreter.Interpret(command);
        }

        [Fact]
        public void GetCopyFunctor_CopiesTwoRelatedEntitiesThreeTimes()
        {
            Access access = ORM.Create(DataKernelORMTests.Model());
            IRelationAccessor toSlots = access.DataAspect.GetRelationAccessor("ToSlots");
            IDataAccessor<string> name = access.DataAspect.GetDataAccessor<string>("Name");
            // "other" is related to the rack but is not passed to the copy.
            IObjectBase rack = null, slot = null, other = null;
            DataKernelORMTests.Write(access, () =>
            {
                rack = access.DataAspect.GetGenerator<IObjectBase>("Rack").Generate();
                slot = access.DataAspect.GetGenerator<IObjectBase>("Slot").Generate();
                other = access.DataAspect.GetGenerator<IObjectBase>("Slot").Generate();
                name.SetValue(rack, "R");
                name.SetValue(slot, "S");
                // Add takes the child first and the parent second, as Children(rack) below shows.
                toSlots.Add(slot, rack);
                return toSlots.Add(other, rack);
            });

            ICollection<ICollection<IObjectBase>> tops = null;
            // The delegate fills tops through its out parameter. Its arguments are the kernel, the
            // entities to copy and the number of rounds, here 3.
            IResult result = DataKernelORMTests.Write(access, () => GetCopyFunctor()(out tops, access, new[] { rack, slot }, 3));

            Assert.True(result.Succeeded);
            // There are three rounds and four top-level racks: the original plus one copy per
            // round.
            Assert.Equal(3, tops.Count);
            IObjectBase[] racks = access.DataAspect.GetRelationAccessor("RackEntities").TopNodes.ToArray();
            Assert.Equal(4, racks.Length);
            // Each round holds one top entity, the rack copy; the copied slot hangs below it.
            foreach (IObjectBase copy in tops.Select(round => round.Single()))
            {
                Assert.NotEqual(rack, copy);
                Assert.Equal("R", name.GetValue(copy));
                // Each copy has two slots: a fresh copy of "S" first, then the original "other",
                // which was not in the copied set and is related as it is.
                IObjectBase[] slots = toSlots.Children(copy).ToArray();
                Assert.Equal(2, slots.Length);
                Assert.Equal("S", name.GetValue(slots[0]));
                Assert.NotEqual(slot, slots[0]);
                Assert.Equal(other, slots[1]);
            }
            // The original rack keeps its own two slots, in the same order.
            Assert.Equal(new[] { slot, other }, toSlots.Children(rack).ToArray());
            DataKernelORMTests.Close(access);
        }

        [Fact]
        public void Copy_OfAnEntityOfAnotherKernel_Fails()
        {
            // Two kernels from the same model, so the entity types match while the entities belong
            // to different kernels.
            Access access = ORM.Create(DataKernelORMTests.Model());
            Access other = ORM.Create(DataKernelORMTests.Model());
            IObjectBase foreign = DataKernelORMTests.Write(other, () => other.DataAspect.GetGenerator<IObjectBase>("Rack").Generate());
            DataKernelORMTests.Write(access, () => access.DataAspect.GetGenerator<IObjectBase>("Rack").Generate());

            ICollection<ICollection<IObjectBase>> tops;
            // The entity comes from the other kernel.
            IResult result = DataKernelORMTests.Write(access, () => TorneTec.DataAccessOperations.ApplicationData.Copy(access, new[] { foreign }, 1, out tops));

            // The copy fails with this message and adds nothing: the only rack is the one created
            // in this kernel.
            Assert.False(result.Succeeded);
            Assert.Contains("no entity of this data kernel", result.MessageInformation.Second);
            Assert.Single(access.DataAspect.GetRelationAccessor("RackEntities").TopNodes);
            DataKernelORMTests.Close(access);
            DataKernelORMTests.Close(other);
        }
    }
}
