using System;
using System.Collections.Generic;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.FundamentalTypes;

namespace TorneTec.Hbc.Data
{
    /// <summary>Handle of an object (an entity) held by a data kernel.</summary>
    public interface IObjectBase
    {
    }

    /// <summary>An object that names the key (its entity type) under which accessors dispatch on it.</summary>
    public interface IDispatchable
    {
        string GetDispatchId();
    }

    /// <summary>A named property of the kernel's objects: read and write a value of type T.</summary>
    public interface IDataAccessor<T> : IProperty<IObjectBase, T>
    {
        T GetValue(IObjectBase t);

        IResult SetValue(IObjectBase t, T v);
    }

    /// <summary>
    /// A named relation of the kernel's objects, walked as a forest: the children of a node are
    /// the objects that it relates to.
    /// </summary>
    public interface IRelationAccessor : IForest<IObjectBase>, IRelation<IObjectBase, IObjectBase>
    {
        IRelationAccessor InverseRelation { get; }

        bool IsLeaf(IObjectBase t);

        bool IsTopNode(IObjectBase node);

        bool IsChild(IObjectBase parent, IObjectBase node);

        IResult CanAdd(IEnumerable<IObjectBase> eN);

        IResult CanAdd(IEnumerable<IObjectBase> eN, IObjectBase parent, IObjectBase follower);

        /// <summary>Adds eN under parent, before follower (null: at the end).</summary>
        IResult Add(IEnumerable<IObjectBase> eN, IObjectBase parent, IObjectBase follower);

        IResult Add(IObjectBase child, IObjectBase parent);

        IResult CanRemove(IEnumerable<IObjectBase> eN);

        IResult CanRemove(IEnumerable<IObjectBase> eN, IObjectBase parent);

        IResult Remove(IEnumerable<IObjectBase> eN, IObjectBase parent);

        IResult Remove(IObjectBase child, IObjectBase parent);

        IResult CanClear(IObjectBase parent);

        IResult Clear(IObjectBase parent);

        IResult CanSet(IObjectBase parent, IEnumerable<IObjectBase> children);

        IResult Set(IObjectBase parent, IEnumerable<IObjectBase> children);
    }

    /// <summary>Creates objects of the kernel; the arguments depend on what is generated.</summary>
    public interface IGenerator<T>
    {
        T Generate(params object[] args);

        IEnumerable<T> GenerateMultiple(int n, params object[] args);

        Bool3 CanGenerateMultiple(int n, params object[] args);

        void GetGenerateMultipleRange(out int min, out int max, params object[] args);
    }

    /// <summary>Gives accessors, relation accessors and generators by name.</summary>
    public interface IAccessorAccess
    {
        IDataAccessor<T> GetDataAccessor<T>(string name, params object[] dispatch);

        IRelationAccessor GetRelationAccessor(string name, params object[] dispatch);

        IGenerator<T> GetGenerator<T>(string name);
    }

    public static class IAccessorAccessExtensions
    {
        public static IDataAccessor<T> GetDataAccessor<T>(IAccessorAccess access, string name, params object[] dispatch)
        {
            return access.GetDataAccessor<T>(name, dispatch);
        }
    }

    /// <summary>A transaction handed out by a transaction aspect.</summary>
    public interface IAccessTransaction
    {
        bool IsWriteTransaction { get; }
    }

    /// <summary>The changes that one transaction (or one write phase of it) made.</summary>
    public interface IDataAspectChangeCollection
    {
        /// <summary>True when the changes are being taken back.</summary>
        bool IsForRollback { get; }

        bool IsEmpty { get; }
    }

    /// <summary>A kind of conflict that the conflict aspect reports.</summary>
    public interface IConflictType2
    {
        string Name { get; }
    }

    /// <summary>A manager of the public data model that the topology creates.</summary>
    public interface IPublicDataModelManager
    {
    }

    /// <summary>A factory of view configurations of the public data model.</summary>
    public interface IPublicDataModelViewConfigurationFactory
    {
    }

    /// <summary>Thrown by a data kernel on a forbidden or invalid access.</summary>
    [Serializable]
    public class AccessException : Exception
    {
        public AccessException(string message)
            : base(message)
        {
        }

        public AccessException(string format, params object[] args)
            : base(string.Format(format, args))
        {
        }
    }
}
