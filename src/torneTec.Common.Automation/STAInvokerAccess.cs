namespace torneTec.Common.Automation
{
    /// <summary>
    /// The process's invoker for the automation objects: bound to the thread that asks for it first
    /// (the host's thread that creates the platforms).
    /// </summary>
    public static class STAInvokerAccess
    {
        private static STAInvoker invoker;

        public static STAInvoker STAInvoker => invoker ?? (invoker = new STAInvoker());
    }
}
