/*
 * Contract for a store of entities that can be looked up either by their IObjectBase or by their
 * EntityId, together with top nodes kept per entity type and source entity ids kept per relation.
 */
namespace torneTec.Common.DataFramework.DataKernelORM.Database
{
	using System.Collections.Generic;

	using TorneTec.Hbc.Data;

	using torneTec.Common.DataFramework.DataKernelORM.Entities;

	public interface ICache
	{
		void AddEntity(EntityBase entity);

		void RemoveEntity(EntityBase entity);

		/// <summary>
		/// Both entity lookups follow the Try pattern: a bool result, with the entity returned in
		/// an out parameter.
		/// </summary>
		bool TryGetEntity(IObjectBase iObjectBase, out EntityBase entity);

		bool TryGetEntity(EntityId entityId, out EntityBase entity);

		bool TryGetEntityId(IObjectBase iobjectBase, out EntityId entityId);
		
		IEnumerable<IObjectBase> GetTopNodes(EntityType entityType);

		IObjectBase GetTopNode(EntityType entityType, EntityId entityId);

		void AddTopNode(EntityType entityType, IObjectBase topNode);

		void RemoveTopNode(EntityType entityType, IObjectBase topNode);

		bool IsTopNode(EntityType entityType, IObjectBase node);
		
		IEnumerable<EntityId> GetSourceEntities(Relation relation);

		void AddSourceEntity(Relation relation, EntityId sourceEntity);

		void RemoveSourceEntity(Relation relation, EntityId sourceEntity);

		void Clear();
	}
}
