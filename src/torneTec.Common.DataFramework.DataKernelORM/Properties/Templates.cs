namespace torneTec.Common.DataFramework.DataKernelORM.Properties
{
    /// <summary>
    /// The C# code from which <see cref="EntityClassManager"/> builds the class of an entity type:
    /// {0}, {1}, ... are filled in as each member's caller there says. The generated code lives in
    /// another assembly, so it uses public and protected members only. Values reach the database
    /// through Write (all values of an entity in one blob) and come back through Load, in the order
    /// of the entity type's properties.
    /// </summary>
    internal static class Templates
    {
        internal const string Using =
@"using System;
using System.Collections.Generic;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.Misc;
using torneTec.Common.DataFramework.DataKernelBase;
using torneTec.Common.DataFramework.DataKernelBase.UndoRedo;
using torneTec.Common.DataFramework.DataKernelORM.DataAccessors;
using torneTec.Common.DataFramework.DataKernelORM.Entities;
using torneTec.Common.DataFramework.DataKernelORM.Database;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
";

        internal const string Namespace = "namespace torneTec.Common.DataFramework.DataKernelORM.Generated";

        internal const string TypeDef = "public class {0} : EntityBase";

        internal const string Create =
@"public static EntityBase Create(long id)
{
    return new {0}(id);
}";

        internal const string Copy =
@"public static EntityBase Copy(long id, EntityBase template, EntityType entityType)
{
    return new {0}(id, ({0})template, entityType);
}";

        internal const string Constructor =
@"public {0}(long id) : base(id)
{
}

internal static {0} Cast(ICache cache, IObjectBase t)
{
    EntityBase entity;
    {0} result = cache.TryGetEntity(t, out entity) ? entity as {0} : null;
    if (result == null)
    {
        throw new AccessException(torneTec.Common.DataFramework.DataKernelBase.Properties.Exception.InvalidEntity, t == null ? ""null"" : t.ToString());
    }
    return result;
}";

        /// <summary>Opens the copy constructor; the copy statements and its closing brace follow.</summary>
        internal const string CopyConstructor =
@"public {0}(long id, {0} other, EntityType entityType) : base(id)
{";

        internal const string CopyDefaultProperty = "this.{0} = other.{0};";

        internal const string CopySpecialProperty = "this.{0} = {1};";

        /// <summary>{0} the property, {1} its lower-case name (the field), {2} its type.</summary>
        internal const string Property =
@"private {2} m_{1};
public {2} {0}
{
    get { return this.m_{1}; }
    set { this.m_{1} = value; }
}";

        /// <summary>The accessor of a scalar property: checked, recorded for undo, with change events.</summary>
        internal const string DataAccessor =
@"public class {1}Accessor : ScalarDataAccessorBase<{2}>
{
    public {1}Accessor(DataKernel kernel, EntityType entityType) : base((DataKernelTemplate<global::torneTec.Common.DataFramework.DataKernelORM.DataKernelORM>)kernel, entityType, ""{1}"")
    {
    }

    public override {2} GetValue(IObjectBase t)
    {
        Kernel.TransactionManager.EnsureReadPermission();
        return {0}.Cast(Cache, t).{1};
    }

    public override IResult SetValue(IObjectBase t, {2} v)
    {
        Kernel.TransactionManager.EnsureWritePermission();
        {0} entity = {0}.Cast(Cache, t);
        {2} oldValue = entity.{1};
        if (WritePhaseChangeRecord == null)
        {
            WritePhaseChangeRecord = DataAccessorChangeRecord.Create<{2}>(Kernel.TransactionManager.IsUndoRedoRequired, Name, this);
            Kernel.TransactionManager.OneShotTransactionLeavesWritingStateNotification += FinalizeTransactionsWritingStatePhase;
        }
        WritePhaseChangeRecord.ValueChanged(entity.EntityId, oldValue, v);
        if (TransactionChangeRecord != null)
        {
            TransactionChangeRecord.ValueChanged(entity.EntityId, oldValue, v);
        }
        entity.{1} = v;
        entity.WriteValues();
        return Result.Success;
    }

    public override void SetUnchecked(IObjectBase entity, object value)
    {
        {0} e = {0}.Cast(Cache, entity);
        e.{1} = ({2})value;
        e.WriteValues();
    }

    public override object GetUnchecked(IObjectBase entity)
    {
        return {0}.Cast(Cache, entity).{1};
    }
}";

        /// <summary>
        /// The accessor of a collection property ({2} the collection class, {3} its interface): the
        /// entity's collection is made on first use and records its own changes; setting a value
        /// replaces its contents, which the collection writes.
        /// </summary>
        internal const string CollectionDataAccessor =
@"public class {1}Accessor : CollectionDataAccessorBase<{3}>
{
    public {1}Accessor(DataKernel kernel, EntityType entityType) : base((DataKernelTemplate<global::torneTec.Common.DataFramework.DataKernelORM.DataKernelORM>)kernel, entityType, ""{1}"")
    {
    }

    private {2} Get(IObjectBase t)
    {
        {0} entity = {0}.Cast(Cache, t);
        if (entity.{1} == null)
        {
            entity.{1} = new {2}(this, entity);
        }
        return entity.{1};
    }

    private static void Fill<X>(ICollection<X> collection, IEnumerable<X> entries)
    {
        List<X> copy = entries == null ? new List<X>() : new List<X>(entries);
        collection.Clear();
        foreach (X entry in copy)
        {
            collection.Add(entry);
        }
    }

    public override {3} GetValue(IObjectBase t)
    {
        Kernel.TransactionManager.EnsureReadPermission();
        return Get(t);
    }

    public override IResult SetValue(IObjectBase t, {3} v)
    {
        Kernel.TransactionManager.EnsureWritePermission();
        Fill(Get(t), v);
        return Result.Success;
    }

    public override void SetUnchecked(IObjectBase entity, object value)
    {
        {0} e = {0}.Cast(Cache, entity);
        e.{1} = ({2})value;
        e.WriteValues();
    }

    public override object GetUnchecked(IObjectBase entity)
    {
        return {0}.Cast(Cache, entity).{1};
    }
}";

        /// <summary>Opens Load; one LoadSet* statement per property and the closing brace follow.</summary>
        internal const string Load =
@"public override void Load(IEnumerable<object> propertyValues)
{
    base.Load(propertyValues);
    IEnumerator<object> values = propertyValues.GetEnumerator();
    object value;";

        /// <summary>{0} the field's name, {1} the property's type.</summary>
        internal const string LoadSetProperty =
@"    value = values.MoveNext() ? values.Current : null;
    this.m_{0} = value == null ? default({1}) : ({1})value;";

        /// <summary>{0} the field's name, {1} the interface, {2} the collection class, {3} the property.</summary>
        internal const string LoadSetCollectionProperty =
@"    value = values.MoveNext() ? values.Current : null;
    this.m_{0} = value == null ? null : new {2}(""{3}"", this, this.entityType, ({1})value);";

        /// <summary>Opens Write with an array for {0} values.</summary>
        internal const string Write =
@"public override object[] Write()
{
    object[] values = new object[{0}];
";

        /// <summary>{0} the index, {1} the field's name.</summary>
        internal const string WriteGetProperty = "    values[{0}] = this.m_{1};";

        internal const string WriteGetCollectionProperty = "    values[{0}] = this.m_{1};";

        internal const string WriteEnd =
@"    return values;
}";
    }
}
