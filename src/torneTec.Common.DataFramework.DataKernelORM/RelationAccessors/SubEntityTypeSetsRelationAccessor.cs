/*
 * Lists the sub entity type sets of an entity type set as its children and allows new ones to be
 * added under it. Any node that is not an EntityTypeSet has no children, and the relation has no
 * top nodes. Add runs the same checks as CanAdd before changing anything: every item and the
 * parent must be entity type sets. The relation has a fixed name, and its owning entity can be set
 * only once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.Common.DataFramework.DataKernelBase;
using torneTec.Common.DataFramework.DataKernelBase.RelationAccessors;
using torneTec.Common.DataFramework.DataKernelORM.Database;
using torneTec.Common.DataFramework.DataKernelORM.Entities;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.Misc;
using TorneTec.Hbc.Data.Helpers.RelationAccessor;

namespace torneTec.Common.DataFramework.DataKernelORM.RelationAccessors
{
  internal class SubEntityTypeSetsRelationAccessor : RelationAccessorBase, IKernelRelation
  {
    private readonly DataKernelTemplate<DataKernelORM> kernel;
    private IObjectBase entity;

    internal SubEntityTypeSetsRelationAccessor(DataKernelTemplate<DataKernelORM> kernel)
    {
      this.kernel = kernel;
    }

    #region IKernelRelation Members

    public DataKernel Kernel
    {
      get { return this.kernel; }
    }

    public string Name
    {
      get { return "SubEntityTypeSets"; }
    }

    public IObjectBase Entity
    {
      get { return this.entity; }
      // Once a non-null entity has been assigned, any further assignment throws
      // InvalidOperationException.
      set
      {
        if (this.entity != null)
        {
          throw new InvalidOperationException();
        }

        this.entity = value;
      }
    }

    public IEnumerable<IObjectBase> SourceEntities
    {
      get { return Enumerable.Empty<IObjectBase>(); }
    }

    public void SetInverseRelation(IKernelRelation relation)
    {
      throw new NotImplementedException();
    }

    public void TriggerChangedEvent(IFunction<IObjectBase, bool> changedFunction)
    {
      throw new NotImplementedException();
    }

    #endregion

    public override IEnumerable<IObjectBase> TopNodes
    {
      get
      {
        this.Kernel.TransactionManager.EnsureReadPermission();
        return Enumerable.Empty<IObjectBase>();
      }
    }

    public override IEnumerable<IObjectBase> Children(IObjectBase t)
    {
      this.Kernel.TransactionManager.EnsureReadPermission();
      // Nodes that are not EntityTypeSet, including null, get an empty sequence instead of an
      // error.
      var entityTypeSet = t as EntityTypeSet;
      if (entityTypeSet != null)
      {
        return entityTypeSet.SubEntityTypeSets.Cast<IObjectBase>();
      }
      else
      {
        return Enumerable.Empty<IObjectBase>();
      }
    }

    public override IResult CanAdd(IEnumerable<IObjectBase> eN)
    {
      // Fails as soon as one item is not an IEntityTypeSet and succeeds for an empty sequence; for
      // example, a list of two type sets and one other object gives Error.
      if (eN.Any(obj => (!(obj is IEntityTypeSet))))
      {
        return Result.Error;
      }
      else
      {
        return Result.Success;
      }
    }

    public override IResult CanAdd(IEnumerable<IObjectBase> eN, IObjectBase parent, IObjectBase follower)
    {
      IResult result = this.CanAdd(eN);
      if (result.Succeeded)
      {
        // The parent check runs only after every item has passed; follower is not examined.
        result = Result.Get(parent is IEntityTypeSet);
      }

      return result;
    }

    public override IResult Add(IEnumerable<IObjectBase> eN, IObjectBase parent, IObjectBase follower)
    {
      // Nothing is added unless the full check passes, and the failing result is returned
      // unchanged. On success, each item is appended to the parent through AddSubEntityTypeSet in
      // the order of eN, and follower plays no part.
      IResult result = this.CanAdd(eN, parent, follower);
      if (result.Succeeded)
      {
        foreach (IObjectBase entityTypeSet in eN)
        {
          ((EntityTypeSet) parent).AddSubEntityTypeSet((IEntityTypeSet) entityTypeSet);
        }
      }

      return result;
    }
  }
}
