namespace ProtectionOnlyUtility
{
    /// <summary>
    /// The bundled licence update file of the protection-only container. The licence file
    /// doesn't ship here: the resource is empty, and the licensing system refuses to import it.
    /// </summary>
    internal static class Resource
    {
        internal static byte[] protectionOnlyUFC => new byte[0];
    }
}
