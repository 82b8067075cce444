using System;
using System.Collections.Generic;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;

namespace TorneTec.Hbc.Data
{
    /// <summary>The access to one data kernel: its aspects, set by the kernel that creates it.</summary>
    public class Access
    {
        private DataAspect dataAspect;
        private TransactionAspect transactionAspect;
        private MetaInfoAspect metaInfoAspect;
        private ConflictAspect conflictAspect;
        private ConversionAspect conversionAspect;

        public DataAspect DataAspect
        {
            get { return dataAspect; }
            set { dataAspect = Attach(value); }
        }

        public TransactionAspect TransactionAspect
        {
            get { return transactionAspect; }
            set { transactionAspect = Attach(value); }
        }

        public MetaInfoAspect MetaInfoAspect
        {
            get { return metaInfoAspect; }
            set { metaInfoAspect = Attach(value); }
        }

        public ConflictAspect ConflictAspect
        {
            get { return conflictAspect; }
            set { conflictAspect = Attach(value); }
        }

        public ConversionAspect ConversionAspect
        {
            get { return conversionAspect; }
            set { conversionAspect = Attach(value); }
        }

        private T Attach<T>(T aspect) where T : AspectBase
        {
            if (aspect != null)
            {
                aspect.Access = this;
            }
            return aspect;
        }
    }

    /// <summary>Base of the aspects: knows the Access that holds it.</summary>
    public abstract class AspectBase
    {
        public Access Access { get; internal set; }

        /// <summary>Hands the aspect the Access it serves where it is not set as one of its aspects.</summary>
        public void SetApplication(Access access)
        {
            Access = access;
        }
    }

    /// <summary>The data of a kernel: accessors, relation accessors and generators by name.</summary>
    public abstract class DataAspect : AspectBase, IAccessorAccess
    {
        public abstract IDataAccessor<T> GetDataAccessor<T>(string name, params object[] dispatch);

        public abstract IRelationAccessor GetRelationAccessor(string name, params object[] dispatch);

        public abstract IGenerator<T> GetGenerator<T>(string name);
    }

    /// <summary>
    /// Transactions of a kernel. A write transaction may switch to a reading state and back; each
    /// write phase ends when it leaves the writing state, the transaction with EndWriteTransaction
    /// or RollbackWriteTranaction.
    /// </summary>
    public abstract class TransactionAspect : AspectBase
    {
        public abstract bool TryStartWriteTransaction(TimeSpan maxWait, bool isWriteState, bool disableUndo, out IAccessTransaction transaction);

        public virtual IAccessTransaction StartWriteTransaction(bool isWriteState, bool disableUndo)
        {
            IAccessTransaction transaction;
            if (!TryStartWriteTransaction(TimeSpan.MaxValue, isWriteState, disableUndo, out transaction))
            {
                throw new AccessException("No write transaction could be started.");
            }
            return transaction;
        }

        public abstract void EndWriteTransaction(IAccessTransaction tA);

        public abstract IResult RollbackWriteTranaction(IAccessTransaction tA);

        public abstract void SwitchToReadingState(IAccessTransaction tA);

        public abstract void SwitchToWritingState(IAccessTransaction tA);

        /// <summary>True when a committed transaction changed data since the last ResetChanged.</summary>
        public abstract bool IsChanged { get; }

        /// <summary>Clears the change flag; inside a transaction its changes so far no longer count.</summary>
        public abstract void ResetChanged();

        public abstract bool CanUndo { get; }

        public abstract bool CanRedo { get; }

        public abstract IResult Undo();

        public abstract IResult Redo();
    }

    /// <summary>Information about the kernel's state.</summary>
    public abstract class MetaInfoAspect : AspectBase
    {
        public abstract bool IsInWriteTransaction { get; }
    }

    /// <summary>Conflicts between the data and its rules.</summary>
    public abstract class ConflictAspect : AspectBase
    {
        public abstract IEnumerable<IConflictType2> ConflictTypes { get; }
    }

    /// <summary>Converts objects of another kernel or from outside into this kernel's objects.</summary>
    public abstract class ConversionAspect : AspectBase
    {
        public abstract bool ConvertFrom(ref IObjectBase converted, Access fromApp, IObjectBase fromObj);

        public abstract bool ConvertFromOutside(ref IObjectBase converted, object fromObj);

        /// <summary>Converts an object of this kernel into one of another; none by default.</summary>
        public virtual bool ConvertTo(Access toApp, ref IObjectBase converted, IObjectBase fromObj)
        {
            return false;
        }

        /// <summary>Converts an object of this kernel into an outside one; none by default.</summary>
        public virtual bool ConvertToOutside(IObjectBase fromObj, ref object converted)
        {
            return false;
        }
    }
}
