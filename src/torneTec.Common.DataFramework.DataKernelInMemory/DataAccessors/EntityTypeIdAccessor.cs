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
/// Accessor which provides access to the EntityTypeId value of an EntityBase.
/// </summary>
internal class EntityTypeIdAccessor : DataAccessorBase<int>, IKernelDataAccessor
{
    /// <summary>
    /// Read-only accessor exposing the numeric type id of an entity's type.
    /// </summary>
    private readonly DataKernelTemplate<DataKernelInMemory> _kernel;
    internal EntityTypeIdAccessor(DataKernelTemplate<DataKernelInMemory> kernel)
    {
        _kernel = kernel;
    }
    /// <summary>
    /// Gets the EntityTypeId value of the given obj, if obj is a valid EntityBase.
    /// </summary>
    public override int GetValue(IObjectBase t)
    {
        // The result of the lookup is ignored; an object that is no entity leaves e null, and reading its
        // type throws.
        EntityBase.TryGet(t,out EntityBase e);
        return e.EntityType.TypeId;
    }
    /// <summary>
    /// The EntityTypeId cannot be set through this accessor, thus Result.Error is always returned.
    /// </summary>
    public override IResult SetValue(IObjectBase t, int v)
    {
        return Result.Error;
    }
    /// <summary>
    /// Gets a function, which always returns Bool3.False, because EntityTypeId is never a settable property.
    /// </summary>
    public override IFunction<IObjectBase, Bool3> SettableFunction => SettableFunctions.ReadOnly;
    /// <summary>
    /// Gets the value type function of EntityTypeId, which always returns typeof(int).
    /// </summary>
    public override IFunction<IObjectBase, IType> ValueTypeFunction => ValueTypeFunctions.Get(typeof(int));
    /// <summary>
    /// Gets the kernel of this Accessor.
    /// </summary>
    public DataKernel Kernel => _kernel;

    public string Name => "EntityTypeId";
    /// <summary>
    /// Type reports int, matching the values GetValue returns.
    /// </summary>
    public Type Type => typeof(int);
    /// <summary>
    /// The accessor is not bound to a single entity type, so these members throw
    /// NotSupportedException.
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
