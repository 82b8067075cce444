using System.Collections.Generic;
using System.Linq;
using torneTec.InterfaceDefinitions.PlatformManagement;

namespace torneTec.PlatformManagement.Foundation.Utils
{
    /// <summary>
    /// Runs one transaction on the platforms through the transaction state of the feature manager:
    /// Start moves it to Doing, Finish to Completed, Cancel (or disposing a started transaction
    /// that was not finished) to Aborted.
    /// </summary>
    public class TransactionHelper : System.IDisposable
    {
        private readonly ITransactionState transactionState;

        private readonly TransactionType transactionType;

        private bool running;

        public TransactionHelper(ITransactionState transactionState, TransactionType transactionType)
        {
            this.transactionState = transactionState;
            this.transactionType = transactionType;
        }

        /// <summary>
        /// False where a receiver refused the transaction.
        /// </summary>
        public bool StartTransaction(IEnumerable<string> platforms = null, object data = null)
        {
            running = SetState(TransactionState.Doing, platforms, data);
            return running;
        }

        public void FinishTransaction(IEnumerable<string> platforms = null, object data = null)
        {
            if (running)
            {
                running = false;
                SetState(TransactionState.Completed, platforms, data);
            }
        }

        public void CancelTransaction(IEnumerable<string> platforms = null, object data = null)
        {
            if (running)
            {
                running = false;
                SetState(TransactionState.Aborted, platforms, data);
            }
        }

        /// <summary>
        /// The transactions that run on the platforms now.
        /// </summary>
        public IEnumerable<ITransaction> GetConflictingTransactions(IEnumerable<string> platforms, object data)
        {
            return transactionState == null ? new ITransaction[0] : transactionState.GetRunningTransactions(platforms).Select(type => (ITransaction)new RunningTransaction(type)).ToArray();
        }

        private sealed class RunningTransaction : ITransaction
        {
            public RunningTransaction(TransactionType transactionType)
            {
                TransactionType = transactionType;
            }

            public TransactionType TransactionType { get; }
        }

        public virtual void Dispose()
        {
            CancelTransaction();
        }

        protected bool SetState(TransactionState state, IEnumerable<string> platforms, object data)
        {
            return transactionState == null || transactionState.SetTransactionState(transactionType, state, platforms, data);
        }
    }

    /// <summary>
    /// A transaction helper that asks first whether another transaction runs on the platforms.
    /// </summary>
    public class TransactionHelperAdvanced : TransactionHelper
    {
        private readonly ITransactionState transactionState;

        public TransactionHelperAdvanced(ITransactionState transactionState, TransactionType transactionType, torneTec.Common.MessageHandler.MessageWrapper.IMessageWrapper messageWrapper, bool silent = false)
            : base(transactionState, transactionType)
        {
            this.transactionState = transactionState;
        }

        /// <summary>
        /// The transactions that run on the platforms now.
        /// </summary>
        public IEnumerable<TransactionType> GetConflictingTransactions(IEnumerable<string> platforms)
        {
            return transactionState == null ? new TransactionType[0] : transactionState.GetRunningTransactions(platforms);
        }

        /// <summary>
        /// True where no other transaction runs on the platforms.
        /// </summary>
        public bool RequestTransaction(IEnumerable<string> platforms)
        {
            return !GetConflictingTransactions(platforms).Any();
        }
    }
}
