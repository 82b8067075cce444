/*
 * Records the name and module numbers given to Initialize, and reads or drops message stacks kept
 * in one dictionary shared by every instance and keyed by stack id. Each read or removal locks
 * that dictionary, so calls from several threads are serialized.
 */
namespace torneTec.Common.DSERRORMODULEWRAPPERLib3
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The error module of this process. Its message stacks are shared by all instances; a stack
    /// lives until it is freed.
    /// </summary>
    public class MessageModuleImplClass : _IDSMessageModule2
    {
        /// <summary>
        /// Static, so all instances see the same stacks; the dictionary itself is the lock object
        /// for every access below.
        /// </summary>
        private static readonly Dictionary<int, List<object>> stacks = new Dictionary<int, List<object>>();

        public string ModuleName { get; private set; }

        public uint MainModuleNumber { get; private set; }

        public uint SubModuleNumber { get; private set; }

        public void Initialize(object messageHandler, string moduleName, uint mainModuleNumber, uint subModuleNumber)
        {
            ModuleName = moduleName;
            MainModuleNumber = mainModuleNumber;
            SubModuleNumber = subModuleNumber;
        }

        public IEnumerable GetAllMessageObjects(int stackId)
        {
            lock (stacks)
            {
                if (!stacks.TryGetValue(stackId, out var stack))
                {
                    // An unknown id throws, so reading a stack after FreeStack has removed it
                    // throws too.
                    throw new COMException(string.Format("Message stack {0} not found.", stackId));
                }

                // ToArray copies the list while the lock is held, so the caller enumerates a
                // snapshot that a later FreeStack or change does not affect.
                return stack.ToArray();
            }
        }

        public void FreeStack(int stackId)
        {
            lock (stacks)
            {
                // Dictionary.Remove returns false for an unknown id, so freeing a stack twice or
                // freeing an unknown id does nothing.
                stacks.Remove(stackId);
            }
        }
    }
}
