using System;
using System.Collections;
using TorneTec.Hbc.Data.Helpers.DataAccessor;
using torneTec.Common.DataFramework.DataKernelBase;
using torneTec.Common.DataFramework.DataKernelInMemory.Entities;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.Function;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.FundamentalTypes;
using TorneTec.Hbc.Data.Helpers.Misc;

namespace torneTec.Common.DataFramework.DataKernelInMemory.DataAccessors;

/*
 * Checks whether an object is an entity of exactly the given EntityType.
 *
 * The EntityType is passed either directly or by its name.
*/
internal class InstanceOfEntityTypeAccessor : DataAccessorBase<bool>
{
    private readonly EntityType _entityType;

    /// <summary>
    /// Accepts either an EntityType instance or a type name. A name together with an int is
    /// recognised but rejected, and any other argument shape returns null.
    /// </summary>
    internal static IDataAccessor<bool>? Get(DataKernelTemplate<DataKernelInMemory> kernel, IList args)
    {
        if (Foundation.BasicDataStructures.Misc.ArgSplitter.Separate(args, out EntityType entityType))
        {
            return
                new InstanceOfEntityTypeAccessor(
                    entityType);
        }
        else if (Foundation.BasicDataStructures.Misc.ArgSplitter.Separate(args, out string parameter1Name, out int parameterModulus))
        {
            throw new NotSupportedException();
        }
        else if (Foundation.BasicDataStructures.Misc.ArgSplitter.Separate(args, out string parameter1Name2))
        {
            // The name is not checked; an unknown name gives a null type, and that accessor then
            // matches no entity.
            entityType = (EntityType)kernel.GetEntityType(parameter1Name2);

            return
                new InstanceOfEntityTypeAccessor(
                    entityType);
        }

        return null;
    }

    internal InstanceOfEntityTypeAccessor(EntityType entityType)
    {
        this._entityType = entityType;
    }

    public override bool GetValue(IObjectBase obj)
    {
        // Requires an exact type match: an entity of any other type yields false, and so does an
        // object that is no entity.
        return EntityBase.TryGet(obj, out EntityBase e) && e.EntityType == _entityType;
    }

    public override IResult SetValue(IObjectBase obj, bool value)
    {
        return Result.Error;
    }

    public override IFunction<IObjectBase, Bool3> SettableFunction => SettableFunctions.ReadOnly;
    public override IFunction<IObjectBase, IType> ValueTypeFunction => ValueTypeFunctions.Get(typeof(bool));
}
