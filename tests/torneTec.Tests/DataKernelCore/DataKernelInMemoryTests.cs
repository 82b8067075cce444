/*
 * Exercises the in-memory data kernel built from the Garage model. Entities are created through
 * generators and edited through typed accessors, both fetched by name from the data aspect. Each
 * write goes between StartWriteTransaction and either EndWriteTransaction or a rollback. The tests
 * check that values and relations persist, that rollback, undo and redo revert whole transactions
 * and raise change events, and that to-one multiplicities and role types are enforced. They also
 * check custom and collection properties, and the refusal of writes outside transactions and of
 * reads from other threads during one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using torneTec.Common.DataFramework.DataKernelInMemory;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using TorneTec.Hbc.Data;
using Xunit;

namespace torneTec.Tests.DataKernelCore
{
    public class DataKernelInMemoryTests
    {
        /// <summary>The data aspect of some other kernel.</summary>
        private class ForeignDataAspect : DataAspect
        {
            /// <summary>
            /// Every member returns null. The class exists only to build an Access that this kernel
            /// did not create, so that LoadConfiguration refuses it.
            /// </summary>
            public override IDataAccessor<T> GetDataAccessor<T>(string name, params object[] dispatch) => null;

            public override IRelationAccessor GetRelationAccessor(string name, params object[] dispatch) => null;

            public override IGenerator<T> GetGenerator<T>(string name) => null;
        }

        /// <summary>
        /// Reads the model file anew on each access from DataKernelCore/Data below the test output
        /// directory, so the file has to be deployed there.
        /// </summary>
        internal static string Garage => File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DataKernelCore", "Data", "Garage.xml"));

        internal static Access CreateGarage()
        {
            // Each test builds its own fresh kernel, so no data or undo history leaks between
            // tests.
            return DataKernelInMemory.Create(new TextReader[] { new StringReader(Garage) });
        }

        /// <summary>
        /// Each call is one write transaction and so one undo step. The finally ends the
        /// transaction even when the action or an assertion inside it throws. Actions with nothing
        /// to return return 0.
        /// </summary>
        internal static T Write<T>(Access access, Func<T> action)
        {
            IAccessTransaction t = access.TransactionAspect.StartWriteTransaction(true, false);
            try
            {
                return action();
            }
            finally
            {
                access.TransactionAspect.EndWriteTransaction(t);
            }
        }

        [Fact]
        public void Create_GeneratesEntitiesWhosePropertiesAndRelationsAreKept()
        {
            Access access = CreateGarage();
            // A freshly created kernel reports no change even though its schema was just
            // configured; compare LoadConfiguration below.
            Assert.False(access.TransactionAspect.IsChanged);
            IDataAccessor<string> name = access.DataAspect.GetDataAccessor<string>("Name");
            IDataAccessor<int> age = access.DataAspect.GetDataAccessor<int>("Age");
            IRelationAccessor owns = access.DataAspect.GetRelationAccessor("Owns");
            IRelationAccessor ownedBy = access.DataAspect.GetRelationAccessor("OwnedBy");

            IObjectBase anna = null, car1 = null, car2 = null;
            Write(access, () =>
            {
                anna = access.DataAspect.GetGenerator<IObjectBase>("Person").Generate();
                car1 = access.DataAspect.GetGenerator<IObjectBase>("Car").Generate();
                car2 = access.DataAspect.GetGenerator<IObjectBase>("Car").Generate();
                Assert.True(name.SetValue(anna, "Anna").Succeeded);
                Assert.True(age.SetValue(anna, 41).Succeeded);
                // Add takes the children first, then the parent.
                Assert.True(owns.Add(new[] { car1, car2 }, anna, null).Succeeded);
                return 0;
            });

            Assert.Equal("Anna", name.GetValue(anna));
            Assert.Equal(41, age.GetValue(anna));
            Assert.Equal(new[] { car1, car2 }, owns.Children(anna).ToArray());
            // Adding to Owns also fills the inverse OwnedBy, so the second car sees its owner
            // without a separate write.
            Assert.Equal(new[] { anna }, ownedBy.Children(car2).ToArray());
            // Each generated entity joins the top nodes of its type's set relation, here
            // CarEntities.
            Assert.Equal(2, access.DataAspect.GetRelationAccessor("CarEntities").TopNodes.Count());
            Assert.True(access.TransactionAspect.IsChanged);
        }

        [Fact]
        public void RolledBackTransaction_LeavesNothing()
        {
            Access access = CreateGarage();
            IRelationAccessor people = access.DataAspect.GetRelationAccessor("PersonEntities");
            // Started directly instead of through Write, so that it can be rolled back rather than
            // ended.
            IAccessTransaction t = access.TransactionAspect.StartWriteTransaction(true, false);
            IObjectBase anna = access.DataAspect.GetGenerator<IObjectBase>("Person").Generate();
            access.DataAspect.GetDataAccessor<string>("Name").SetValue(anna, "Anna");
            // The new person is already visible in its set while the transaction is still open.
            Assert.Single(people.TopNodes);
            // Rolling back removes the generated entity and leaves no change flag and no undo
            // step.
            Assert.True(access.TransactionAspect.RollbackWriteTranaction(t).Succeeded);

            Assert.Empty(people.TopNodes);
            Assert.False(access.TransactionAspect.IsChanged);
            Assert.False(access.TransactionAspect.CanUndo);
        }

        [Fact]
        public void Undo_RevertsTheLastTransactionAndRaisesChangeEvents()
        {
            Access access = CreateGarage();
            IDataAccessor<string> plate = access.DataAspect.GetDataAccessor<string>("Plate");
            IRelationAccessor owns = access.DataAspect.GetRelationAccessor("Owns");
            IObjectBase anna = null, car = null;
            Write(access, () =>
            {
                anna = access.DataAspect.GetGenerator<IObjectBase>("Person").Generate();
                car = access.DataAspect.GetGenerator<IObjectBase>("Car").Generate();
                return plate.SetValue(car, "K-1");
            });
            var changed = new List<IObjectBase>();
            // e.Changed is a predicate over objects; the handler records which of the two watched
            // objects it reports.
            plate.Changed += (sender, e) => changed.AddRange(new[] { anna, car }.Where(o => e.Changed.Apply(o)));
            int relationEvents = 0;
            owns.Changed += (sender, e) => relationEvents += e.ChildrenChanged.Apply(anna) ? 1 : 0;

            // One transaction both relates and renames, giving one plate event for the car and one
            // relation event for the person.
            Write(access, () => { owns.Add(car, anna); return plate.SetValue(car, "K-2"); });
            Assert.Equal(new[] { car }, changed);
            Assert.Equal(1, relationEvents);

            // Undo raises the events again: the plate returning to "K-1" adds the car a second
            // time and the relation count goes to 2. The inverse OwnedBy is cleared as well.
            Assert.True(access.TransactionAspect.Undo().Succeeded);
            Assert.Equal("K-1", plate.GetValue(car));
            Assert.Empty(owns.Children(anna));
            Assert.Empty(access.DataAspect.GetRelationAccessor("OwnedBy").Children(car));
            Assert.Equal(new[] { car, car }, changed);
            Assert.Equal(2, relationEvents);

            Assert.True(access.TransactionAspect.Redo().Succeeded);
            Assert.Equal("K-2", plate.GetValue(car));
            Assert.Equal(new[] { car }, owns.Children(anna));

            // The two undos revert the redone second transaction and then the first, which created
            // the entities. A third undo fails because the kernel's creation itself is not an undo
            // step.
            Assert.True(access.TransactionAspect.Undo().Succeeded);
            Assert.True(access.TransactionAspect.Undo().Succeeded);
            Assert.Empty(access.DataAspect.GetRelationAccessor("CarEntities").TopNodes);
            Assert.False(access.TransactionAspect.Undo().Succeeded);
        }

        [Fact]
        public void LoadConfiguration_AddsAModelPartAndRefusesAnotherKernel()
        {
            Access access = CreateGarage();
            const string workshop = @"<Model xmlns=""urn:torneTec:Hbc:Data"">
  <ModelPartDefinition name=""Workshop"" version=""2"">
    <EntityType name=""Repair""><Property name=""Cost"" type=""System.Double"" /></EntityType>
  </ModelPartDefinition>
</Model>";
            // Adds a model part to an existing kernel and, unlike Create, marks the kernel as
            // changed.
            DataKernelInMemory.LoadConfiguration(access, new TextReader[] { new StringReader(workshop) });

            Assert.True(access.TransactionAspect.IsChanged);
            // The new type is usable at once. Generation and the value write are separate
            // transactions.
            IObjectBase repair = Write(access, () => access.DataAspect.GetGenerator<IObjectBase>("Repair").Generate());
            Write(access, () => access.DataAspect.GetDataAccessor<double>("Cost").SetValue(repair, 12.5));
            Assert.Equal(12.5, access.DataAspect.GetDataAccessor<double>("Cost").GetValue(repair));
            IEnumerable<IObjectBase> modelParts = access.DataAspect.GetRelationAccessor("ModelPartEntities").TopNodes;
            // Model parts are listed in the order they were loaded.
            Assert.Equal(new[] { "Garage", "Workshop" }, modelParts.Select(m => access.DataAspect.GetDataAccessor<string>("Name").GetValue(m)).ToArray());

            var other = new Access { DataAspect = new ForeignDataAspect() };
            // The foreign access is refused even with no readers to load.
            Assert.Throws<ArgumentException>(() => DataKernelInMemory.LoadConfiguration(other, new TextReader[0]));
        }

        [Fact]
        public void Accessors_RefuseWritesOutsideTransactionsAndValuesOfTheWrongType()
        {
            Access access = CreateGarage();
            IObjectBase anna = Write(access, () => access.DataAspect.GetGenerator<IObjectBase>("Person").Generate());
            IObjectBase car = Write(access, () => access.DataAspect.GetGenerator<IObjectBase>("Car").Generate());

            // A write outside a transaction throws instead of returning a failed result.
            Assert.Throws<AccessException>(() => access.DataAspect.GetDataAccessor<string>("Name").SetValue(anna, "Anna"));
            // The accessor's type must match the property's declared type, and the lookup itself
            // throws on a mismatch or an unknown name. Asking a car for a person's Age throws only
            // on GetValue.
            Assert.Throws<AccessException>(() => access.DataAspect.GetDataAccessor<int>("Name"));
            Assert.Throws<AccessException>(() => access.DataAspect.GetDataAccessor<string>("Colour"));
            Assert.Throws<AccessException>(() => access.DataAspect.GetDataAccessor<int>("Age").GetValue(car));
            Assert.Throws<AccessException>(() => access.DataAspect.GetGenerator<IObjectBase>("Boat"));
        }

        [Fact]
        public void WriteTransaction_KeepsOtherThreadsFromReading()
        {
            Access access = CreateGarage();
            IRelationAccessor people = access.DataAspect.GetRelationAccessor("PersonEntities");
            Exception seen = null;
            // Reads on a new thread and joins it, leaving in seen the exception thrown there, or
            // null.
            Action readElsewhere = () =>
            {
                var thread = new System.Threading.Thread(() => { try { people.TopNodes.ToList(); seen = null; } catch (Exception e) { seen = e; } });
                thread.Start();
                thread.Join();
            };
            IAccessTransaction t = access.TransactionAspect.StartWriteTransaction(true, false);
            readElsewhere();
            // While one thread holds a writing transaction, a read from another thread throws.
            Assert.IsType<AccessException>(seen);
            // The reading state keeps the transaction open but read-only, so generating is refused
            // until it ends.
            access.TransactionAspect.SwitchToReadingState(t);
            Assert.Throws<AccessException>(() => access.DataAspect.GetGenerator<IObjectBase>("Person").Generate());
            access.TransactionAspect.EndWriteTransaction(t);
            readElsewhere();
            Assert.Null(seen);
        }

        [Fact]
        public void ToOneRelation_KeepsItsMultiplicity()
        {
            Access access = CreateGarage();
            IRelationAccessor owns = access.DataAspect.GetRelationAccessor("Owns");
            IRelationAccessor ownedBy = access.DataAspect.GetRelationAccessor("OwnedBy");
            IGenerator<IObjectBase> person = access.DataAspect.GetGenerator<IObjectBase>("Person");
            IObjectBase anna = null, ben = null, car = null;
            Write(access, () =>
            {
                anna = person.Generate();
                ben = person.Generate();
                car = access.DataAspect.GetGenerator<IObjectBase>("Car").Generate();
                // OwnedBy is to-one: two owners for one car fail in a single Add. A person under a
                // person in Owns fails on the role type.
                Assert.False(ownedBy.Add(new[] { anna, ben }, car, null).Succeeded);
                Assert.False(owns.Add(new[] { anna }, ben, null).Succeeded);
                Assert.True(ownedBy.Add(anna, car).Succeeded);
                // From the OwnedBy side a second owner is refused. Adding the car under the other
                // person from the Owns side instead moves it, so the first person no longer owns
                // it.
                Assert.False(ownedBy.Add(ben, car).Succeeded);
                return owns.Add(car, ben);
            });

            Assert.Equal(new[] { ben }, ownedBy.Children(car).ToArray());
            Assert.Empty(owns.Children(anna));
            Assert.Equal(new[] { car }, owns.Children(ben).ToArray());
        }

        [Fact]
        public void Relations_AcceptOnlyTheTypesOfTheirRoles()
        {
            Access access = CreateGarage();
            IRelationAccessor drives = access.DataAspect.GetRelationAccessor("Drives");
            IObjectBase anna = null, ben = null, car = null;
            Write(access, () =>
            {
                anna = access.DataAspect.GetGenerator<IObjectBase>("Person").Generate();
                ben = access.DataAspect.GetGenerator<IObjectBase>("Person").Generate();
                car = access.DataAspect.GetGenerator<IObjectBase>("Car").Generate();
                // Drives only accepts a car under a person: a person under a person, or a person
                // under a car, both fail.
                Assert.False(drives.Add(ben, anna).Succeeded);
                Assert.False(drives.Add(anna, car).Succeeded);
                return drives.Add(car, anna);
            });

            Assert.Equal(new[] { car }, drives.Children(anna).ToArray());
            // Drives has no inverse relation, unlike Owns.
            Assert.Null(drives.InverseRelation);
        }

        [Fact]
        public void CustomProperty_CanBeAddedToAnyEntity()
        {
            Access access = CreateGarage();
            IObjectBase car = null;
            Write(access, () =>
            {
                // Generating a CustomProperty with a name and a type defines a property that any
                // entity can hold, here a car. The typed accessor must use that type.
                access.DataAspect.GetGenerator<IObjectBase>("CustomProperty").Generate("Colour", typeof(string));
                car = access.DataAspect.GetGenerator<IObjectBase>("Car").Generate();
                return access.DataAspect.GetDataAccessor<string>("Colour").SetValue(car, "red");
            });

            Assert.Equal("red", access.DataAspect.GetDataAccessor<string>("Colour").GetValue(car));
            Assert.Throws<AccessException>(() => access.DataAspect.GetDataAccessor<int>("Colour"));
        }

        [Fact]
        public void CustomProperty_KeepsItsValuesWhenSetNotDeleted()
        {
            Access access = CreateGarage();
            IObjectBase colour = null, car = null;
            Write(access, () =>
            {
                colour = access.DataAspect.GetGenerator<IObjectBase>("CustomProperty").Generate("Colour", typeof(string));
                car = access.DataAspect.GetGenerator<IObjectBase>("Car").Generate();
                return access.DataAspect.GetDataAccessor<string>("Colour").SetValue(car, "red");
            });

            // Writing False to IsDeleted on the property's own entity is a successful write that
            // keeps the stored values.
            Assert.True(Write(access, () => access.DataAspect.GetDataAccessor<torneTec.Common.Foundation.FundamentalTypes.Bool3>("IsDeleted").SetValue(colour, torneTec.Common.Foundation.FundamentalTypes.Bool3.False)).Succeeded);
            Assert.Equal("red", access.DataAspect.GetDataAccessor<string>("Colour").GetValue(car));
        }

        [Fact]
        public void Undo_RevertsEveryWritingPhaseOfTheTransaction()
        {
            Access access = CreateGarage();
            // One transaction with two writing phases around a reading phase. A single Undo
            // removes both cars, so the transaction is undone as a whole.
            IAccessTransaction t = access.TransactionAspect.StartWriteTransaction(true, false);
            access.DataAspect.GetGenerator<IObjectBase>("Car").Generate();
            access.TransactionAspect.SwitchToReadingState(t);
            access.TransactionAspect.SwitchToWritingState(t);
            access.DataAspect.GetGenerator<IObjectBase>("Car").Generate();
            access.TransactionAspect.EndWriteTransaction(t);
            Assert.Equal(2, access.DataAspect.GetRelationAccessor("CarEntities").TopNodes.Count());

            Assert.True(access.TransactionAspect.Undo().Succeeded);
            Assert.Empty(access.DataAspect.GetRelationAccessor("CarEntities").TopNodes);
        }

        [Fact]
        public void DeletedEntity_LeavesItsSetAndItsRelations()
        {
            Access access = CreateGarage();
            IRelationAccessor owns = access.DataAspect.GetRelationAccessor("Owns");
            IObjectBase anna = null, car = null;
            Write(access, () =>
            {
                anna = access.DataAspect.GetGenerator<IObjectBase>("Person").Generate();
                car = access.DataAspect.GetGenerator<IObjectBase>("Car").Generate();
                return owns.Add(car, anna);
            });
            IDataAccessor<torneTec.Common.Foundation.FundamentalTypes.Bool3> isDeleted =
                access.DataAspect.GetDataAccessor<torneTec.Common.Foundation.FundamentalTypes.Bool3>("IsDeleted");
            // Marking the car deleted removes it from CarEntities and from its owner's Owns. Undo
            // restores both the set membership and the relation.
            Write(access, () => isDeleted.SetValue(car, torneTec.Common.Foundation.FundamentalTypes.Bool3.True));

            Assert.Empty(access.DataAspect.GetRelationAccessor("CarEntities").TopNodes);
            Assert.Empty(owns.Children(anna));
            Assert.True(access.TransactionAspect.Undo().Succeeded);
            Assert.Single(access.DataAspect.GetRelationAccessor("CarEntities").TopNodes);
            Assert.Equal(new[] { car }, owns.Children(anna).ToArray());
        }

        [Fact]
        public void CollectionProperty_TakesPartInTransactions()
        {
            Access access = CreateGarage();
            IDataAccessor<IList<string>> tags = access.DataAspect.GetDataAccessor<IList<string>>("Tags");
            IObjectBase car = Write(access, () => access.DataAspect.GetGenerator<IObjectBase>("Car").Generate());
            // Adds to the list returned by GetValue are recorded by the transaction. Outside a
            // transaction the same Add throws, and Undo empties the list of the new car.
            Write(access, () => { tags.GetValue(car).Add("red"); tags.GetValue(car).Add("fast"); return 0; });
            Assert.Equal(new[] { "red", "fast" }, tags.GetValue(car).ToArray());
            Assert.Throws<AccessException>(() => tags.GetValue(car).Add("old"));

            Assert.True(access.TransactionAspect.Undo().Succeeded);
            Assert.Empty(tags.GetValue(car));
        }
    }
}
