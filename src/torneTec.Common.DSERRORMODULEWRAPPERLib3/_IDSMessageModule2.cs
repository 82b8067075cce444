namespace torneTec.Common.DSERRORMODULEWRAPPERLib3
{
    using System.Collections;

    /// <summary>
    /// The error module: it keeps the message stacks that components hand back through an error
    /// code (an HRESULT with the customer bit set and the stack id in the other bits).
    /// </summary>
    public interface _IDSMessageModule2
    {
        void Initialize(object messageHandler, string moduleName, uint mainModuleNumber, uint subModuleNumber);

        /// <summary>
        /// The message objects of the stack, oldest first; an unknown stack id throws.
        /// </summary>
        IEnumerable GetAllMessageObjects(int stackId);

        void FreeStack(int stackId);
    }
}
