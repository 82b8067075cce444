/*
 * Builds an in-memory data kernel and wires it into an Access object. It then answers the kernel
 * template's technical queries by casting the generic objects it receives to the in-memory entity
 * classes. The factory methods create the template, kernel, meta model and transaction manager
 * together. The overloads that take configuration read it inside a write transaction, register
 * entity type information with the class manager and then configure. Entity and type ids come from
 * counters shared under one lock, and a set of opted-out entity types decides which types get
 * connected to relations for cleanup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.Aspect;
using torneTec.Common.DataFramework.DataKernelBase;
using torneTec.Common.DataFramework.DataKernelBase.DataAccessors;
using torneTec.Common.DataFramework.DataKernelBase.Transactions;
using torneTec.Common.DataFramework.DataKernelInMemory.DataAccessors;
using torneTec.Common.DataFramework.DataKernelInMemory.RelationAccessors;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.FundamentalTypes;

namespace torneTec.Common.DataFramework.DataKernelInMemory
{
	/// <summary>
	/// Implements the technical interfaces to make <see cref="DataKernelBase"/> work with this dk.
	/// </summary>
	public class DataKernelInMemory : IDataKernelTemplateComplement, IDisposable
	{
		/// <summary>
		/// Template this kernel complements; the accessor and relation lookups below are built from
		/// it.
		/// </summary>
		private readonly DataKernelTemplate<DataKernelInMemory> template;
		//not atomic because accessed within locks only
		private int typeCount;
		/// <summary>
		/// Next entity id; starts at 0 and is advanced by one on each call to GetEntityId.
		/// </summary>
		private long instanceCount;
		/// <summary>
		/// Types whose automatic cleanup was turned off; these are skipped when a relation turns
		/// cleanup on.
		/// </summary>
		private readonly HashSet<Entities.EntityType> entityTypesWithoutAutomaticCleanup;
		private readonly object mutex = new object();

		public static Access Create()
		{
			DataKernelTemplate<DataKernelInMemory> dataKernel = CreateDataKernel();
			return dataKernel.Access;
		}

		public static Access Create(IEnumerable<TextReader> configFileReaders)
		{
			DataKernelTemplate<DataKernelInMemory> dataKernel = CreateDataKernel();
			Access access = dataKernel.Access;

			// Configuration is read inside a write transaction, and ResetChanged is called before
			// the transaction ends.
			IAccessTransaction transaction = access.TransactionAspect.StartWriteTransaction(true, true);
			ReadConfiguration(dataKernel, configFileReaders);
			access.TransactionAspect.ResetChanged();
			access.TransactionAspect.EndWriteTransaction(transaction);

			return access;
		}

		public static Access Create(IEnumerable<Stream> configStreams)
		{
			// Each stream is wrapped in a StreamReader; Select is lazy, so the readers are created
			// only as the configuration reader enumerates them.
			return Create(configStreams.Select(stream => new StreamReader(stream)));
		}

		public static Access Create(IEnumerable<string> configFiles)
		{
			// Each string is a file path opened by StreamReader, and a missing file throws when
			// its reader is created during enumeration.
			return Create(configFiles.Select(configFile => new StreamReader(configFile)));
		}

		/// <summary>
		/// Loads configuration into an existing kernel; unlike Create, it does not call
		/// ResetChanged before ending the transaction.
		/// </summary>
		public static void LoadConfiguration(Access access, IEnumerable<TextReader> configFileReaders)
		{
			if (access == null) { throw new ArgumentNullException("access"); }

			// Only accesses whose data aspect is this kernel's template type are accepted; any
			// other aspect, or none, raises ArgumentException.
			DataKernelTemplate<DataKernelInMemory> dataKernel = access.DataAspect as DataKernelTemplate<DataKernelInMemory>;
			if (dataKernel == null) {
				throw new ArgumentException("Access is not a DataKernel instance.");
			}

			IAccessTransaction transaction = access.TransactionAspect.StartWriteTransaction(true, true);
			ReadConfiguration(dataKernel, configFileReaders);
			access.TransactionAspect.EndWriteTransaction(transaction);
		}

		/// <summary>
		/// A single transaction manager goes into both the template and the meta info, and the
		/// conflict aspect is given an empty list of conflict types.
		/// </summary>
		private static DataKernelTemplate<DataKernelInMemory> CreateDataKernel()
		{
			Access access = new Access();
			TransactionManager transactionManager = new TransactionManager();
			DataKernelTemplate<DataKernelInMemory> dataKernel = new DataKernelTemplate<DataKernelInMemory>();
			DataKernelInMemory dk = new DataKernelInMemory(dataKernel);
			MetaModel mm = new MetaModel(dataKernel);
			// The kernel and meta model take the template in their constructors, so the template
			// is created first and initialized only afterwards.
			dataKernel.Initialize(dk, mm, transactionManager);
			MetaInfo metaInfo = new MetaInfo(transactionManager);
			SimpleConflictAspect conflictAspect = new SimpleConflictAspect
			{
				ConflictTypesFunctor = new Functor<IEnumerable<IConflictType2>>(() => Enumerable.Empty<IConflictType2>())
			};

			access.TransactionAspect = transactionManager;
			access.DataAspect = dataKernel;
			access.MetaInfoAspect = metaInfo;
			access.ConflictAspect = conflictAspect;
			access.ConversionAspect = new DataKernelConversionAspect();

			return dataKernel;
		}

		private static void ReadConfiguration(DataKernelTemplate<DataKernelInMemory> dataKernel,
			IEnumerable<TextReader> configFileReaders)
		{
			ConfigReader configReader = new ConfigReader(dataKernel.Access);
			configReader.Read(configFileReaders);
			// Entity type information (name, a double value and property name/type pairs) is
			// registered with the class manager before Configure runs.
			foreach (Triple<string, double, IEnumerable<Pair<string, Type>>> triple in configReader.GetEntityTypeInfo()) {
				EntityClassManager.AddEntityTypeInformation(triple.First, triple.Second, triple.Third);
			}
			configReader.Configure();
		}

		private DataKernelInMemory(DataKernelTemplate<DataKernelInMemory> template)
		{
			this.template = template;
			this.entityTypesWithoutAutomaticCleanup = new HashSet<Entities.EntityType>();
		}

		/// <summary>
		/// Returns the current counter and then increments it, so ids run 0, 1, 2 and so on per
		/// kernel; the lock keeps concurrent callers from getting the same id.
		/// </summary>
		internal long GetEntityId()
		{
			long result;
			lock (mutex) {
				result = instanceCount++;
			}
			return result;
		}

		/// <summary>
		/// Same scheme as GetEntityId, using the type counter under the same lock.
		/// </summary>
		internal int GetTypeId()
		{
			int result;
			lock (mutex) {
				result = typeCount++;
			}
			return result;
		}

		#region IDataKernelTemplateComplement implementation

		public IDataAccessor<string> GetEntityTypeNameAccessor()
		{
			return new EntityTypeNameAccessor(template);
		}

		public IDataAccessor<int> GetEntityTypeIdAccessor()
		{
			return new EntityTypeIdAccessor(template);
		}

		public IDataAccessor<long> GetEntityIdAccessor()
		{
			return new EntityIdAccessor(template);
		}

		public IDataAccessor<bool> GetInstanceOfEntityTypeAccessor(IList args)
		{
			return InstanceOfEntityTypeAccessor.Get(template, args);
		}

		public IDataAccessor<bool> GetIsInEntityTypeSetAccessor(IList args)
		{
			return IsInEntityTypeSetDataAccessor.Get(template, args);
		}

		public IRelationAccessor GetEntityTypeSetEntityTypesAccessor()
		{
			return new MetaRelationAccessor(template, "EntityTypeSetEntityTypes",
				Entities.EntityTypeSet.GetEntityTypes);
		}

		public IRelationAccessor GetSourceEntitiesAccessor()
		{
			return new MetaRelationAccessor(template, "SourceEntities",
				Entities.Relation.GetSourceEntities);
		}

		/// <summary>
		/// These casts expect the kernel's own entity classes; an object of another class throws
		/// InvalidCastException.
		/// </summary>
		public IObjectBase GetInverse(IObjectBase relation)
		{
			return ((Entities.Relation)relation).Inverse;
		}

		public ICustomPropertyDataAccessor CreateCustomPropertyDataAccessor(DataAspect dataKernel,
			IObjectBase customProperty)
		{
			return CustomPropertyDataAccessor.Create(template, (Entities.CustomProperty)customProperty);
		}

		public IRelationAccessor GetRelationAccessor(IObjectBase relation)
		{
			return ((Entities.Relation)relation).RelationAccessor;
		}

		public IGenerator<IObjectBase> GetGenerator(IObjectBase entityType)
		{
			return ((Entities.EntityType)entityType).EntityGenerator;
		}

		public IRelationAccessor GetEntitySetRelationAccessor(IObjectBase entityType)
		{
			return ((Entities.EntityType)entityType).EntitySet;
		}

		/// <summary>
		/// Yields one name/type pair per property, in the type's order; the property list is read
		/// lazily, when the result is enumerated.
		/// </summary>
		public IEnumerable<Pair<string, Type>> GetProperties(IObjectBase entityType)
		{
			foreach (Entities.Property property in ((Entities.EntityType)entityType).Properties) {
				yield return FTuple.Get(property.Name, property.Type);
			}
		}

		/// <summary>
		/// Produces one accessor per property by looking each one up by its name/type pair.
		/// </summary>
		public IEnumerable<object> GetDataAccessors(IObjectBase entityType)
		{
			foreach (Pair<string, Type> property in GetProperties(entityType)) {
				yield return GetPropertyDataAccessor(entityType, property);
			}
		}

		public IKernelDataAccessor GetPropertyDataAccessor(IObjectBase entityType,
			Pair<string, Type> property)
		{
			return ((Entities.EntityType)entityType).GetDataAccessor(property);
		}

		public IKernelDataAccessor GetPropertyDataAccessor(IObjectBase entityType, string propertyName)
		{
			return ((Entities.EntityType)entityType).GetDataAccessor(propertyName);
		}

		public int GetEntityTypeId(IObjectBase entityType)
		{
			return ((Entities.EntityType)entityType).TypeId;
		}

		public int GetAssociatedEntityTypeId(IObjectBase entity)
		{
			return ((Entities.EntityBase)entity).EntityType.TypeId;
		}

		/// <summary>
		/// Unlike GetAssociatedEntityTypeId, a null or non-entity argument returns null instead of
		/// throwing.
		/// </summary>
		public IObjectBase GetAssociatedEntityType(IObjectBase entity)
		{
			return (entity as Entities.EntityBase)?.EntityType;
		}

		public void RegisterForDataAccessorChangeNotification<T>(IDataAccessor<T> dA)
		{
			// Only dispatching property accessors are subscribed and others are ignored;
			// Unregister removes the same handler, so the two calls pair up.
			if (dA is DispatchingPropertyAccessor<T>) {
				((IProperty<IObjectBase, T>)dA).Changed += DispatchedAccessorChanged;
			}
		}

		public void UnregisterForDataAccessorChangeNotification<T>(IDataAccessor<T> dA)
		{
			if (dA is DispatchingPropertyAccessor<T>) {
				((IProperty<IObjectBase, T>)dA).Changed -= DispatchedAccessorChanged;
			}
		}

		public void RegisterForRelationAccessorChangeNotification(IRelationAccessor rA)
		{
		}

		public void UnregisterForRelationAccessorChangeNotification(IRelationAccessor rA)
		{
		}

		private void DispatchedAccessorChanged<T>(object t1, PropertyChangedEventArgs<IObjectBase, T> t2)
		{
		}

		#endregion IDataKernelTemplateComplement implementation

		#region AutomaticRelationCleanup

		/// <summary>
		/// Turning cleanup on removes the type from the opt-out set and connects it to every
		/// non-meta relation of the template; turning it off only records the opt-out and leaves
		/// existing connections in place.
		/// </summary>
		internal void SetAutomaticRelationCleanupUponEntityDeletion(Entities.EntityType entityType, bool on)
		{
			if (on) {
				entityTypesWithoutAutomaticCleanup.Remove(entityType);
				foreach (Entities.Relation relation in template.Relations) {
					if (!relation.IsMetaEntity) {
						Connect(entityType, relation);
					}
				}
			} else {
				entityTypesWithoutAutomaticCleanup.Add(entityType);
			}
		}

		/// <summary>
		/// Connects the relation to each type that has not opted out; passing false does nothing
		/// here.
		/// </summary>
		internal void SetAutomaticRelationCleanupUponEntityDeletion(Entities.Relation relation, bool on)
		{
			if (on) {
				foreach (Entities.EntityType entityType in template.EntityTypes) {
					if (!entityTypesWithoutAutomaticCleanup.Contains(entityType)) {
						Connect(entityType, relation);
					}
				}
			}
		}

		/// <summary>
		/// A null source or target means the relation applies to any type on that side. For
		/// example, with a null source and target {A}, type A gets the relation as both outgoing
		/// and incoming, while type B gets it only as outgoing.
		/// </summary>
		private static void Connect(Entities.EntityType entityType, Entities.Relation relation)
		{
			if (relation.Source == null || relation.Source.Contains(entityType)) {
				entityType.AddToOutgoingRelations(relation);
			}
			if (relation.Target == null || relation.Target.Contains(entityType)) {
				entityType.AddToIncomingRelations(relation);
			}
		}

		#endregion AutomaticRelationCleanup

		#region Dispose

		public void Dispose()
		{
			Dispose(true);
		}

		private bool disposed;

		/// <summary>
		/// Only records that disposal happened, so a repeated call finds the flag already set and
		/// changes nothing.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if (!disposed) {
				// prevent multiple disposal!!!
				disposed = true;
			}
		}

		#endregion Dispose
	}
}
