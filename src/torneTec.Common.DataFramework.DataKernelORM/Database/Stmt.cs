/*
 * Holds composite-format SQL templates for reading and writing entity property values, managing
 * parent/child relation rows (plain or ordered by an OrderNumber column), listing forest roots,
 * and creating entity and relation tables. Callers fill the numbered placeholders; most values
 * land inside single quotes.
 */
namespace torneTec.Common.DataFramework.DataKernelORM.Database
{
  internal static class Stmt
  {
    #region properties

    /// <summary>
    /// {0} is the column, {1} the table, {2} the entity id; LIMIT 1 returns at most one row.
    /// </summary>
    internal const string LoadPropertyValue = "SELECT {0} FROM {1} WHERE EntityId = '{2}' LIMIT 1;";
    /// <summary>
    /// {0} is the table, {1} the column, {2} the new value, {3} the entity id.
    /// </summary>
    internal const string WritePropertyValue = "UPDATE {0} SET {1} = '{2}' WHERE EntityId = '{3}';";

    #endregion

    #region relations

    internal const string LoadRelatedEntities = "SELECT Child, ChildType FROM {0} WHERE Parent = '{1}';";
    /// <summary>
    /// Only for tables built with CreateRelationOrdered, since other relation tables have no
    /// OrderNumber column.
    /// </summary>
    internal const string LoadRelatedEntitiesOrdered = "SELECT Child, ChildType FROM {0} WHERE Parent = '{1}' ORDER BY OrderNumber;";
    /// <summary>
    /// Reverse direction: returns the parents of child {1}.
    /// </summary>
    internal const string LoadRelatedEntitiesInverse = "SELECT Parent, ParentType FROM {0} WHERE Child = '{1}';";
    internal const string AddRelatedEntity = "INSERT INTO {0} (Parent, ParentType, Child, ChildType) VALUES ('{1}', '{2}', '{3}', '{4}');";
    internal const string AddRelatedEntityOrdered = "INSERT INTO {0} (Parent, ParentType, Child, ChildType, OrderNumber) VALUES ('{1}', '{2}', '{3}', '{4}', '{5}');";
    /// <summary>
    /// {1} is inserted unquoted and must be a caller-built tuple list, e.g. "('a','A','b','B'),
    /// ('a','A','c','C')".
    /// </summary>
    internal const string AddRelatedEntities = "INSERT INTO {0} (Parent, ParentType, Child, ChildType) VALUES {1};";
    internal const string AddRelatedEntitiesOrdered = "INSERT INTO {0} (Parent, ParentType, Child, ChildType, OrderNumber) VALUES {1};";
    internal const string AddRelatedEntitiesOrderedUpdate = "UPDATE {0} SET OrderNumber = '{1}' WHERE Parent = '{2}' AND Child = '{3}';";
    internal const string RemoveRelatedEntity = "DELETE FROM {0} WHERE Parent = '{1}' AND Child = '{2}';";
    internal const string RemoveRelatedEntityOrderedUpdate = "UPDATE {0} SET OrderNumber = '{1}'  WHERE Parent = '{2}' AND Child = '{3}';";
    /// <summary>
    /// {2} must be comma-separated quoted ids, e.g. "'b','c'".
    /// </summary>
    internal const string RemoveRelatedEntities = "DELETE FROM {0} WHERE Parent = '{1}' AND Child in ({2});";
    internal const string RemoveRelatedEntitiesInverse = "DELETE FROM {0} WHERE Parent in ({1}) AND Child = '{2}';";
    internal const string ClearRelatedEntities = "DELETE FROM {0} WHERE Parent = '{1}';";
    internal const string ClearRelatedEntitiesInverse = "DELETE FROM {0} WHERE Child = '{1}';";

    #endregion

    #region forest

    internal const string LoadTopNodes = "SELECT EntityId, TypeId FROM {0};";
    internal const string LoadSourceEntities = "SELECT DISTINCT Parent, ParentType FROM {0};";
    internal const string LoadSourceEntitiesInverse = "SELECT DISTINCT Child, ChildType FROM {0};";

    #endregion

    #region kernel

    /// <summary>
    /// {1} types both id columns; {2} follows TypeId's type directly, so it is empty or adds
    /// further columns starting with a comma.
    /// </summary>
    internal const string CreateEntityType = "CREATE TABLE {0} (EntityId {1} PRIMARY KEY, TypeId {1}{2});";
    /// <summary>
    /// Index names derive from the table name {0}; the Child index serves inverse lookups.
    /// </summary>
    internal const string CreateRelation = "CREATE TABLE {0} (Parent {1}, ParentType {1}, Child {1}, ChildType {1}); CREATE INDEX {0}_parentChild_index ON {0}(Parent, Child); CREATE INDEX {0}_child_index ON {0}(Child); ";
    /// <summary>
    /// {2} types OrderNumber separately from the id type {1}.
    /// </summary>
    internal const string CreateRelationOrdered = "CREATE TABLE {0} (Parent {1}, ParentType {1}, Child {1}, ChildType {1}, OrderNumber {2}); CREATE INDEX {0}_parentChild_index ON {0}(Parent, Child); CREATE INDEX {0}_child_index ON {0}(Child); ";
    internal const string RelationIndices = "CREATE INDEX {0}_parentChild_index ON {0}(Parent, Child); CREATE INDEX {0}_child_index ON {0}(Child); ";
    internal const string CreateEntity = "INSERT INTO {0} (EntityId, TypeId) VALUES ('{1}', '{2}');";
    internal const string DeleteEntity = "DELETE FROM {0} WHERE EntityId = '{1}';";

    #endregion
  }

  

}
