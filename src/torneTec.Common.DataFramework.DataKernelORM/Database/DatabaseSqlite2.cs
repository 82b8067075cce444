using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Threading.Tasks;

using torneTec.Common.DataFramework.DataKernelORM.Entities;
using torneTec.Common.Foundation.FundamentalTypes;

using System.Data;
using System.Data.SQLite;

namespace torneTec.Common.DataFramework.DataKernelORM.Database
{
    #region DatabaseSqlite2 class

    /// <summary>
    /// <see cref="DatabaseSqlite"/> is an implementation of the <see cref="IDatabase"/> interface which represents
    /// an interface to a SQLite database.
    /// In this implementation each tuple is stored as follows.
    /// Conceptual terms, DatabaseTable are describd in <see cref="DatabaseTable"/>
    /// 
    /// <code>
    /// +--------+----------------------------------------------------+
    /// | Tuple  | (entity_type, entity_id, prop_1, prop_2, .., prop_N)
    /// +-----------------------------------------------------+ - - - +
    /// | Schema | ( Long      , Long     , Any   , Any   , ..   Any )
    /// +--------+----------------------------------------------------+
    /// | Column | Name        | Type      | Not Null | Column Index | - - - +
    /// +-----------------------------------------------------------+ - - - +
    /// | Cons.1 | Type_Id     | INTEGER   |Primary_Key   1(*tID, PID=null)| 
    /// | Cons.2 | Entity_Id   | INTEGER   |   12(*tID, eID, PID=null)     |
    /// | Cons.3 | Prop_Set    | BLOB      |                               |   
    /// +-----------------------------------------------------------+ - - - +
    ///    *tID = Type_Id, eID = Entity_Id, PID = Prop_Set
    /// </code>
    /// 
    /// In this implementation each relation is stored as follows.
    /// Conceptual terms, Database Table are describd in <see cref="DatabaseTable"/>
    /// 
    /// <code>
    /// +--------+---------------------------------------------------+
    /// | Tuple  | (relation, parent, child, order)
    /// +-----------------------------------------------------+ - - - +
    /// | Schema | ( Long   , Long   , Long , Int  )
    /// +--------+---------------------------------------------------+
    /// | Column | Name       | Type      | Not Null | Column Index |
    /// +-----------------------------------------------------------+ - - - +
    /// | Cons.1 | Relation   | INTEGER   |Primary_Key   123(*r, *p, *c)  |
    /// | Cons.2 | Parent     | INTEGER   |Primary_Key   123(*r, *p, *c)  |
    /// | Cons.3 | Child      | INTEGER   |Primary_Key   123(*r, *p, *c)  |
    /// | Cons.4 | OrderNumber| INTEGER   |   2((*r, *p, *c))             |   
    /// +-----------------------------------------------------------+ - - - +
    ///    *r = Relation, *p = Parent, *c = Child
    /// </code>
    /// </summary>
    public class DatabaseSqlite2 : IDatabase, IDisposable
    {
        #region Constants

        /// <summary>
        /// Each constant is the slot in preparedStmts holding the command built for it in
        /// ConnectWithConnectionString.
        /// </summary>
        private const int CmdLoadTypeIdAndPropertyValues = 0;
        private const int CmdWritePropertyValues = 1;
        private const int CmdCreateEntity = 2;
        private const int CmdDeleteEntity = 3;
        private const int CmdLoadEntities = 4;
        private const int CmdLoadSourceEntities = 5;
        private const int CmdLoadSourceEntitiesInverse = 6;
        private const int CmdLoadRelatedEntities = 7;
        private const int CmdLoadRelatedEntitiesOrdered = 8;
        private const int CmdLoadRelatedEntitiesInverse = 9;
        private const int CmdAddRelatedEntity = 10;
        private const int CmdAddRelatedEntityOrdered = 11;
        private const int CmdRemoveRelatedEntity = 12;
        private const int CmdClearRelatedEntities = 13;
        private const int CmdClearRelatedEntitiesInverse = 14;
        private const int CmdUpdateOrderNumber = 15;
        /// <summary>
        /// Queuing this many prepared writes triggers a flush from PrepareWrite.
        /// </summary>
        private const int PreparedWriteBatchCapacity = 100000;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructs <b>DatabaseSQlite</b> with a connection string.
        /// </summary>
        /// <param name="connectionString">Connection string to database</param>
        /// <param name="synchronousWrites">If true, further writes are delayed until the previous ones are complete.</param>
        /// <param name="entityIdFactory">Factory to create entity ids of the invovled model</param>
        public DatabaseSqlite2(string connectionString, bool synchronousWrites, EntityIdFactory entityIdFactory)
        {
            this.synchronousWrites = synchronousWrites;
            this.entityIdFactory = entityIdFactory;

            binaryFormatter = new BinaryFormatter();
            SurrogateSelector selector = new SurrogateSelector();
            Bool3Surrogate bool3Surrogate = new Bool3Surrogate();
            // Registered for all streaming contexts so every Bool3 inside a property array goes
            // through the surrogate.
            selector.AddSurrogate(typeof(Bool3), new StreamingContext(StreamingContextStates.All), bool3Surrogate);
            binaryFormatter.SurrogateSelector = selector;

            lockObject = new object();

            // Opens the connection and builds the commands but creates no tables;
            // CreateEnvironment does that.
            ConnectWithConnectionString(connectionString);
        }

        #endregion

        #region IDatabase

        /// <summary>
        /// Loads <see cref="Property"/> with id
        /// </summary>
        /// <param name="entityType">Type of the <see cref="EntityBase"/></param>
        /// <param name="property">Name of the property</param>
        /// <param name="id">The id of <see cref="EntityBase"/></param>
        /// <returns></returns>
        public object LoadProperty(EntityType entityType, string property, long id)
        {
            this.EnsureValidDatabaseState();

            long typeId;

            IEnumerable<object> properties = this.LoadProperties(id, out typeId);

            int pos = 0;

            // The value is located by the property's position in entityType.Properties, so that
            // order must match the array entity.Write() returned when the values were stored. For
            // an entity with no stored values the sequence is empty and ElementAt throws.
            foreach (Property item in entityType.Properties)
            {
                if (item.Name == property)
                {
                    return properties.ElementAt(pos);
                }

                pos++;
            }

            throw new Exception(string.Format("EntityType '{0}' has no Property named '{1}'.", entityType.Name, property));
        }

        /// <summary>
        /// Loads the properties of an <see cref="EntityBase"/> with the given id from the database.
        /// </summary>
        /// <param name="id">The id of the entity in database</param>
        /// <param name="typeId">Out parameter of the typeId</param>
        public IEnumerable<object> LoadProperties(long id, out long typeId)
        {
            this.EnsureValidDatabaseState();

            object propSet = null;
            lock (this.lockObject)
            {
                // The same command object is reused by every caller, so its parameter is set and
                // executed under the lock.
                SQLiteCommand command = preparedStmts[CmdLoadTypeIdAndPropertyValues];
                command.Parameters[0].Value = id;

                using (var reader = command.ExecuteReader())
                {
                    // Rows from CreateEntity or WriteProperty are visible only after ExecuteWrites
                    // has run their batch. LIMIT 1 takes a single row if an EntityId occurs twice,
                    // since the table has no unique constraint.
                    if (reader.Read())
                    {
                        typeId = reader.GetInt64(0);
                        propSet = reader.GetValue(1);
                    }
                    else
                    {
                        throw new Exception(string.Format("Invalid entity id: {0}.", id));
                    }
                }
            }

            // An entity created but never written has a NULL PropertyValues column and yields an
            // empty sequence.
            if (propSet == null || propSet is DBNull)
            {
                return Enumerable.Empty<object>();
            }

            object[] properties;
            using (MemoryStream ms = new MemoryStream((byte[])propSet))
            {
                // The blob holds the object array from entity.Write() and must be read with a
                // formatter carrying the same Bool3 surrogate it was written with.
                properties = (object[])binaryFormatter.Deserialize(ms);
            }

            return properties;
        }

        public void WriteProperty(EntityType entityType, string property, string value, EntityBase entity)
        {
            // The property and value arguments are not used: all values of the entity are
            // serialized at this moment and replace the whole stored blob.
            object[] properties = entity.Write();

            byte[] binary;
            using (MemoryStream ms = new MemoryStream())
            {
                binaryFormatter.Serialize(ms, properties);
                binary = ms.ToArray();
            }

            PrepareWrite(CmdWritePropertyValues, new object[] { binary, entity.Id });
        }

        public T ConvertFromDatabase<T>(object databaseValue)
        {
            // The cast unboxes, so T must be the exact stored type; a boxed long does not unbox to
            // int.
            return (T)databaseValue;
        }

        public string ConvertToDatabase<T>(T value)
        {
            return string.Empty;
        }

        /// <summary>
        /// Loads the related entities of the entity with the given id and the relation.
        /// </summary>
        /// <param name="relation">The relation</param>
        /// <param name="id">The id of the entity</param>
        public IEnumerable<EntityId> LoadRelatedEntities(Relation relation, EntityId id)
        {
            this.EnsureValidDatabaseState();

            SQLiteCommand command;
            if (relation.IsMainDirection)
            {
                if (relation.Ordered)
                {
                    command = preparedStmts[CmdLoadRelatedEntitiesOrdered];
                    command.Parameters[0].Value = relation.Id;
                    command.Parameters[1].Value = id.Id;
                }
                else
                {
                    command = preparedStmts[CmdLoadRelatedEntities];
                    command.Parameters[0].Value = relation.Id;
                    command.Parameters[1].Value = id.Id;
                }
            }
            else
            {
                command = preparedStmts[CmdLoadRelatedEntitiesInverse];
                command.Parameters[0].Value = relation.Inverse.Id;
                command.Parameters[1].Value = id.Id;
            }

            // LoadEntities is lazy and holds the lock and reader while enumerated; ToList reads
            // everything now so both are released before returning.
            return LoadEntities(command).ToList();
        }

        /// <summary>
        /// Adds a related <see cref="EntityId"/> to a <see cref="EntityBase"/>
        /// </summary>
        /// <param name="relation">The given <see cref="Relation"/> of the <see cref="EntityBase"/></param>
        /// <param name="id"><see cref="EntityId"/> of the entity</param>
        /// <param name="currentRelated"><see cref="IEnumerable{EntityId}" /> of already related entities</param>
        /// <param name="addId">new EntityId to add</param>
        public void AddRelatedEntity(Relation relation, EntityId id, IEnumerable<EntityId> currentRelated, EntityId addId)
        {
            if (relation.IsMainDirection)
            {
                if (relation.Ordered)
                {
                    // The new id is appended: with three current entries it gets order number 3,
                    // so currentRelated must not yet contain addId.
                    int orderNumber = currentRelated.Count();
                    PrepareWrite(CmdAddRelatedEntityOrdered, new object[] { relation.Id, id.Id, addId.Id, orderNumber });
                }
                else
                {
                    PrepareWrite(CmdAddRelatedEntity, new object[] { relation.Id, id.Id, addId.Id });
                }
            }
            else
            {
                if (relation.Inverse.Ordered)
                {
                    throw new NotImplementedException();
                }

                // The inverse direction is stored as a row of the main relation with parent and
                // child swapped; ordered inverse relations are not handled here.
                PrepareWrite(CmdAddRelatedEntity, new object[] { relation.Inverse.Id, addId.Id, id.Id });
            }
        }

        /// <summary>
        /// Add a range of related <see cref="EntityId"/> to a <see cref="EntityBase"/>
        /// </summary>
        /// <param name="relation">The given <see cref="Relation"/> of the <see cref="EntityBase"/></param>
        /// <param name="id"><see cref="EntityId"/> of the entity</param>
        /// <param name="currentRelated"><see cref="IEnumerable{EntityId}" /> of already related entities</param>
        /// <param name="index">Starting position to insert</param> 
        /// <param name="addIds"><see cref="EntityId"/>Ids which should be added</param>
        public void AddRelatedEntities(Relation relation, EntityId id, IEnumerable<EntityId> currentRelated, int index, IEnumerable<EntityId> addIds)
        {
            if (relation.IsMainDirection)
            {
                if (relation.Ordered)
                {
                    int addedCount = 0;
                    int orderNumber = index;

                    foreach (EntityId addId in addIds)
                    {
                        PrepareWrite(CmdAddRelatedEntityOrdered, new object[] { relation.Id, id.Id, addId.Id, orderNumber++ });
                        addedCount++;
                    }

                    // Renumbering starts behind the inserted block and numbers by position in
                    // currentRelated, so that list must already contain the new ids at their
                    // positions. Example: index 1 with two new ids gives them 1 and 2, and entries
                    // from position 3 on get 3, 4, and so on.
                    int nextIndex = index + addedCount;

                    PrepareOrderNumberUpdate(relation.Id, id.Id, nextIndex, currentRelated);
                }
                else
                {
                    foreach (EntityId addId in addIds)
                    {
                        PrepareWrite(CmdAddRelatedEntity, new object[] { relation.Id, id.Id, addId.Id });
                    }
                }
            }
            else
            {
                if (relation.Inverse.Ordered)
                {
                    throw new NotImplementedException();
                }

                foreach (EntityId addId in addIds)
                {
                    PrepareWrite(CmdAddRelatedEntity, new object[] { relation.Inverse.Id, addId.Id, id.Id });
                }
            }
        }

        /// <summary>
        /// Removes a related <see cref="EntityId"/> of a <see cref="EntityBase"/>
        /// </summary>
        /// <param name="relation">The given <see cref="Relation"/> of the <see cref="EntityBase"/></param>
        /// <param name="id"><see cref="EntityId"/> of the entity</param>
        /// <param name="currentRelated"><see cref="IEnumerable{EntityId}" /> of already related entities</param>
        /// <param name="index">Starting position to remove</param>
        /// <param name="removeId"> <see cref="EntityId"/> which should be removed</param>
        public void RemoveRelatedEntity(Relation relation, EntityId id, IEnumerable<EntityId> currentRelated, int index, EntityId removeId)
        {
            if (relation.IsMainDirection)
            {
                if (relation.Ordered)
                {
                    PrepareWrite(CmdRemoveRelatedEntity, new object[] { relation.Id, id.Id, removeId.Id });
                    // Entries from index on are renumbered by their position in currentRelated, so
                    // that list should no longer hold removeId when ExecuteWrites enumerates it.
                    PrepareOrderNumberUpdate(relation.Id, id.Id, index, currentRelated);
                }
                else
                {
                    PrepareWrite(CmdRemoveRelatedEntity, new object[] { relation.Id, id.Id, removeId.Id });
                }
            }
            else
            {
                if (relation.Inverse.Ordered)
                {
                    throw new NotImplementedException();
                }

                PrepareWrite(CmdRemoveRelatedEntity, new object[] { relation.Inverse.Id, removeId.Id, id.Id });
            }
        }

        /// <summary>
        /// Removes related <see cref="EntityId"/>s of a <see cref="EntityBase"/>
        /// </summary>
        /// <param name="relation">The given <see cref="Relation"/> of the <see cref="EntityBase"/></param>
        /// <param name="id"><see cref="EntityId"/> of the entity</param>
        /// <param name="currentRelated"><see cref="IEnumerable{EntityId}" /> of already related entities</param>
        /// <param name="index">Starting position to remove</param>
        /// <param name="removeIds">to be removed <see cref="EntityId"/>Ids</param>
        public void RemoveRelatedEntities(Relation relation, EntityId id, IEnumerable<EntityId> currentRelated, int index, IEnumerable<EntityId> removeIds)
        {
            if (relation.IsMainDirection)
            {
                if (relation.Ordered)
                {
                    foreach (long removeId in removeIds.Select(x => x.Id))
                    {
                        PrepareWrite(CmdRemoveRelatedEntity, new object[] { relation.Id, id.Id, removeId });
                    }

                    PrepareOrderNumberUpdate(relation.Id, id.Id, index, currentRelated);
                }
                else
                {
                    foreach (long removeId in removeIds.Select(x => x.Id))
                    {
                        PrepareWrite(CmdRemoveRelatedEntity, new object[] { relation.Id, id.Id, removeId });
                    }
                }
            }
            else
            {
                if (relation.Inverse.Ordered)
                {
                    throw new NotImplementedException();
                }

                foreach (long removeId in removeIds.Select(x => x.Id))
                {
                    PrepareWrite(CmdRemoveRelatedEntity, new object[] { relation.Inverse.Id, removeId, id.Id });
                }
            }
        }

        /// <summary>
        /// Clears related <see cref="EntityId"/> of a <see cref="EntityBase"/>
        /// </summary>
        /// <param name="relation">The given <see cref="Relation"/> of the <see cref="EntityBase"/></param>
        /// <param name="id"><see cref="EntityId"/> of the entity</param>
        public void ClearRelatedEntities(Relation relation, EntityId id)
        {
            if (relation.IsMainDirection)
            {
                if (relation.Ordered)
                {
                    PrepareWrite(CmdClearRelatedEntities, new object[] { relation.Id, id.Id });
                }
                else
                {
                    PrepareWrite(CmdClearRelatedEntities, new object[] { relation.Id, id.Id });
                }
            }
            else
            {
                if (relation.Inverse.Ordered)
                {
                    throw new NotImplementedException();
                }

                // Removes every main-relation row in which this entity is the child.
                PrepareWrite(CmdClearRelatedEntitiesInverse, new object[] { relation.Inverse.Id, id.Id });
            }
        }

        /// <summary>
        /// Sets a related <see cref="EntityId"/> of a <see cref="EntityBase"/>
        /// </summary>
        /// <param name="relation">The given <see cref="Relation"/> of the <see cref="EntityBase"/></param>
        /// <param name="id"><see cref="EntityId"/> of the entity</param>
        /// <param name="setId">to be set <see cref="EntityId"/>Id</param>
        public void SetRelatedEntity(Relation relation, EntityId id, EntityId setId)
        {
            if (relation.IsMainDirection)
            {
                if (relation.Ordered)
                {
                    // The clear is queued before the add and queued writes run in order, so the
                    // new row remains; as the only entry it gets order number 0.
                    PrepareWrite(CmdClearRelatedEntities, new object[] { relation.Id, id.Id });
                    PrepareWrite(CmdAddRelatedEntityOrdered, new object[] { relation.Id, id.Id, setId.Id, 0 });
                }
                else
                {
                    PrepareWrite(CmdClearRelatedEntities, new object[] { relation.Id, id.Id });
                    PrepareWrite(CmdAddRelatedEntity, new object[] { relation.Id, id.Id, setId.Id });
                }
            }
            else
            {
                if (relation.Inverse.Ordered)
                {
                    throw new NotImplementedException();
                }

                PrepareWrite(CmdClearRelatedEntitiesInverse, new object[] { relation.Inverse.Id, id.Id });
                PrepareWrite(CmdAddRelatedEntity, new object[] { relation.Inverse.Id, setId.Id, id.Id });
            }
        }

        /// <summary>
        /// Loads the top nodes of <see cref="EntityType"/> (only entities which have no parent).
        /// </summary>
        /// <param name="entityType">The type of the entity.</param>
        /// <returns>The ids of the top nodes.</returns>
        public HashSet<EntityId> LoadTopNodes(EntityType entityType)
        {
            this.EnsureValidDatabaseState();

            // The query returns every entity with this TypeId; no parent filter is applied.
            SQLiteCommand command = preparedStmts[CmdLoadEntities];
            command.Parameters[0].Value = entityType.Id;

            HashSet<EntityId> entityIds = new HashSet<EntityId>();
            lock (this.lockObject)
            {
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        entityIds.Add(this.entityIdFactory.GetEntityId(reader.GetInt64(0), entityType.Id));
                    }
                }
            }

            return entityIds;
        }

        /// <summary>
        /// Loads all related <see cref="EntityId"/> of a relation
        /// </summary>
        /// <param name="relation">Relation of the model type</param>
        public HashSet<EntityId> LoadSourceEntities(Relation relation)
        {
            this.EnsureValidDatabaseState();

            SQLiteCommand command;
            if (relation.IsMainDirection)
            {
                command = preparedStmts[CmdLoadSourceEntities];
                command.Parameters[0].Value = relation.Id;
            }
            else
            {
                command = preparedStmts[CmdLoadSourceEntitiesInverse];
                command.Parameters[0].Value = relation.Inverse.Id;
            }

            return new HashSet<EntityId>(LoadEntities(command));
        }

        private IEnumerable<EntityId> LoadEntities(SQLiteCommand command)
        {
            // The lock and the open reader are held from the first MoveNext until enumeration ends
            // or the enumerator is disposed, so callers must consume it fully and promptly.
            lock (this.lockObject)
            {
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        yield return this.entityIdFactory.GetEntityId(reader.GetInt64(0));
                    }
                }
            }
        }

        /// <summary>
        /// Creates an <see cref="EntityBase"/>
        /// </summary>
        /// <param name="entityType">The <see cref="EntityType"/></param>
        /// <param name="id">The <see cref="EntityId"/> - value of the entity</param>
        public void CreateEntity(EntityType entityType, long id)
        {
            PrepareWrite(CmdCreateEntity, new object[] { entityType.Id, id });
        }

        /// <summary>
        /// Creates a database environment-tables with <see cref="Relations"/> and <see cref="Entities"/>
        /// </summary>
        public void CreateEnvironment()
        {
            // No primary key or unique constraint is declared, so duplicate entity or relation
            // rows are not rejected. Parent_index serves lookups and deletes by relation and
            // parent, Child_index those by relation and child.
            string statement = string.Format(@"CREATE TABLE IF NOT EXISTS Entities (TypeId {0}, EntityId {0}, PropertyValues {1}); CREATE INDEX IF NOT EXISTS TypeId_index ON Entities(TypeId); CREATE INDEX IF NOT EXISTS EntityId_index ON Entities(EntityId); CREATE TABLE IF NOT EXISTS Relations (Relation {0}, Parent {0}, Child {0}, OrderNumber {2}); CREATE INDEX IF NOT EXISTS Parent_index ON Relations(Relation, Parent, Child); CREATE INDEX IF NOT EXISTS Child_index ON Relations(Relation, Child);", GetDatabaseType(typeof(long)), GetDatabaseType(typeof(object[])), GetDatabaseType(typeof(int)));

            // force the write of this statement, because is cannot be prepared easily.
            forceSynchronousWrite = true;

            // The statement is only queued; it runs at the next ExecuteWrites, which the flag
            // makes synchronous.
            PrepareWrite(statement);
        }

        public void CreateEntityType(EntityType entityType)
        {
            // nothing to do here - in SQLLite, we do not have tables for each entity type.
        }

        public void CreateRelation(Relation relation)
        {
            // nothing to do here - in SQLLite, we do not have tables for each relation type.
        }

        /// <summary>
        /// Deletes an <see cref="EntityBase"/>.
        /// </summary>
        /// <param name="entityType">The <see cref="EntityType"/></param>
        /// <param name="id">The <see cref="EntityId"/> - value of the entity</param>
        public void DeleteEntity(EntityType entityType, long id)
        {
            PrepareWrite(CmdDeleteEntity, new object[] { id });
        }

        /// <summary>
        /// This method write the cached writes to the database.
        /// </summary>
        public void ExecuteWrites()
        {
            // A failure from a background batch is kept until the next call and thrown here once,
            // then cleared; only the latest failure is kept and its batch is not run again.
            var failure = this.asyncWriteException;
            if (failure != null)
            {
                this.asyncWriteException = null;
                throw new Exception("A previous asynchronous write failed.", failure);
            }

            // The queues are swapped for fresh ones before any write runs, so calls made while a
            // background batch executes land in the next batch rather than the one being written.
            var prepared = this.preparedWriteBatch;
            this.preparedWriteBatch = new List<KeyValuePair<Int32, Object[]>>(PreparedWriteBatchCapacity);

            // Order-number updates are appended after every queued insert and delete, so within
            // the transaction they renumber rows that already exist. For each (relation, parent)
            // the captured list is enumerated only now, skipping the first index items and
            // numbering the rest by position: index 2 over [a, b, c, d, e] writes c=2, d=3, e=4.
            foreach (var kvp in this.preparedIndexUpdates)
            {
                long relation = kvp.Key.First;
                long parent = kvp.Key.Second;
                int index = kvp.Value.First;

                foreach (var child in kvp.Value.Second.Skip(index))
                {
                    prepared.Add(new KeyValuePair<Int32, Object[]>(
                            CmdUpdateOrderNumber,
                            new object[] { index++, relation, parent, child.Id }));
                }
            }
            this.preparedIndexUpdates = new Dictionary<Pair<long, long>, Pair<int, IEnumerable<EntityId>>>();

            var batch = this.nonPreparedWriteBatch;
            this.nonPreparedWriteBatch = new List<string>();

            // The flag set by CreateEnvironment makes this one batch run on the calling thread and
            // is then cleared, so the tables exist when this call returns.
            if (this.synchronousWrites || this.forceSynchronousWrite)
            {
                this.forceSynchronousWrite = false;
                this.ExecuteWrites(batch, prepared);
                return;
            }

            // Counted before the task is queued so that Disconnect waits for it even before it
            // reaches the lock; the private overload counts it a second time while it runs.
            Interlocked.Increment(ref this.pendingWrites);
            Task.Run(() =>
            {
                try
                {
                    this.ExecuteWrites(batch, prepared);
                }
                catch (Exception ex)
                {
                    this.asyncWriteException = ex;
                }
                finally
                {
                    Interlocked.Decrement(ref this.pendingWrites);
                }
            });
        }

        /// <summary>
        /// Disconnects from the database.
        /// </summary>
        public void Disconnect()
        {
            if (this.connection != null)
            {
                // Waits only for batches already handed to ExecuteWrites; writes still in the
                // queues are not run here, and Connect starts with empty queues.
                WaitForPendingWrites();

                foreach (SQLiteCommand preparedWrite in this.preparedStmts)
                {
                    preparedWrite.Dispose();
                }

                connection.Close();
                connection.Dispose();
                connection = null;
            }
        }

        /// <summary>
        /// Connects to the database.
        /// </summary>
        /// <param name="connectionString">DatabaseName of the database</param>
        public void Connect(string connectionString)
        {
            if (this.connection != null)
            {
                throw new Exception("There is still an active connection.");
            }

            this.ConnectWithConnectionString(connectionString);
        }

        /// <summary>
        /// Gets the highest id used in the database.
        /// </summary>
        /// <returns>The highest id used in the database.</returns>
        public long GetHighestIdUsed()
        {
            this.EnsureValidDatabaseState();

            object result;
            using (var command = this.connection.CreateCommand())
            {
                command.CommandText = "SELECT MAX(EntityId) FROM Entities;";
                result = command.ExecuteScalar();
            }

            // MAX over an empty table yields NULL, which is reported as 0. Only the Entities table
            // is consulted.
            if (result is DBNull)
            {
                return 0;
            }

            return long.Parse(result.ToString());
        }

        #endregion

        #region Internal

        /// <summary>
        /// This method write the statements to the database using the connection.
        /// </summary>
        private void ExecuteWrites(IEnumerable<string> writes, IEnumerable<KeyValuePair<Int32, Object[]>> preparedWrites)
        {
            Interlocked.Increment(ref this.pendingWrites);
            lock (this.lockObject)
            {
                try
                {
                    // Plain statements run before the prepared writes of the same batch, so tables
                    // from CreateEnvironment exist before queued inserts touch them. The batch is
                    // one transaction; if any statement throws, Commit is not reached and the
                    // transaction is disposed uncommitted.
                    using (var transaction = connection.BeginTransaction())
                    {
                        using (var command = connection.CreateCommand())
                        {
                            foreach (string statement in writes)
                            {
                                command.CommandText = statement;
                                command.ExecuteNonQuery();
                            }
                        }

                        foreach (var write in preparedWrites)
                        {
                            SQLiteCommand command = this.preparedStmts[write.Key];
                            int param = 0;
                            // Arguments are bound by position, so each queued array must list its
                            // values in the order of the @p0, @p1, ... parameters of its command.
                            foreach (object arg in write.Value)
                            {
                                command.Parameters[param].Value = arg;

                                param++;
                            }

                            command.ExecuteNonQuery();
                        }

                        transaction.Commit();
                    }
                }
                finally
                {
                    Interlocked.Decrement(ref this.pendingWrites);
                }
            }
        }

        private void PrepareWrite(string statement)
        {
            this.nonPreparedWriteBatch.Add(statement);
        }

        private void PrepareWrite(int cmd, object[] arguments)
        {
            // Writes are only queued here, and loads do not see them until ExecuteWrites has run
            // them. Reaching the capacity flushes at once, which also runs pending order-number
            // updates and may throw a stored background failure from inside the calling write
            // method.
            this.preparedWriteBatch.Add(new KeyValuePair<int, object[]>(cmd, arguments));

            if (this.preparedWriteBatch.Count == PreparedWriteBatchCapacity)
            {
                this.ExecuteWrites();
            }
        }

        private void PrepareOrderNumberUpdate(long relation, long parent, int index, IEnumerable<EntityId> currentRelated)
        {
            // Only one pending renumbering is kept per (relation, parent). A later call can lower
            // its start index, but the list captured by the first call is the one ExecuteWrites
            // enumerates, so it must hold the final order by then.
            Pair<long, long> key = FTuple.Get(relation, parent);

            Pair<int, IEnumerable<EntityId>> indexCurrentRelated;
            if (this.preparedIndexUpdates.TryGetValue(key, out indexCurrentRelated))
            {
                if (index < indexCurrentRelated.First)
                {
                    indexCurrentRelated.First = index;
                }
            }
            else
            {
                preparedIndexUpdates.Add(
                    key,
                    FTuple.Get<Int32, IEnumerable<EntityId>>(index, currentRelated));
            }
        }

        private void EnsureValidDatabaseState()
        {
        }

        private void ConnectWithConnectionString(string connectionString)
        {
            this.connection = new SQLiteConnection(connectionString);
            this.connection.Open();

            string[] pragmas = new string[]
            {
                "PRAGMA foreign_keys=OFF;",
                "PRAGMA synchronous=OFF;",
                "PRAGMA journal_mode=OFF"
            };

            using (var command = this.connection.CreateCommand())
            {
                foreach (string pragma in pragmas)
                {
                    command.CommandText = pragma;
                    command.ExecuteNonQuery();
                }
            }

            // Every connect starts with empty queues and no pending renumbering.
            this.nonPreparedWriteBatch = new List<string>();
            this.preparedWriteBatch = new List<KeyValuePair<Int32, Object[]>>(PreparedWriteBatchCapacity);
            this.preparedIndexUpdates = new Dictionary<Pair<long, long>, Pair<int, IEnumerable<EntityId>>>();

            // One slot per Cmd constant, 0 through 15; a new command needs both a constant and a
            // larger array.
            this.preparedStmts = new SQLiteCommand[16];

            SQLiteCommand cmd;

            cmd = this.connection.CreateCommand();
            cmd.CommandText = "SELECT TypeId, PropertyValues FROM Entities WHERE EntityId = @p0 LIMIT 1;";
            cmd.Parameters.Add("@p0", DbType.Int64);
            this.preparedStmts[CmdLoadTypeIdAndPropertyValues] = cmd;

            cmd = this.connection.CreateCommand();
            cmd.CommandText = "UPDATE Entities SET PropertyValues = @p0 WHERE EntityId = @p1;";
            cmd.Parameters.Add("@p0", DbType.Binary);
            cmd.Parameters.Add("@p1", DbType.Int64);
            this.preparedStmts[CmdWritePropertyValues] = cmd;

            cmd = this.connection.CreateCommand();
            cmd.CommandText = "INSERT INTO Entities (TypeId, EntityId) VALUES (@p0, @p1);";
            cmd.Parameters.Add("@p0", DbType.Int64);
            cmd.Parameters.Add("@p1", DbType.Int64);
            this.preparedStmts[CmdCreateEntity] = cmd;

            cmd = this.connection.CreateCommand();
            cmd.CommandText = "DELETE FROM Entities WHERE EntityId = @p0;";
            cmd.Parameters.Add("@p0", DbType.Int64);
            this.preparedStmts[CmdDeleteEntity] = cmd;

            cmd = this.connection.CreateCommand();
            cmd.CommandText = "SELECT EntityId FROM Entities WHERE TypeId = @p0;";
            cmd.Parameters.Add("@p0", DbType.Int64);
            this.preparedStmts[CmdLoadEntities] = cmd;

            cmd = this.connection.CreateCommand();
            cmd.CommandText = "SELECT DISTINCT Parent FROM Relations WHERE Relation = @p0;";
            cmd.Parameters.Add("@p0", DbType.Int64);
            this.preparedStmts[CmdLoadSourceEntities] = cmd;

            cmd = this.connection.CreateCommand();
            cmd.CommandText = "SELECT DISTINCT Child FROM Relations WHERE Relation = @p0;";
            cmd.Parameters.Add("@p0", DbType.Int64);
            this.preparedStmts[CmdLoadSourceEntitiesInverse] = cmd;

            cmd = this.connection.CreateCommand();
            cmd.CommandText = "SELECT Child FROM Relations WHERE Relation = @p0 AND Parent = @p1;";
            cmd.Parameters.Add("@p0", DbType.Int64);
            cmd.Parameters.Add("@p1", DbType.Int64);
            this.preparedStmts[CmdLoadRelatedEntities] = cmd;

            cmd = this.connection.CreateCommand();
            cmd.CommandText = "SELECT Child FROM Relations WHERE Relation = @p0 AND Parent = @p1 ORDER BY OrderNumber;";
            cmd.Parameters.Add("@p0", DbType.Int64);
            cmd.Parameters.Add("@p1", DbType.Int64);
            this.preparedStmts[CmdLoadRelatedEntitiesOrdered] = cmd;

            cmd = this.connection.CreateCommand();
            cmd.CommandText = "SELECT Parent FROM Relations WHERE Relation = @p0 AND Child = @p1;";
            cmd.Parameters.Add("@p0", DbType.Int64);
            cmd.Parameters.Add("@p1", DbType.Int64);
            this.preparedStmts[CmdLoadRelatedEntitiesInverse] = cmd;

            cmd = this.connection.CreateCommand();
            // OrderNumber stays NULL for unordered rows; SQLite sorts NULLs first under ORDER BY.
            cmd.CommandText = "INSERT INTO Relations (Relation, Parent, Child) VALUES (@p0, @p1, @p2);";
            cmd.Parameters.Add("@p0", DbType.Int64);
            cmd.Parameters.Add("@p1", DbType.Int64);
            cmd.Parameters.Add("@p2", DbType.Int64);
            this.preparedStmts[CmdAddRelatedEntity] = cmd;

            cmd = this.connection.CreateCommand();
            cmd.CommandText = "INSERT INTO Relations (Relation, Parent, Child, OrderNumber) VALUES (@p0, @p1, @p2, @p3);";
            cmd.Parameters.Add("@p0", DbType.Int64);
            cmd.Parameters.Add("@p1", DbType.Int64);
            cmd.Parameters.Add("@p2", DbType.Int64);
            cmd.Parameters.Add("@p3", DbType.Int32);
            this.preparedStmts[CmdAddRelatedEntityOrdered] = cmd;

            cmd = this.connection.CreateCommand();
            cmd.CommandText = "DELETE FROM Relations WHERE Relation = @p0 AND Parent = @p1 AND Child = @p2;";
            cmd.Parameters.Add("@p0", DbType.Int64);
            cmd.Parameters.Add("@p1", DbType.Int64);
            cmd.Parameters.Add("@p2", DbType.Int64);
            this.preparedStmts[CmdRemoveRelatedEntity] = cmd;

            cmd = this.connection.CreateCommand();
            cmd.CommandText = "DELETE FROM Relations WHERE Relation = @p0 AND Parent = @p1;";
            cmd.Parameters.Add("@p0", DbType.Int64);
            cmd.Parameters.Add("@p1", DbType.Int64);
            this.preparedStmts[CmdClearRelatedEntities] = cmd;

            cmd = this.connection.CreateCommand();
            cmd.CommandText = "DELETE FROM Relations WHERE Relation = @p0 AND Child = @p1;";
            cmd.Parameters.Add("@p0", DbType.Int64);
            cmd.Parameters.Add("@p1", DbType.Int64);
            this.preparedStmts[CmdClearRelatedEntitiesInverse] = cmd;

            cmd = this.connection.CreateCommand();
            cmd.CommandText = "UPDATE Relations SET OrderNumber = @p0 WHERE Relation = @p1 AND Parent = @p2 AND Child = @p3;";
            cmd.Parameters.Add("@p0", DbType.Int32);
            cmd.Parameters.Add("@p1", DbType.Int64);
            cmd.Parameters.Add("@p2", DbType.Int64);
            cmd.Parameters.Add("@p3", DbType.Int64);
            this.preparedStmts[CmdUpdateOrderNumber] = cmd;
        }

        private void Reconnect()
        {
            // Read first, because Disconnect sets connection to null.
            string connectionStringBackup = this.connection.ConnectionString;
            this.Disconnect();
            this.Connect(connectionStringBackup);
        }

        private void WaitForPendingWrites()
        {
            // Entering the empty lock blocks while a batch holds it, so the loop does not spin
            // through a running transaction.
            while (this.pendingWrites > 0)
            {
                lock (this.lockObject)
                {
                }
            }
        }

        /// <summary>
        /// Only long, int and object[] are requested here; unmatched types fall through to NONE,
        /// which is how the PropertyValues column is declared.
        /// </summary>
        private string GetDatabaseType(Type type)
        {
            if (type == typeof(sbyte)) return "NONE";
            if (type == typeof(byte)) return "NONE";

            if (type == typeof(short)) return "INTEGER";
            if (type == typeof(ushort)) return "INTEGER";
            if (type == typeof(int)) return "INTEGER";
            if (type == typeof(uint)) return "INTEGER";
            if (type == typeof(long)) return "INTEGER";
            if (type == typeof(ulong)) return "INTEGER";

            if (type == typeof(char)) return "TEXT";

            if (type == typeof(float)) return "TEXT";
            if (type == typeof(double)) return "TEXT";
            if (type == typeof(decimal)) return "TEXT";

            if (type == typeof(bool)) return "INTEGER";

            if (type.IsEnum) return "TEXT";

            return "NONE";
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
        }

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        /// <param name="disposing">
        /// <see langword="true"/> to release both managed and unmanaged resources; <see langword="false"/>
        /// to release only unmanaged resources.
        /// </param>
        private void Dispose(bool disposing)
        {
            // The flag is set first so a second Dispose does nothing.
            if (!this.disposed)
            {
                this.disposed = true;

                if (disposing)
                {
                    this.Disconnect();
                }
            }
        }

        #endregion

        public class Bool3Surrogate : ISerializationSurrogate
        {
            public void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
            {
                Bool3 b3 = (Bool3)obj;

                // Stored blobs use 2 for true, 1 for false and 0 for unknown; changing these
                // numbers changes how existing data is read.
                int val = b3.IsTrue ? 2 : b3.IsFalse ? 1 : 0;

                info.AddValue("value", val);
            }

            public object SetObjectData(object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
            {
                int val = info.GetInt32("value");

                // Any value other than 2 or 1 reads back as Unknown.
                return (val == 2 ? Bool3.True : val == 1 ? Bool3.False : Bool3.Unknown);
            }
        }

        #region Fields

        /// <summary>
        /// Connection to the database
        /// </summary>
        private SQLiteConnection connection;

        /// <summary>
        ///  prepared statements for the database
        /// </summary> 
        private SQLiteCommand[] preparedStmts;

        private readonly EntityIdFactory entityIdFactory;

        private readonly BinaryFormatter binaryFormatter;

        private List<string> nonPreparedWriteBatch;
        private List<KeyValuePair<Int32, Object[]>> preparedWriteBatch;
        private Dictionary<Pair<long, long>, Pair<Int32, IEnumerable<EntityId>>> preparedIndexUpdates;

        private readonly bool synchronousWrites;

        // used to avoid problems with preparing custom writes
        // will be used in combination with flag at ExecuteWrites()
        private bool forceSynchronousWrite;

        private readonly object lockObject;
        /// <summary>
        /// Counts batches queued or running; WaitForPendingWrites reads it without the lock, hence
        /// volatile.
        /// </summary>
        private volatile int pendingWrites;
        /// <summary>
        /// Written by a background batch and read by the next ExecuteWrites call on another thread.
        /// </summary>
        private volatile Exception asyncWriteException;

        private bool disposed;

        #endregion
    }

    #endregion
}
