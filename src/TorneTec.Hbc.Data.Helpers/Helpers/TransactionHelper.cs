using System;

namespace TorneTec.Hbc.Data.Helpers.Helpers
{
    /// <summary>
    /// Transactions of a data model's access for a block of code.
    /// </summary>
    public static class TransactionHelper
    {
        /// <summary>
        /// A read transaction on the access for the block. The data kernels read without a
        /// transaction (only writes take one), so there is nothing to start or end: reading is
        /// safe as it is.
        /// </summary>
        public static IDisposable CreateReadTransactionSafe(Access access)
        {
            if (access == null)
            {
                throw new ArgumentNullException(nameof(access));
            }
            return new ReadBlock();
        }

        private sealed class ReadBlock : IDisposable
        {
            public void Dispose()
            {
            }
        }
    }
}
