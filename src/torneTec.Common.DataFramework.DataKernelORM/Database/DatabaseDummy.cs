/*
 * Implements IDatabase without any storage. Write, relation-change and create/delete calls return
 * without effect. Load queries for related entities, top nodes and source entities give empty
 * results. ConvertToDatabase gives an empty string, and GetHighestIdUsed gives 0. Dispose only
 * sets a flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.Common.DataFramework.DataKernelORM.Entities;

namespace torneTec.Common.DataFramework.DataKernelORM.Database
{
  internal class DatabaseDummy : IDatabase
  {
    private bool disposed;
    public object LoadProperty(EntityType entityType, string property, long id)
    {
      throw new NotImplementedException();
    }

    public IEnumerable<object> LoadProperties(long id, out long typeId)
    {
      throw new NotImplementedException();
    }

    /// <summary>
    /// Ignores the value and the entity, so nothing written here can be read back.
    /// </summary>
    public void WriteProperty(EntityType entityType, string property, string value, EntityBase entity)
    {
    }

    public T ConvertFromDatabase<T>(object databaseValue)
    {
      throw new NotImplementedException();
    }

    public string ConvertToDatabase<T>(T value)
    {
      // Returns an empty string for every value, whatever T is.
      return string.Empty;
    }

    public IEnumerable<EntityId> LoadRelatedEntities(Relation relation, EntityId id)
    {
      // An empty sequence, so callers see no related entities for any relation or id.
      return Enumerable.Empty<EntityId>();
    }

    public void AddRelatedEntity(Relation relation, EntityId id, IEnumerable<EntityId> currentRelated, EntityId addId)
    {
    }

    public void AddRelatedEntities(Relation relation, EntityId id, IEnumerable<EntityId> currentRelated, int index, IEnumerable<EntityId> addIds)
    {
    }

    public void RemoveRelatedEntity(Relation relation, EntityId id, IEnumerable<EntityId> currentRelated, int index, EntityId removeId)
    {
    }

    public void RemoveRelatedEntities(Relation relation, EntityId id, IEnumerable<EntityId> currentRelated, int index, IEnumerable<EntityId> removeIds)
    {
    }

    public void ClearRelatedEntities(Relation relation, EntityId id)
    {
    }

    public void SetRelatedEntity(Relation relation, EntityId id, EntityId setId)
    {
    }

    public HashSet<EntityId> LoadTopNodes(EntityType entityType)
    {
      // A new empty set each call, so a caller that changes it does not affect later calls.
      return new HashSet<EntityId>();
    }

    public HashSet<EntityId> LoadSourceEntities(Relation relation)
    {
      return new HashSet<EntityId>();
    }

    public void CreateEntity(EntityType entityType, long id)
    {
    }

    public void CreateEnvironment()
    {
    }

    public void CreateEntityType(EntityType entityType)
    {
    }

    public void CreateRelation(Relation relation)
    {
    }

    public void DeleteEntity(EntityType entityType, long id)
    {
    }

    /// <summary>
    /// No writes are queued, so there is nothing to execute.
    /// </summary>
    public void ExecuteWrites()
    {
    }

    public void Disconnect()
    {
      throw new NotImplementedException();
    }

    public void Connect(string connectionString)
    {
      throw new NotImplementedException();
    }

    public long GetHighestIdUsed()
    {
      // Reports 0 as the highest id because no entities are stored.
      return 0;
    }

    public void Dispose()
    {
      //Dispose-Methode aufrufen
      Dispose(true);
    }

    /// <summary>
    /// The flag makes repeated Dispose calls no-ops; there are no resources to release.
    /// </summary>
    private void Dispose(bool disposing)
    {
      if (disposed)
        return;

      disposed = true;
    }
  }
}
