/*
 * Keeps the objects that the platforms reach the coordinator through, and tracks which
 * transactions run on which platforms. Named features live in one dictionary and transaction
 * states in another, and each dictionary is locked on every access. The Create methods build
 * instances from a type name. They look in the loaded assemblies first and then try the
 * assembly-qualified name. SetTransactionState reads the old state under the lock and raises
 * TransactionStateChanging outside it. Only if no handler cancels does it store the state and
 * raise TransactionStateChanged. GetRunningTransactions reads the entries that are stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.Common.Automation;
using torneTec.InterfaceDefinitions.PlatformManagement;

namespace torneTec.PlatformManagement.Coordinator
{
    /// <summary>
    /// The platforms' way to the coordinator: its features, objects, invoker and the state of the
    /// transactions on the platforms; it also creates objects by type name for them.
    /// </summary>
    public class FeatureManager : IFeatureManager, IObjectFactory, ITransactionState, ITransactionStateEvents
    {
        /// <summary>
        /// Lookup uses the dictionary's default case-sensitive key comparer.
        /// </summary>
        private readonly Dictionary<string, object> features = new Dictionary<string, object>();

        /// <summary>
        /// Each transaction type maps to its current state and the platforms it runs on. Ended
        /// transactions are removed, so every stored entry counts as running.
        /// </summary>
        private readonly Dictionary<TransactionType, Tuple<TransactionState, IEnumerable<string>>> transactions = new Dictionary<TransactionType, Tuple<TransactionState, IEnumerable<string>>>();

        private readonly STAInvoker invoker;

        internal FeatureManager(PlatformManagementCoordinator coordinator, STAInvoker invoker)
        {
            Coordinator = coordinator;
            this.invoker = invoker;
        }

        public event EventHandler<TransactionStateEventArgs> TransactionStateChanging;

        public event EventHandler<TransactionStateEventArgs> TransactionStateChanged;

        public IPlatformManagementCoordinator Coordinator { get; }

        public object GetFeature(string featureName)
        {
            lock (features)
            {
                // A null name gives null here instead of reaching TryGetValue.
                return featureName != null && features.TryGetValue(featureName, out object feature) ? feature : null;
            }
        }

        /// <summary>
        /// Offers a feature under its name (a later one of the same name replaces it).
        /// </summary>
        public void AddFeature(string featureName, object feature)
        {
            lock (features)
            {
                features[featureName] = feature;
            }
        }

        public object GetPlatformObjectAccess() => Coordinator.PlatformObjectManager;

        public object GetSTAInvoker() => invoker;

        public T Create<T>(string typeName, string assemblyName, bool throwOnError, params object[] ctorParams)
        {
            // For example, the type "A.B" and the assembly "Lib" become "A.B, Lib". An empty
            // assembly name leaves the type name alone.
            return CreateFromQualifiedName<T>(string.IsNullOrEmpty(assemblyName) ? typeName : typeName + ", " + assemblyName, throwOnError, ctorParams);
        }

        public T CreateFromQualifiedName<T>(string qualifiedName, bool throwOnError, params object[] ctorParams)
        {
            try
            {
                // FindClass gets only the text before the first comma, so "A.B, Lib" is looked up
                // as "A.B". If that finds nothing, Type.GetType resolves the full name and throws
                // when it fails.
                var type = PlatformConfiguration.FindClass(qualifiedName.Split(',')[0].Trim()) ?? Type.GetType(qualifiedName, true);
                // A null argument list becomes an empty one, which selects the parameterless
                // constructor.
                return (T)Activator.CreateInstance(type, ctorParams ?? new object[0]);
            }
            catch (Exception) when (!throwOnError)
            {
                // This is reached only when throwOnError is false. Otherwise the exception
                // propagates.
                return default(T);
            }
        }

        /// <summary>
        /// Raises TransactionStateChanging (a receiver may refuse) and, where no one refused,
        /// keeps the state and raises TransactionStateChanged. A transaction that ended
        /// (Completed, Aborted) is no longer running.
        /// </summary>
        public bool SetTransactionState(TransactionType transaction, TransactionState state, IEnumerable<string> platforms, object data)
        {
            TransactionState old;
            lock (transactions)
            {
                // A transaction type with no entry is reported as Idle in the old state.
                old = transactions.TryGetValue(transaction, out var current) ? current.Item1 : TransactionState.Idle;
            }
            var changing = new TransactionStateEventArgs(transaction, old, state, platforms, data, true);
            // Handlers run without the lock held and can refuse the change by setting Cancel.
            TransactionStateChanging?.Invoke(this, changing);
            if (changing.Cancel)
            {
                return false;
            }
            lock (transactions)
            {
                if (state == TransactionState.Completed || state == TransactionState.Aborted)
                {
                    // Removing the entry drops the transaction from GetRunningTransactions.
                    transactions.Remove(transaction);
                }
                else
                {
                    transactions[transaction] = Tuple.Create(state, platforms);
                }
            }
            TransactionStateChanged?.Invoke(this, new TransactionStateEventArgs(transaction, old, state, platforms, data, true));
            return true;
        }

        public IEnumerable<TransactionType> GetRunningTransactions(IEnumerable<string> platforms)
        {
            lock (transactions)
            {
                // A null filter or a null platform list matches everything. For example, stored
                // {"P1","P2"} with the filter {"P2"} matches. ToList materializes the lazy query
                // before the lock is released.
                return transactions.Where(t => platforms == null || t.Value.Item2 == null || t.Value.Item2.Intersect(platforms).Any())
                    .Select(t => t.Key).ToList();
            }
        }
    }
}
