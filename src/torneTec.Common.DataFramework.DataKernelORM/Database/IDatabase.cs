/*
 * Contract for a storage backend that connects through a connection string and creates the
 * environment, entity types, relations and entities. It reads and writes single properties by
 * entity type and numeric id, and maintains the related entity ids of each relation along with
 * top-node and source-entity sets.
 */
namespace torneTec.Common.DataFramework.DataKernelORM.Database
{
	using System;
	using System.Collections.Generic;

	using torneTec.Common.DataFramework.DataKernelORM.Entities;

	public interface IDatabase : IDisposable
	{
		object LoadProperty(EntityType entityType, string property, long id);

		IEnumerable<object> LoadProperties(long id, out long typeId);

		/// <summary>
		/// The value arrives as a string, the same type that ConvertToDatabase returns.
		/// </summary>
		void WriteProperty(EntityType entityType, string property, string value, EntityBase entity);

		T ConvertFromDatabase<T>(object databaseValue);

		string ConvertToDatabase<T>(T value);

		IEnumerable<EntityId> LoadRelatedEntities(Relation relation, EntityId id);
		
		/// <summary>
		/// Related-entity changes receive the current related ids; the bulk-add and removal forms
		/// also take an index position alongside the ids to add or remove.
		/// </summary>
		void AddRelatedEntity(Relation relation, EntityId id, IEnumerable<EntityId> currentRelated, EntityId addId);

		void AddRelatedEntities(Relation relation, EntityId id, IEnumerable<EntityId> currentRelated, int index,
			IEnumerable<EntityId> addIds);
		
		void RemoveRelatedEntity(Relation relation, EntityId id, IEnumerable<EntityId> currentRelated, int index,
			EntityId removeId);

		void RemoveRelatedEntities(Relation relation, EntityId id, IEnumerable<EntityId> currentRelated, int index,
			IEnumerable<EntityId> removeIds);

		void ClearRelatedEntities(Relation relation, EntityId id);
		
		void SetRelatedEntity(Relation relation, EntityId id, EntityId setId);

		HashSet<EntityId> LoadTopNodes(EntityType entityType);

		HashSet<EntityId> LoadSourceEntities(Relation relation);
		
		void CreateEntity(EntityType entityType, long id);

		void CreateEnvironment();

		void CreateEntityType(EntityType entityType);

		void CreateRelation(Relation relation);
		
		void DeleteEntity(EntityType entityType, long id);
		
		void ExecuteWrites();

		void Disconnect();

		void Connect(string connectionString);
		
		long GetHighestIdUsed();
	}
}
