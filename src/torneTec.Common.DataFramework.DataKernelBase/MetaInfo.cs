/*
 * Reports whether the kernel is inside a write transaction by asking the transaction manager given
 * at construction each time, so callers of MetaInfoAspect always see the live state.
 */
using torneTec.Common.DataFramework.DataKernelBase.Transactions;
using TorneTec.Hbc.Data;

namespace torneTec.Common.DataFramework.DataKernelBase
{
    /// <summary>The kernel's state as its transaction manager knows it.</summary>
    public class MetaInfo : MetaInfoAspect
    {
        private readonly TransactionManager transactionManager;

        public MetaInfo(TransactionManager transactionManager)
        {
            this.transactionManager = transactionManager;
        }

        public override bool IsInWriteTransaction => transactionManager.IsInWriteTransaction;
    }
}
