using System;
using TorneTec.Hbc.Data.Helpers.DataAccessor;
using torneTec.Common.DataFramework.DataKernelBase;
using torneTec.Common.DataFramework.DataKernelBase.DataAccessors;
using torneTec.Common.DataFramework.DataKernelORM.Entities;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.FundamentalTypes;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.Function;
using TorneTec.Hbc.Data.Helpers.Misc;

namespace torneTec.Common.DataFramework.DataKernelORM.DataAccessors;

/// <summary>
/// Accessor which provides access to the EntityId value of an EntityBase.
/// </summary>
internal class EntityIdAccessor : DataAccessorBase<long>, IKernelDataAccessor
{
    /// <summary>
    /// Read-only accessor exposing an entity's id as a long.
    /// </summary>
    private readonly DataKernelTemplate<DataKernelORM> _kernel;
    internal EntityIdAccessor(DataKernelTemplate<DataKernelORM> kernel)
    {
        _kernel = kernel;
    }
    /// <summary>
    /// Gets the EntityId value of the given obj, if obj is a valid EntityBase in the Cache.
    /// </summary>
    public override long GetValue(IObjectBase t)
    {
        // The result of the lookup is ignored, so an object that is not in the cache yields the Id
        // of the default EntityId.
        _kernel.Complement.Cache.TryGetEntityId(t, out EntityId entityId);

        return entityId.Id;
    }
    /// <summary>
    /// Ids cannot be set through this accessor, thus Result.Error is always returned.
    /// </summary>
    public override IResult SetValue(IObjectBase t, long v)
    {
        return Result.Error;
    }
    /// <summary>
    /// Gets a function, which always returns Bool3.False, because EntityId is never a settable property.
    /// </summary>
    public override IFunction<IObjectBase, Bool3> SettableFunction => SettableFunctions.ReadOnly;
    /// <summary>
    /// Gets the value type function of EntityId, which always returns typeof(long).
    /// </summary>
    public override IFunction<IObjectBase, IType> ValueTypeFunction => ValueTypeFunctions.Get(typeof(long));
    /// <summary>
    /// Gets the kernel of this EntityIdAccessor
    /// </summary>
    public DataKernel Kernel => _kernel;

    public string Name => "EntityId";
    public Type Type => typeof(long);
    /// <summary>
    /// This accessor is not tied to a single entity type, so it has no dispatch id and raises no
    /// change events.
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
        // Goes through GetValue and returns the id boxed as a long.
        return GetValue(entity);
    }
}
