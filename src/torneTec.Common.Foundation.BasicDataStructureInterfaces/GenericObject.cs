using System;
using System.Collections.Generic;
using torneTec.Common.Foundation.FundamentalTypes;

namespace torneTec.Common.Foundation.BasicDataStructureInterfaces
{
    /// <summary>
    /// An object seen through named properties and named lists of children (such as "Main" or
    /// "Unfold"); an unknown name gives null, or no children.
    /// </summary>
    public interface IGenericObject
    {
        object GetPropertyValue(string name);

        /// <summary>The value of a property whether or not the object is valid now.</summary>
        object GetPropertyValue1(string name);

        bool SetPropertyValue(string name, object value);

        Bool3 GetPropertyIsSettable(string name);

        IType GetPropertyType(string name);

        IEnumerable<object> GetChildren(string name);

        event VoidFunctor<object, GenericObjectChangedEventArgs> Changed;
    }

    /// <summary>The properties or children of a generic object changed; raised as null when all may have.</summary>
    public class GenericObjectChangedEventArgs : EventArgs
    {
    }

    /// <summary>Arguments of an event that tells only that something happened.</summary>
    public class GenericEventArgs : EventArgs
    {
    }

    /// <summary>Named information about an object, such as a column's "Caption" or "Width".</summary>
    public interface IAdditionalInformation
    {
        /// <summary>The information under the name, or null.</summary>
        object AdditionalInformation(string name);

        /// <summary>False when the information can't be stored.</summary>
        bool SetAdditionalInformation(string name, object v);
    }

    /// <summary>A functor object of two arguments.</summary>
    public interface IVoidFunctor<A1, A2>
    {
        void Apply(A1 a1, A2 a2);
    }

    /// <summary>One read or write transaction, handed back to the transaction that began it.</summary>
    public interface ITransactionInstance
    {
        bool IsWriteTransaction { get; }
    }

    /// <summary>
    /// Read transactions share the data with each other, a write transaction has it alone; each
    /// Begin is closed by the End of the same kind with the instance it gave.
    /// </summary>
    public interface ITransaction
    {
        ITransactionInstance BeginReadTransaction();

        void EndReadTransaction(ITransactionInstance transaction);

        ITransactionInstance BeginWriteTransaction();

        void EndWriteTransaction(ITransactionInstance transaction);
    }
}
