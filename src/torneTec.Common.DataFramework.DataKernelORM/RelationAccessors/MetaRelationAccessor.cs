/*
 * Provides a relation that has no top nodes and whose children for any node are computed by a
 * delegate supplied at construction. Every read first asks the transaction manager for read
 * permission. The owning entity can be set only once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.Common.DataFramework.DataKernelBase;
using torneTec.Common.DataFramework.DataKernelBase.RelationAccessors;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.RelationAccessor;

namespace torneTec.Common.DataFramework.DataKernelORM.RelationAccessors
{
  internal class MetaRelationAccessor : RelationAccessorBase, IKernelRelation
  {
    private readonly DataKernelTemplate<DataKernelORM> kernel;
    private readonly string name;
    /// <summary>
    /// Called for each Children request; the result it returns is passed through unchanged.
    /// </summary>
    private readonly Func<IObjectBase, IEnumerable<IObjectBase>> f_children;
    private IObjectBase entity;

    internal MetaRelationAccessor(DataKernelTemplate<DataKernelORM> kernel, string name,
                         Func<IObjectBase, IEnumerable<IObjectBase>> childrenFunc)
    {
      this.name = name;
      this.kernel = kernel;
      this.f_children = childrenFunc;
    }

    #region IKernelRelation Members

    public DataKernel Kernel
    {
      get { return this.kernel; }
    }

    public string Name
    {
      get { return this.name; }
    }

    public IObjectBase Entity
    {
      get { return this.entity; }
      // Once a non-null entity has been assigned, any further assignment throws
      // InvalidOperationException, so the relation stays bound to its first entity.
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
    /// <summary>
    /// Read permission is checked before the delegate runs, so a failed check prevents the delegate
    /// from being called.
    /// </summary>
    public override IEnumerable<IObjectBase> Children(IObjectBase t)
    {
      this.Kernel.TransactionManager.EnsureReadPermission();
      return this.f_children(t);
    }
  }
}
