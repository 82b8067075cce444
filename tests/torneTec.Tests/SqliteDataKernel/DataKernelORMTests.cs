/*
 * Tests a SQLite-backed ORM data kernel built from the Rack metamodel. Each test gets an Access
 * from ORM.Create, either on a database file or with only the model. It makes changes through
 * Write, which wraps an action in a write transaction, and releases the kernel with Close. Tests
 * reopen a file with a second Create to check what was stored, and check undo, rollback, change
 * events and custom properties, moving the storage file, cache lookups on two threads and failed
 * loads. DatabaseWithLoadHook is set into the kernel's private database field by reflection, so
 * code can run in the middle of the first property load.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Threading.Tasks;
using torneTec.Common.DataFramework.DataKernelBase;
using torneTec.Common.DataFramework.DataKernelORM.Database;
using torneTec.Common.DataFramework.DataKernelORM.Entities;
using torneTec.Common.DataFramework.DataKernelORM.RelationAccessors;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using TorneTec.Hbc.Data;
using Xunit;
using ORM = torneTec.Common.DataFramework.DataKernelORM.DataKernelORM;

namespace torneTec.Tests.SqliteDataKernel
{
    /// <summary>Part 030: the SQLite-backed kernel on the Rack metamodel. Its kernels share the entity classes of one process, so the SqliteDataKernel tests run one at a time.</summary>
    [Collection("Data kernels")]
    public class DataKernelORMTests : IDisposable
    {
        /// <summary>
        /// The model is resolved from the app domain's base directory, so Rack.xml must sit under
        /// SqliteDataKernel/Data in the test output folder.
        /// </summary>
        internal static string RackModel => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SqliteDataKernel", "Data", "Rack.xml");

        /// <summary>
        /// xUnit makes a new instance for every test, so each test gets its own folder; the "N"
        /// format gives 32 hex digits without dashes.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "SqliteDataKernel_" + Guid.NewGuid().ToString("N"));

        public DataKernelORMTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            // The delete is recursive and removes every database a test left in the folder, such
            // as data.db, moved.db and other.db.
            Directory.Delete(folder, true);
        }

        internal static TextReader[] Model()
        {
            // A new reader is made on each call because a StringReader can be read only once, and
            // every Create needs the whole model.
            return new TextReader[] { new StringReader(File.ReadAllText(RackModel)) };
        }

        internal static T Write<T>(Access access, Func<T> action)
        {
            // The transaction is ended in finally, so an assertion that fails inside the action
            // still closes it; the action's result passes through, and callers that need none
            // return 0.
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

        private string NewFile()
        {
            string path = Path.Combine(folder, "data.db");
            // Create on a path that does not exist throws (see the last test), so an empty file is
            // written first.
            File.WriteAllBytes(path, new byte[0]);
            return path;
        }

        internal static void Close(Access access)
        {
            ((IDisposable)((DataKernelTemplate<ORM>)access.DataAspect).Complement).Dispose();
        }

        [Fact]
        public void Create_StoresEntitiesValuesAndRelations_ASecondCreateFindsThem()
        {
            string path = NewFile();
            Access access = ORM.Create(path, Model());
            IObjectBase rack = null, slot1 = null, slot2 = null;
            Write(access, () =>
            {
                rack = access.DataAspect.GetGenerator<IObjectBase>("Rack").Generate();
                slot1 = access.DataAspect.GetGenerator<IObjectBase>("Slot").Generate();
                slot2 = access.DataAspect.GetGenerator<IObjectBase>("Slot").Generate();
                Assert.True(access.DataAspect.GetDataAccessor<string>("Name").SetValue(rack, "R1").Succeeded);
                Assert.True(access.DataAspect.GetDataAccessor<int>("Number").SetValue(slot2, 7).Succeeded);
                access.DataAspect.GetDataAccessor<IList<string>>("Labels").GetValue(rack).Add("front");
                // Both slots are added under the rack in one call; their order here is the order
                // that Children returns after reopening.
                Assert.True(access.DataAspect.GetRelationAccessor("ToSlots").Add(new[] { slot1, slot2 }, rack, null).Succeeded);
                return 0;
            });
            // The id of the last entity made is kept, so that after reopening the next Slot can be
            // checked to get the following id: if slot2 has id 3, the new slot must get 4.
            long highest = access.DataAspect.GetDataAccessor<long>("EntityId").GetValue(slot2);
            Close(access);

            Access again = ORM.Create(path, Model());
            // Single() also checks that exactly one Rack was stored.
            IObjectBase rack2 = again.DataAspect.GetRelationAccessor("RackEntities").TopNodes.Single();
            Assert.Equal("R1", again.DataAspect.GetDataAccessor<string>("Name").GetValue(rack2));
            Assert.Equal(new[] { "front" }, again.DataAspect.GetDataAccessor<IList<string>>("Labels").GetValue(rack2).ToArray());
            IObjectBase[] slots = again.DataAspect.GetRelationAccessor("ToSlots").Children(rack2).ToArray();
            // slot1 never had Number set, so it reads back the default 0; the expected {0, 7} also
            // shows that the children keep their insertion order.
            Assert.Equal(new[] { 0, 7 }, slots.Select(s => again.DataAspect.GetDataAccessor<int>("Number").GetValue(s)).ToArray());
            // ToRack goes the other way: the one child of a slot is its rack.
            Assert.Equal(new[] { rack2 }, again.DataAspect.GetRelationAccessor("ToRack").Children(slots[1]).ToArray());
            IObjectBase next = Write(again, () => again.DataAspect.GetGenerator<IObjectBase>("Slot").Generate());
            Assert.Equal(highest + 1, again.DataAspect.GetDataAccessor<long>("EntityId").GetValue(next));
            Close(again);
        }

        [Fact]
        public void UndoRollbackChangeEventsAndCustomProperty()
        {
            Access access = ORM.Create(Model());
            IDataAccessor<string> name = access.DataAspect.GetDataAccessor<string>("Name");
            IObjectBase rack = Write(access, () => access.DataAspect.GetGenerator<IObjectBase>("Rack").Generate());
            Write(access, () => name.SetValue(rack, "R1"));
            var changed = new List<IObjectBase>();
            // The handler adds rack once for each event whose Changed predicate matches it, so the
            // list counts the events that touched the rack.
            name.Changed += (sender, e) => changed.AddRange(new[] { rack }.Where(o => e.Changed.Apply(o)));

            Write(access, () => name.SetValue(rack, "R2"));
            Assert.Equal(new[] { rack }, changed);
            // The undo of the "R2" write raises Changed a second time, which brings the count to
            // 2.
            Assert.True(access.TransactionAspect.Undo().Succeeded);
            Assert.Equal("R1", name.GetValue(rack));
            Assert.Equal(2, changed.Count);

            // This transaction is opened by hand, so it can be rolled back instead of ended; both
            // the new Slot and "R3" must be discarded.
            IAccessTransaction t = access.TransactionAspect.StartWriteTransaction(true, false);
            access.DataAspect.GetGenerator<IObjectBase>("Slot").Generate();
            name.SetValue(rack, "R3");
            Assert.True(access.TransactionAspect.RollbackWriteTranaction(t).Succeeded);
            Assert.Empty(access.DataAspect.GetRelationAccessor("SlotEntities").TopNodes);
            Assert.Equal("R1", name.GetValue(rack));

            Write(access, () =>
            {
                // Generating a CustomProperty with a name and a type adds a new string property
                // "Colour", and an accessor for it can be fetched in the same transaction.
                access.DataAspect.GetGenerator<IObjectBase>("CustomProperty").Generate("Colour", typeof(string));
                return access.DataAspect.GetDataAccessor<string>("Colour").SetValue(rack, "red");
            });
            Assert.Equal("red", access.DataAspect.GetDataAccessor<string>("Colour").GetValue(rack));
            Close(access);
        }

        [Fact]
        public void Move_WorksOnTheNewFile_DisposeDeletesAFileInTheTempFolder()
        {
            Access access = ORM.Create(Model());
            IObjectBase rack = Write(access, () => access.DataAspect.GetGenerator<IObjectBase>("Rack").Generate());
            string moved = Path.Combine(folder, "moved.db");
            // Move changes where the open kernel stores its data; the write after it must land in
            // moved.db, as the reopen below shows.
            ORM.Move((DataKernelTemplate<ORM>)access.DataAspect, moved);
            Write(access, () => access.DataAspect.GetDataAccessor<string>("Name").SetValue(rack, "moved"));
            Close(access);
            Assert.True(File.Exists(moved));
            Access again = ORM.Create(moved, Model());
            IObjectBase found = again.DataAspect.GetRelationAccessor("RackEntities").TopNodes.Single();
            Assert.Equal("moved", again.DataAspect.GetDataAccessor<string>("Name").GetValue(found));

            // This path lies directly in the system temp folder, while moved.db lies in a
            // subfolder of it. Close deletes the first and keeps the second.
            string temp = Path.Combine(Path.GetTempPath(), "SqliteDataKernel_" + Guid.NewGuid().ToString("N") + ".db");
            ORM.Move((DataKernelTemplate<ORM>)again.DataAspect, temp);
            Assert.True(File.Exists(temp));
            Close(again);
            Assert.False(File.Exists(temp));
        }

        [Fact]
        public void Dispose_KeepsAFileGivenByARelativePath()
        {
            // CurrentDirectory is process-wide, so it is restored in finally; tests in the "Data
            // kernels" collection do not run in parallel with each other.
            string directory = Environment.CurrentDirectory;
            try
            {
                Environment.CurrentDirectory = folder;
                File.WriteAllBytes("data.db", new byte[0]);
                // The relative path "data.db" is resolved against the test folder set just above,
                // and Close must keep that file.
                Close(ORM.Create("data.db", Model()));
            }
            finally
            {
                Environment.CurrentDirectory = directory;
            }
            Assert.True(File.Exists(Path.Combine(folder, "data.db")));
        }

        [Fact]
        public void Undo_RevertsEveryWritingPhaseOfTheTransaction()
        {
            Access access = ORM.Create(Model());
            IAccessTransaction t = access.TransactionAspect.StartWriteTransaction(true, false);
            access.DataAspect.GetGenerator<IObjectBase>("Slot").Generate();
            // Switching to reading and back splits the transaction into two writing phases, each
            // of which generates one Slot.
            access.TransactionAspect.SwitchToReadingState(t);
            access.TransactionAspect.SwitchToWritingState(t);
            access.DataAspect.GetGenerator<IObjectBase>("Slot").Generate();
            access.TransactionAspect.EndWriteTransaction(t);
            Assert.Equal(2, access.DataAspect.GetRelationAccessor("SlotEntities").TopNodes.Count());

            // A single Undo reverts the whole transaction, so both slots go.
            Assert.True(access.TransactionAspect.Undo().Succeeded);
            Assert.Empty(access.DataAspect.GetRelationAccessor("SlotEntities").TopNodes);
            Close(access);
        }

        [Fact]
        public void Cache_LookupsOnTwoThreadsWhileEachEvictsTheOthersEntry_DoNotFail()
        {
            Access access = ORM.Create(Model());
            var kernel = (DataKernelTemplate<ORM>)access.DataAspect;
            var cache = new CacheLRU(kernel, 1);
            // Each set accessor is cast to EntitySet to reach the EntityType that the cache is
            // keyed on.
            EntityType[] types = new[] { "RackEntities", "SlotEntities" }.Select(n => (EntityType)((EntitySet)kernel.GetRelationAccessor(n)).EntityType).ToArray();
            Task[] readers = types.Select((type, i) => Task.Run(() =>
            {
                for (int n = 0; n < 100000; n++)
                {
                    // Thread i asks for types[(n + i) % 2], so at every step the two threads ask
                    // for different types; for example, at n = 0 thread 0 asks for Rack and thread
                    // 1 for Slot.
                    cache.GetTopNodes(types[(n + i) % 2]).Count();
                }
            })).ToArray();
            // WaitAll rethrows any exception from either loop, which makes the test fail.
            Task.WaitAll(readers);
            Close(access);
        }

        [Fact]
        public void Cache_AfterALoadThatFails_NewEntitiesStillGetTheirRows()
        {
            string path = NewFile();
            Access first = ORM.Create(path, Model());
            Write(first, () => first.DataAspect.GetGenerator<IObjectBase>("Rack").Generate());
            Close(first);
            Access again = ORM.Create(path, Model());
            // This entity belongs to a kernel over a different file, and that kernel is closed
            // right after.
            IObjectBase storedElsewhere = again.DataAspect.GetRelationAccessor("RackEntities").TopNodes.Single();
            Close(again);

            string other = Path.Combine(folder, "other.db");
            File.WriteAllBytes(other, new byte[0]);
            Access access = ORM.Create(other, Model());
            // Loading the foreign entity through the new kernel throws. After that failure, a
            // newly generated Slot must still write its row, and the reopen below checks that it
            // did.
            Assert.ThrowsAny<Exception>(() => access.DataAspect.GetDataAccessor<string>("Name").GetValue(storedElsewhere));
            Write(access, () => access.DataAspect.GetGenerator<IObjectBase>("Slot").Generate());
            Close(access);
            Access reopened = ORM.Create(other, Model());
            Assert.Single(reopened.DataAspect.GetRelationAccessor("SlotEntities").TopNodes);
            Close(reopened);
        }

        /// <summary>The kernel's database, which runs an action once when an entity's properties are first loaded.</summary>
        private sealed class DatabaseWithLoadHook : RealProxy
        {
            private readonly IDatabase database;
            /// <summary>
            /// Not readonly, because it is cleared after its first use.
            /// </summary>
            private Action onLoad;

            public DatabaseWithLoadHook(IDatabase database, Action onLoad)
                : base(typeof(IDatabase))
            {
                this.database = database;
                this.onLoad = onLoad;
            }

            public override System.Runtime.Remoting.Messaging.IMessage Invoke(System.Runtime.Remoting.Messaging.IMessage message)
            {
                var call = (IMethodCallMessage)message;
                if (call.MethodName == nameof(IDatabase.LoadProperties))
                {
                    // The action is taken and the field cleared before it runs, so a
                    // LoadProperties call made while it runs does not start it again.
                    Action action = onLoad;
                    onLoad = null;
                    action?.Invoke();
                }
                object[] args = call.Args;
                try
                {
                    // The same args array is passed to the real database and to the ReturnMessage,
                    // so values written to out or ref parameters reach the caller.
                    return new ReturnMessage(call.MethodBase.Invoke(database, args), args, args.Length, call.LogicalCallContext, call);
                }
                catch (TargetInvocationException e)
                {
                    // Returning the inner exception makes the proxy's caller see the database's
                    // own exception instead of the reflection wrapper.
                    return new ReturnMessage(e.InnerException, call);
                }
            }
        }

        [Fact]
        public void Cache_AnEntityCreatedWhileAnotherThreadLoadsOne_GetsItsRow()
        {
            string path = NewFile();
            Access first = ORM.Create(path, Model());
            Write(first, () => first.DataAspect.GetGenerator<IObjectBase>("Rack").Generate());
            Close(first);

            Access access = ORM.Create(path, Model());
            ORM complement = ((DataKernelTemplate<ORM>)access.DataAspect).Complement;
            // The private instance field "database" of ORM is read here and later replaced with
            // the proxy, which the cast to IDatabase accepts.
            FieldInfo field = typeof(ORM).GetField("database", BindingFlags.Instance | BindingFlags.NonPublic);
            var database = (IDatabase)field.GetValue(complement);
            Task creating = null;
            field.SetValue(complement, new DatabaseWithLoadHook(database, () =>
            {
                // A Slot is written on another thread while this thread is inside the load.
                // Wait(1000) returns after one second at most, so the load goes on even if the
                // writer is blocked behind it.
                creating = Task.Run(() => Write(access, () => access.DataAspect.GetGenerator<IObjectBase>("Slot").Generate()));
                creating.Wait(1000);
            }).GetTransparentProxy());
            IObjectBase rack = access.DataAspect.GetRelationAccessor("RackEntities").TopNodes.Single();
            // After the load the rack must be in the kernel's cache.
            Assert.True(complement.Cache.TryGetEntity(rack, out EntityBase loaded));
            // The writer must finish before the real database is put back and the kernel is
            // closed.
            creating.Wait();
            field.SetValue(complement, database);
            Close(access);

            Access reopened = ORM.Create(path, Model());
            // Exactly one Slot row must have reached the file, even though it was written during
            // the load.
            Assert.Single(reopened.DataAspect.GetRelationAccessor("SlotEntities").TopNodes);
            Close(reopened);
        }

        [Fact]
        public void Create_OnAFileThatDoesNotExist_Fails()
        {
            // Create on a missing file throws SQLiteException and does not create the file.
            Assert.Throws<System.Data.SQLite.SQLiteException>(() => ORM.Create(Path.Combine(folder, "missing.db"), Model()));
            Assert.False(File.Exists(Path.Combine(folder, "missing.db")));
        }
    }
}
