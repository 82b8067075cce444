/*
 * Backs the generic DataKernelTemplate with an SQLite database file, an LRU cache and an
 * EntityIdFactory, and wires the transaction, meta-info, conflict and conversion aspects into an
 * Access object. The template calls back into this class for entity types, relations and
 * accessors, and each call casts the IObjectBase it gets to the ORM's own EntityType, Relation or
 * CustomProperty class. Entity and type ids come from counters guarded by one mutex. A set of
 * excluded entity types decides which types receive relations for automatic cleanup. The public
 * Create overloads build the kernel, read configuration inside one write transaction and then move
 * the id counter past ids already stored in the file; Move and Dispose later relocate or remove
 * that file.
 */
#region

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.Aspect;
using torneTec.Common.DataFramework.DataKernelBase;
using torneTec.Common.DataFramework.DataKernelBase.DataAccessors;
using torneTec.Common.DataFramework.DataKernelBase.Transactions;
using torneTec.Common.DataFramework.DataKernelORM.DataAccessors;
using torneTec.Common.DataFramework.DataKernelORM.Database;
using torneTec.Common.DataFramework.DataKernelORM.Entities;
using torneTec.Common.DataFramework.DataKernelORM.RelationAccessors;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures;
using torneTec.Common.Foundation.FundamentalTypes;

#endregion

namespace torneTec.Common.DataFramework.DataKernelORM
{
    public class DataKernelORM : IDataKernelTemplateComplement, IDisposable
    {
        /// <summary>
        /// Every data and relation accessor handed out below is built against this template.
        /// </summary>
        private readonly DataKernelTemplate<DataKernelORM> template;
        /// <summary>
        /// Serialises both id counters, since entityIdProvider mutates a variable captured by its
        /// closure and typeCount is post-incremented.
        /// </summary>
        private readonly object mutex = new object();

        private readonly IDatabase database;
        /// <summary>
        /// Not readonly because Move points it at the new file; Dispose reads it to decide whether
        /// to delete the file.
        /// </summary>
        private string databaseFilePath;
        private readonly ICache cache;
        private readonly EntityIdFactory entityIdFactory;
        private int typeCount;

        /// <summary>
        /// Starts as a counter from 0 set in CreateDataKernel and is replaced in Create when the
        /// opened file already holds ids.
        /// </summary>
        private Func<long> entityIdProvider;

        /// <summary>
        /// Entity types listed here are skipped when a relation turns on automatic cleanup.
        /// </summary>
        private readonly HashSet<EntityType> entityTypesWithoutAutomaticCleanup;

        private DataKernelORM(DataKernelTemplate<DataKernelORM> template, IDatabase database, ICache cache, EntityIdFactory entityIdFactory)
        {
            this.template = template;
            this.database = database;
            this.cache = cache;
            this.entityIdFactory = entityIdFactory;
            this.entityTypesWithoutAutomaticCleanup = new HashSet<EntityType>();
        }

        internal IDatabase Database
        {
            get { return this.database; }
        }

        internal ICache Cache
        {
            get { return this.cache; }
        }

        internal EntityIdFactory EntityIdFactory
        {
            get { return this.entityIdFactory; }
        }

        /// <summary>
        /// Example: a fresh kernel yields 0, 1, 2 and so on, while a file whose highest stored id
        /// is 41 yields 42, then 43.
        /// </summary>
        internal long GetEntityId()
        {
            lock (mutex)
            {
                return this.entityIdProvider();
            }
        }

        /// <summary>
        /// Post-increment under the lock, so the first type gets 0 and two concurrent callers never
        /// share an id.
        /// </summary>
        internal int GetTypeId()
        {
            int typeId;
            lock (mutex)
            {
                typeId = this.typeCount++;
            }

            return typeId;
        }

        #region Access to DataKernel

        public IDataAccessor<string> GetEntityTypeNameAccessor()
        {
            return new EntityTypeNameAccessor(this.template);
        }

        public IDataAccessor<int> GetEntityTypeIdAccessor()
        {
            return new EntityTypeIdAccessor(this.template);
        }

        public IDataAccessor<long> GetEntityIdAccessor()
        {
            return new EntityIdAccessor(this.template);
        }

        public IDataAccessor<bool> GetInstanceOfEntityTypeAccessor(System.Collections.IList args)
        {
            return InstanceOfEntityTypeAccessor.Get(this.template, args);
        }

        public IDataAccessor<bool> GetIsInEntityTypeSetAccessor(System.Collections.IList args)
        {
            return IsInEntityTypeSetDataAccessor.Get(this.template, args);
        }

        public IRelationAccessor GetEntityTypeSetEntityTypesAccessor()
        {
            return new MetaRelationAccessor(this.template, "EntityTypeSetEntityTypes", EntityTypeSet.GetEntityTypes);
        }

        public IRelationAccessor GetSourceEntitiesAccessor()
        {
            return new MetaRelationAccessor(this.template, "SourceEntities", Relation.GetSourceEntities);
        }

        public IObjectBase GetInverse(IObjectBase relation)
        {
            return ((Relation)relation).Inverse;
        }

        public ICustomPropertyDataAccessor CreateCustomPropertyDataAccessor(DataAspect dataKernel, IObjectBase customProperty)
        {
            return CustomPropertyDataAccessor.Create(this.template, (CustomProperty)customProperty);
        }

        public IRelationAccessor GetRelationAccessor(IObjectBase relation)
        {
            return ((Relation)relation).RelationAccessor;
        }

        #endregion

        #region Access to EntityType

        public IGenerator<IObjectBase> GetGenerator(IObjectBase entityType)
        {
            return ((EntityType)entityType).EntityGenerator;
        }

        public IRelationAccessor GetEntitySetRelationAccessor(IObjectBase entityType)
        {
            return ((EntityType)entityType).EntitySet;
        }

        /// <summary>
        /// Lazy iterator that yields each property as a name and type pair, in the order the entity
        /// type lists them.
        /// </summary>
        public IEnumerable<Pair<string, Type>> GetProperties(IObjectBase entityType)
        {
            foreach (var property in ((EntityType)entityType).Properties)
            {
                yield return FTuple.Get(property.Name, property.Type);
            }
        }

        /// <summary>
        /// Produces one accessor per property, in the same order as GetProperties, through the Pair
        /// overload below.
        /// </summary>
        public IEnumerable<object> GetDataAccessors(IObjectBase entityType)
        {
            foreach (Pair<string, Type> propertyName in this.GetProperties(entityType))
            {
                yield return this.GetPropertyDataAccessor(entityType, propertyName);
            }
        }

        public IKernelDataAccessor GetPropertyDataAccessor(IObjectBase entityType, Pair<string, Type> property)
        {
            return ((EntityType)entityType).GetDataAccessor(property);
        }

        public IKernelDataAccessor GetPropertyDataAccessor(IObjectBase entityType, string propertyName)
        {
            return ((EntityType)entityType).GetDataAccessor(propertyName);
        }

        public int GetEntityTypeId(IObjectBase entityType)
        {
            return ((EntityType)entityType).TypeId;
        }

        /// <summary>
        /// Resolves the entity through the cache to reach its EntityType and returns that type's
        /// id.
        /// </summary>
        public int GetAssociatedEntityTypeId(IObjectBase entity)
        {
            EntityBase entityBase;
            this.Cache.TryGetEntity(entity, out entityBase);
            return entityBase.EntityType.TypeId;
        }

        public IObjectBase GetAssociatedEntityType(IObjectBase entity)
        {
            EntityBase entityBase;
            this.Cache.TryGetEntity(entity, out entityBase);
            return entityBase.EntityType;
        }

        #endregion Access to EntityType

        #region DataNotification

        public void RegisterForDataAccessorChangeNotification<T>(IDataAccessor<T> dA)
        {
            // Only DispatchingPropertyAccessor instances are subscribed; any other accessor passed
            // in is ignored.
            if (dA is DispatchingPropertyAccessor<T>)
            {
                ((IProperty<IObjectBase, T>)dA).Changed += this.DispatchedAccessorChanged;
            }
        }

        private void DispatchedAccessorChanged<T>(object threadId, PropertyChangedEventArgs<IObjectBase, T> eventArgs)
        {
        }

        public void UnregisterForDataAccessorChangeNotification<T>(IDataAccessor<T> dA)
        {
            // Removal works with a fresh method-group delegate because delegates compare equal by
            // target and method.
            if (dA is DispatchingPropertyAccessor<T>)
            {
                ((IProperty<IObjectBase, T>)dA).Changed -= this.DispatchedAccessorChanged;
            }
        }

        public void RegisterForRelationAccessorChangeNotification(IRelationAccessor rA)
        {
        }

        public void UnregisterForRelationAccessorChangeNotification(IRelationAccessor rA)
        {
        }

        #endregion

        /// <summary>
        /// Turning cleanup on removes the type from the exclusion set and connects it to every
        /// relation that is not a meta entity. Turning it off only records the exclusion, so
        /// relations connected earlier stay attached.
        /// </summary>
        internal void SetAutomaticRelationCleanupUponEntityDeletion(EntityType entityType, bool on)
        {
            if (on)
            {
                this.entityTypesWithoutAutomaticCleanup.Remove(entityType);
                foreach (Relation relation in this.template.Relations)
                {
                    if (!relation.IsMetaEntity)
                    {
                        Connect(entityType, relation);
                    }
                }
            }
            else
            {
                this.entityTypesWithoutAutomaticCleanup.Add(entityType);
            }
        }

        /// <summary>
        /// With on false nothing changes. With on true the relation is connected to each entity
        /// type not in the exclusion set, with no check of IsMetaEntity here.
        /// </summary>
        internal void SetAutomaticRelationCleanupUponEntityDeletion(Relation relation, bool on)
        {
            if (!on)
            {
                return;
            }

            foreach (EntityType entityType in this.template.EntityTypes)
            {
                if (!this.entityTypesWithoutAutomaticCleanup.Contains(entityType))
                {
                    Connect(entityType, relation);
                }
            }
        }

        /// <summary>
        /// A null Source or Target means the relation accepts any entity type on that end. A
        /// relation with both ends null is therefore added to a type both as outgoing and as
        /// incoming.
        /// </summary>
        private static void Connect(EntityType entityType, Relation relation)
        {
            if (relation.Source == null || relation.Source.Contains(entityType))
            {
                entityType.AddToOutgoingRelations(relation);
            }

            if (relation.Target == null || relation.Target.Contains(entityType))
            {
                entityType.AddToIncomingRelations(relation);
            }
        }

        private bool disposed;

        public void Dispose()
        {
            this.Dispose(true);
        }

        /// <summary>
        /// The disposed flag makes repeated calls no-ops. The file check runs whether or not
        /// disposing is true.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (this.disposed)
            {
                return;
            }

            this.disposed = true;

            if (disposing && this.database != null)
            {
                this.database.Dispose();
            }

            // The file is deleted only when its directory is the temp folder itself, which is where
            // files created without an explicit path are put.
            string dbPath = Path.GetDirectoryName(this.databaseFilePath);
            // Path.GetTempPath ends with a separator and GetDirectoryName does not, hence the
            // appended character. Example: C:\Temp\tmp5.tmp gives C:\Temp, and C:\Temp\ then
            // matches a temp path of C:\Temp\.
            if (dbPath != null && string.Equals(dbPath + Path.DirectorySeparatorChar, Path.GetTempPath(), StringComparison.OrdinalIgnoreCase))
            {
                // database file is located in temp folder
                GC.Collect(2, GCCollectionMode.Forced, true);
                // The forced full collection plus WaitForPendingFinalizers lets any finalizers
                // still pending run before File.Delete is attempted on the file.
                GC.WaitForPendingFinalizers();
                File.Delete(this.databaseFilePath);
            }
        }

        #region Create and read configuration

        /// <summary>
        /// Builds the kernel without reading any configuration, and the entity id counter keeps
        /// starting at 0.
        /// </summary>
        public static Access Create()
        {
            return CreateDataKernel(null).Access;
        }

        public static Access Create(IEnumerable<TextReader> configFileReaders)
        {
            return Create(null, configFileReaders);
        }

        /// <summary>
        /// A null path makes CreateDataKernel use a new temp file, which Dispose later deletes.
        /// </summary>
        public static Access Create(string databaseFilePath, IEnumerable<TextReader> configFileReaders)
        {
            DataKernelTemplate<DataKernelORM> dataKernel = CreateDataKernel(databaseFilePath);

            var dataAccess = dataKernel.Access;

            // Configuration is read inside a single write transaction. ResetChanged then clears
            // the change state before the transaction ends.
            var transaction = dataAccess.TransactionAspect.StartWriteTransaction(true, true);
            ReadConfiguration(dataKernel, configFileReaders);
            dataAccess.TransactionAspect.ResetChanged();
            dataAccess.TransactionAspect.EndWriteTransaction(transaction);

            var maxIdAlreadyUsed = dataKernel.Complement.Database.GetHighestIdUsed();

            // Zero or less keeps the counter from CreateDataKernel. Otherwise the captured
            // maxIdAlreadyUsed is pre-incremented on each call, so the first new id is one above
            // the stored maximum.
            if (maxIdAlreadyUsed > 0)
            {
                // there are already some ids used (loaded from a previously save file)
                dataKernel.Complement.entityIdProvider = () => { return ++maxIdAlreadyUsed; };
            }

            return dataAccess;
        }

        public static Access Create(IEnumerable<Stream> configStreams)
        {
            // Select is lazy, so each StreamReader is created only when the sequence is enumerated
            // during configuration reading.
            return Create(configStreams.Select(stream => new StreamReader(stream)));
        }

        public static Access Create(IEnumerable<string> configFiles)
        {
            return Create(configFiles.Select(configFile => new StreamReader(configFile)));
        }

        public static void LoadConfiguration(Access access, IEnumerable<TextReader> configFileReaders)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Creates the database and cache first, because the complement and its template need both.
        /// The template is then initialised, and only after that are the aspects assigned to the
        /// Access object.
        /// </summary>
        private static DataKernelTemplate<DataKernelORM> CreateDataKernel(string databaseFilePath)
        {
            var access = new Access();
            var transactionManager = new TransactionManager();

            var dataKernel = new DataKernelTemplate<DataKernelORM>();

            var entityIdFactory = new EntityIdFactory(true);
            if (databaseFilePath == null)
            {
                // GetTempFileName creates an empty file on disk, so the FailIfMissing=True
                // connection below finds an existing file.
                databaseFilePath = Path.GetTempFileName();
            }

            // Writes run synchronously: a batch run on another thread could be overtaken by the
            // next one, or still be running when the connection closes.
            var database = new DatabaseSqlite2(
                $"Data Source={databaseFilePath}; FailIfMissing=True",
                true, entityIdFactory);
            // The environment is created and the pending writes are executed before any kernel
            // object uses the database.
            database.CreateEnvironment();
            database.ExecuteWrites();

            const int MaximumCacheCount = 500000;
            // The cache is bounded at 500000 entries and refers back to the template.
            ICache cache = new CacheLRU(dataKernel, MaximumCacheCount);
            DataKernelORM dataKernelComplement = new DataKernelORM(dataKernel, database, cache, entityIdFactory);
            // Set here rather than in the constructor; Move and Dispose rely on it being non-null.
            dataKernelComplement.databaseFilePath = databaseFilePath;

            var metaModel = new MetaModel(dataKernel);

            // Local captured by the closure; each call returns the current value and then
            // increments it, so ids start at 0.
            long entityId = 0;
            dataKernelComplement.entityIdProvider = () =>
            {
                return entityId++;
            };

            dataKernel.Initialize(
                dataKernelComplement, metaModel, transactionManager);

            var dataAspect = dataKernel;
            var metaInfoAspect = new MetaInfo(transactionManager);
            // The conflict aspect reports an empty set of conflict types.
            var conflictAspect = new SimpleConflictAspect {ConflictTypesFunctor = new Functor<IEnumerable<IConflictType2>>(() => Enumerable.Empty<IConflictType2>())};

            var transactionAspect = new TransactionManagerORM(database, transactionManager);
            access.TransactionAspect = transactionAspect;
            ((AspectBase)transactionManager).SetApplication(access);

            access.DataAspect = dataAspect;
            access.MetaInfoAspect = metaInfoAspect;
            access.ConflictAspect = conflictAspect;
            access.ConversionAspect = new DataKernelConversionAspect();

            // Returns the template itself, which also serves as the data aspect; callers take
            // .Access from it.
            return dataAspect;
        }

        /// <summary>
        /// Each triple from GetEntityTypeInfo is passed to EntityClassManager as its three parts
        /// before Configure runs.
        /// </summary>
        private static void ReadConfiguration(DataKernelTemplate<DataKernelORM> dataKernel, IEnumerable<TextReader> configFileReaders)
        {
            var configReader = new ConfigReader(dataKernel.Access);
            configReader.Read(configFileReaders);
            foreach (var entityTypeInfo in configReader.GetEntityTypeInfo())
            {
                EntityClassManager.AddEntityTypeInformation(entityTypeInfo.First, entityTypeInfo.Second, entityTypeInfo.Third);
            }
            configReader.Configure();
        }

        /// <summary>
        /// Works on the complement of the given template. An exact string match with the current
        /// path returns at once without touching the file or the connection.
        /// </summary>
        public static void Move(DataKernelTemplate<DataKernelORM> dataKernel, string newDatabaseFilePath)
        {
            var thisClass = dataKernel.Complement;
            if (thisClass.databaseFilePath.Equals(newDatabaseFilePath))
            {
                return;
            }

            // File.Move fails if the target already exists, so any other existing file at the new
            // path is removed and lost.
            if (File.Exists(newDatabaseFilePath) && !string.Equals(Path.GetFullPath(thisClass.databaseFilePath), Path.GetFullPath(newDatabaseFilePath), StringComparison.OrdinalIgnoreCase))
            {
                File.Delete(newDatabaseFilePath);
            }

            // The connection is closed before the file is moved. If File.Move throws, the database
            // stays disconnected and databaseFilePath keeps the old path.
            thisClass.Database.Disconnect();
            File.Move(thisClass.databaseFilePath, newDatabaseFilePath);

            // The path is updated before reconnecting, so a later Dispose checks the new location.
            // The connection string uses the same format as in CreateDataKernel.
            thisClass.databaseFilePath = newDatabaseFilePath;
            var connString = $"Data Source={newDatabaseFilePath}; FailIfMissing=True";
            thisClass.database.Connect(connString);
        }
        #endregion
    }
}
