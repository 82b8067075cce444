/*
 * Holds C# source fragments as constants, from which a generated entity class can be assembled:
 * using block, namespace, class header, static Create and Copy factories, constructors, one field
 * and one nested accessor per property. Scalar accessors check permission, then on a write log old
 * and new value into the write-phase record and the transaction record before storing. The
 * write-phase record is created on the first write, which also subscribes
 * FinalizeTransactionsWritingStatePhase. Collection accessors create the entity's collection
 * lazily. On a set they copy the input before clearing, so passing the collection's own contents
 * still works, and null becomes empty.
 */
namespace torneTec.Common.DataFramework.DataKernelInMemory.Properties
{
    /// <summary>
    /// The C# code from which <see cref="EntityClassManager"/> builds the class of an entity type:
    /// {0}, {1}, ... are filled in (class name, property name, property type, interface type).
    /// The generated code lives in another assembly, so it uses public members only.
    /// </summary>
    internal static class Templates
    {
        /// <summary>
        /// Placed at the top of the generated source so the other fragments can name EntityBase,
        /// IResult, DataKernel and the accessor base classes without qualification.
        /// </summary>
        internal const string Using =
@"using System;
using System.Collections.Generic;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.Misc;
using torneTec.Common.DataFramework.DataKernelBase;
using torneTec.Common.DataFramework.DataKernelBase.UndoRedo;
using torneTec.Common.DataFramework.DataKernelInMemory.DataAccessors;
using torneTec.Common.DataFramework.DataKernelInMemory.Entities;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
";

        /// <summary>
        /// Generated classes get a namespace of their own, separate from the Entities namespace.
        /// </summary>
        internal const string Namespace = "namespace torneTec.Common.DataFramework.DataKernelInMemory.Generated";

        /// <summary>
        /// {0} is the class name, and every generated entity derives from EntityBase.
        /// </summary>
        internal const string TypeDef = "public class {0} : EntityBase";

        /// <summary>
        /// Static factory taking only an id. It calls the id-only constructor from the Constructor
        /// fragment of the same class {0}.
        /// </summary>
        internal const string Create =
@"public static EntityBase Create(long id)
{
    return new {0}(id);
}";

        /// <summary>
        /// Casts the template to {0}, so a template of another class throws InvalidCastException.
        /// It then passes id, template and entity type to the copy constructor.
        /// </summary>
        internal const string Copy =
@"public static EntityBase Copy(long id, EntityBase template, EntityBase entityType)
{
    return new {0}(id, ({0})template, entityType);
}";

        /// <summary>
        /// Fields start at their C# defaults, so collection fields stay null until the collection
        /// accessor first creates them.
        /// </summary>
        internal const string Constructor =
@"public {0}(long id) : base(id)
{
}";

        /// <summary>
        /// Header only, with the body left open for CopyDefaultProperty or CopySpecialProperty
        /// statements, one per property.
        /// </summary>
        internal const string CopyConstructorDef = "public {0}(long id, {0} other, EntityBase entityType) : base(id)";

        /// <summary>
        /// Copies field {0} as is. For reference-typed fields, both entities then share one object.
        /// </summary>
        internal const string CopyDefaultProperty = "this.{0} = other.{0};";

        /// <summary>
        /// Assigns field {0} the expression {1}, which can use id, other and entityType from the
        /// copy constructor's parameters.
        /// </summary>
        internal const string CopySpecialProperty = "this.{0} = {1};";

        /// <summary>
        /// Here {1} is the type and {0} the name, unlike the accessor templates where {1} is the
        /// name. The accessors read and write this public field directly.
        /// </summary>
        internal const string Property = "public {1} {0};";

        /// <summary>The accessor of a scalar property: checked, recorded for undo, with change events.</summary>
        internal const string DataAccessor =
@"public class {1}Accessor : ScalarDataAccessorBase<{2}>
{
    public {1}Accessor(DataKernel kernel, EntityBase entityType) : base(kernel, entityType, ""{1}"")
    {
    }

    private static {0} Cast(IObjectBase t)
    {
        {0} entity = t as {0};
        if (entity == null)
        {
            throw new AccessException(torneTec.Common.DataFramework.DataKernelBase.Properties.Exception.InvalidEntity, t == null ? ""null"" : t.ToString());
        }
        return entity;
    }

    public override {2} GetValue(IObjectBase t)
    {
        Kernel.TransactionManager.EnsureReadPermission();
        return Cast(t).{1};
    }

    public override IResult SetValue(IObjectBase t, {2} v)
    {
        Kernel.TransactionManager.EnsureWritePermission();
        {0} entity = Cast(t);
        {2} oldValue = entity.{1};
        if (WritePhaseChangeRecord == null)
        {
            WritePhaseChangeRecord = DataAccessorChangeRecord.Create<{2}>(Kernel.TransactionManager.IsUndoRedoRequired, Name, this);
            Kernel.TransactionManager.OneShotTransactionLeavesWritingStateNotification += FinalizeTransactionsWritingStatePhase;
        }
        WritePhaseChangeRecord.ValueChanged(entity, oldValue, v);
        if (TransactionChangeRecord != null)
        {
            TransactionChangeRecord.ValueChanged(entity, oldValue, v);
        }
        entity.{1} = v;
        return Result.Success;
    }

    public override void SetUnchecked(IObjectBase entity, object value)
    {
        (({0})entity).{1} = ({2})value;
    }

    public override object GetUnchecked(IObjectBase entity)
    {
        return (({0})entity).{1};
    }
}";

        /// <summary>
        /// The accessor of a collection property: the entity's collection is made on first use and
        /// records its own changes; setting a value replaces its contents.
        /// </summary>
        internal const string CollectionDataAccessor =
@"public class {1}Accessor : CollectionDataAccessorBase<{3}>
{
    public {1}Accessor(DataKernel kernel, EntityBase entityType) : base(kernel, entityType, ""{1}"")
    {
    }

    private {2} Get(IObjectBase t)
    {
        {0} entity = t as {0};
        if (entity == null)
        {
            throw new AccessException(torneTec.Common.DataFramework.DataKernelBase.Properties.Exception.InvalidEntity, t == null ? ""null"" : t.ToString());
        }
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
        (({0})entity).{1} = ({2})value;
    }

    public override object GetUnchecked(IObjectBase entity)
    {
        return (({0})entity).{1};
    }
}";
    }
}
