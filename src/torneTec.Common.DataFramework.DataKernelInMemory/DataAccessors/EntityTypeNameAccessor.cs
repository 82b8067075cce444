using System;
using TorneTec.Hbc.Data.Helpers.DataAccessor;
using torneTec.Common.DataFramework.DataKernelBase;
using torneTec.Common.DataFramework.DataKernelBase.DataAccessors;
using torneTec.Common.DataFramework.DataKernelInMemory.Entities;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.FundamentalTypes;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.Function;
using TorneTec.Hbc.Data.Helpers.Misc;

namespace torneTec.Common.DataFramework.DataKernelInMemory.DataAccessors;

/// <summary>
/// Accessor which provides access to the EntityTypeName value of an EntityBase.
/// </summary>
internal class EntityTypeNameAccessor : DataAccessorBase<string>, IKernelDataAccessor
{
    /// <summary>
    /// Read-only accessor exposing the name of an entity's type.
    /// </summary>
    private readonly DataKernelTemplate<DataKernelInMemory> _kernel;

    internal EntityTypeNameAccessor(DataKernelTemplate<DataKernelInMemory> kernel)
    {
        _kernel = kernel;
    }
    /// <summary>
    /// Gets the EntityTypeName of the given obj, if obj is a valid EntityBase.
    /// </summary>
    public override string GetValue(IObjectBase obj)
    {
        // The result of the lookup is ignored; an object that is no entity leaves the
        // entity null, and dereferencing it below throws.
        EntityBase.TryGet(obj, out EntityBase entityType);

        return entityType.EntityType.Name;
    }
    /// <summary>
    /// The EntityTypeName cannot be set through this accessor, thus Result.Error is always returned.
    /// </summary>
    public override IResult SetValue(IObjectBase obj, string value)
    {
        return Result.Error;
    }
    /// <summary>
    /// Gets a function, which always returns Bool3.False, because EntityTypeName is never a settable property.
    /// </summary>
    public override IFunction<IObjectBase, Bool3> SettableFunction => SettableFunctions.ReadOnly;
    /// <summary>
    /// Gets the value type function of EntityTypeName.
    /// </summary>
    public override IFunction<IObjectBase, IType> ValueTypeFunction => ValueTypeFunctions.Get(typeof(string));
    /// <summary>
    /// Gets the kernel of this EntityTypeNameAccessor.
    /// </summary>
    public DataKernel Kernel => _kernel;

    public string Name => "EntityTypeName";
    /// <summary>
    /// Type reports string, matching the value.
    /// </summary>
    public Type Type => typeof(string);
    /// <summary>
    /// The accessor spans all entity types, so dispatch, change events and unchecked writes are not
    /// supported.
    /// </summary>
    public int DispatchId => throw new NotSupportedException();
    public void TriggerChangedEvent(IFunction<IObjectBase, bool> changedFunction)
    {
        throw new NotSupportedException();
    }

    public void SetUnchecked(IObjectBase entity, object value)
    {
        throw new NotSupportedException();
    }

    public object GetUnchecked(IObjectBase entity)
    {
        return GetValue(entity);
    }
}
