using torneTec.Common.DataFramework.DataKernelORM.Database;
using torneTec.Common.DataFramework.DataKernelORM.Entities;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.Aspect;
using System;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;

namespace torneTec.Common.DataFramework.DataKernelORM
{
	/// <summary>The TransactionManagerORM.</summary>
	internal class TransactionManagerORM : DecoratorTransactionAspect
	{
		/// <summary>Defines the dataBase.</summary>
		private readonly IDatabase dataBase;

		/// <summary>Initializes a new instance of the <see cref="TransactionManagerORM"/> class.</summary>
		/// <param name="dataBase">The dataBase<see cref="IDatabase"/>.</param>
		/// <param name="decorated">The decorated<see cref="TransactionAspect"/>.</param>
		public TransactionManagerORM(IDatabase dataBase, TransactionAspect decorated)
			: base(decorated)
		{
			// Pending writes on this database are flushed before the wrapped manager ends a write
			// transaction or switches to reading.
			this.dataBase = dataBase;
		}

		/// <summary>The TryStartWriteTransaction.</summary>
		/// <param name="maxWait">The maxWait<see cref="TimeSpan"/>.</param>
		/// <param name="isWriteState">The isWriteState<see cref="bool"/>.</param>
		/// <param name="disableUndo">The disableUndo<see cref="bool"/>.</param>
		/// <param name="transaction">The transaction<see cref="IAccessTransaction"/>.</param>
		/// <returns>The <see cref="bool"/>.</returns>
		public override bool TryStartWriteTransaction(TimeSpan maxWait, bool isWriteState, bool disableUndo, out IAccessTransaction transaction)
		{
			return base.TryStartWriteTransaction(maxWait, isWriteState, disableUndo, out transaction);
		}

		/// <inheritdoc />
		public override void EndWriteTransaction(IAccessTransaction tA)
		{
			// Writes are flushed first so that ending the transaction happens only after pending
			// changes reach the database; if flushing throws, the transaction is not ended.
			dataBase.ExecuteWrites();
			base.EndWriteTransaction(tA);
		}

		/// <inheritdoc />
		public override void SwitchToReadingState(IAccessTransaction tA)
		{
			// Readers see the flushed state, because pending writes are executed before the switch
			// to reading.
			dataBase.ExecuteWrites();
			base.SwitchToReadingState(tA);
		}

		/// <inheritdoc />
		public override void SwitchToWritingState(IAccessTransaction tA)
		{
			// Switching to writing needs no flush; queued writes are executed at the next switch
			// to reading or at the end of the transaction.
			base.SwitchToWritingState(tA);
		}

		/// <inheritdoc />
		public override IResult RollbackWriteTranaction(IAccessTransaction tA)
		{
			// Rollback does not call ExecuteWrites, so changes still queued in the database are
			// not flushed here.
			return base.RollbackWriteTranaction(tA);
		}
	}
}
