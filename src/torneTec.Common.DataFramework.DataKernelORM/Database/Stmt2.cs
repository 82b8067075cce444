/*
 * Holds the SQL text for a two-table store. Entities keeps a type id, an entity id and the
 * property values. Relations keeps a relation id, a parent, a child and an optional order number.
 * Parameters are positional (@p0, @p1, …) and must be bound in the order they appear. Inverse
 * variants swap Parent and Child so that a relation can be followed from the child side.
 */
namespace torneTec.Common.DataFramework.DataKernelORM.Database
{
  internal class Stmt2
  {
    /// <summary>
    /// LIMIT 1 returns at most one row even if an EntityId appears more than once.
    /// </summary>
    internal const string LoadTypeIdAndPropertyValues = @"SELECT TypeId, PropertyValues FROM Entities WHERE EntityId = @p0 LIMIT 1;";

    internal const string WritePropertyValues = @"UPDATE Entities SET PropertyValues = @p0 WHERE EntityId = @p1;";

    internal const string LoadRelatedEntities = @"SELECT Child FROM Relations WHERE Relation = @p0 AND Parent = @p1;";
    /// <summary>
    /// Only this variant sorts by OrderNumber; the plain query returns children in no guaranteed
    /// order.
    /// </summary>
    internal const string LoadRelatedEntitiesOrdered = @"SELECT Child FROM Relations WHERE Relation = @p0 AND Parent = @p1 ORDER BY OrderNumber;";

    internal const string LoadRelatedEntitiesInverse = @"SELECT Parent FROM Relations WHERE Relation = @p0 AND Child = @p1;";

    internal const string AddRelatedEntity = @"INSERT INTO Relations (Relation, Parent, Child) VALUES (@p0, @p1, @p2);";
    /// <summary>
    /// Adds the order number as the fourth parameter for ordered relations.
    /// </summary>
    internal const string AddRelatedEntityOrdered = @"INSERT INTO Relations (Relation, Parent, Child, OrderNumber) VALUES (@p0, @p1, @p2, @p3);";

    internal const string RemoveRelatedEntity = @"DELETE FROM Relations WHERE Relation = @p0 AND Parent = @p1 AND Child = @p2;";

    internal const string UpdateOrderNumber = @"UPDATE Relations SET OrderNumber = @p0 WHERE Relation = @p1 AND Parent = @p2 AND Child = @p3;";

    internal const string ClearRelatedEntities = @"DELETE FROM Relations WHERE Relation = @p0 AND Parent = @p1;";
    internal const string ClearRelatedEntitiesInverse = @"DELETE FROM Relations WHERE Relation = @p0 AND Child = @p1;";

    internal const string LoadTopNodes = @"SELECT EntityId FROM Entities WHERE TypeId = @p0;";

    /// <summary>
    /// DISTINCT lists a parent with many children only once.
    /// </summary>
    internal const string LoadSourceEntities = @"SELECT DISTINCT Parent FROM Relations WHERE Relation = @p0;";

    internal const string LoadSourceEntitiesInverse = @"SELECT DISTINCT Child FROM Relations WHERE Relation = @p0;";

    internal const string CreateEntity = @"INSERT INTO Entities (TypeId, EntityId) VALUES (@p0, @p1);";

    internal const string DeleteEntity = @"DELETE FROM Entities WHERE EntityId = @p0;";

    /// <summary>
    /// A format string: {0}, {1} and {2} must be filled with column type names through
    /// string.Format before it runs. IF NOT EXISTS lets it run again on an existing database, and
    /// the two Relations indexes serve lookups by parent and by child.
    /// </summary>
    internal const string CreateEnvironment = @"CREATE TABLE IF NOT EXISTS Entities (TypeId {0}, EntityId {0}, PropertyValues {1}); CREATE INDEX IF NOT EXISTS TypeId_index ON Entities(TypeId); CREATE INDEX IF NOT EXISTS EntityId_index ON Entities(EntityId); CREATE TABLE IF NOT EXISTS Relations (Relation {0}, Parent {0}, Child {0}, OrderNumber {2}); CREATE INDEX IF NOT EXISTS Parent_index ON Relations(Relation, Parent, Child); CREATE INDEX IF NOT EXISTS Child_index ON Relations(Relation, Child);";

    /// <summary>
    /// MAX returns NULL when the Entities table is empty.
    /// </summary>
    internal const string GetMaxEntityId = @"SELECT MAX(EntityId) FROM Entities;";
  }
}
