namespace torneTec.Common.Help.HelpAbsLayerHelper.Interfaces
{
    /// <summary>
    /// torneTec interface, implements base methods for startup, main loop, and shutdown
    /// </summary>
    public interface IController
    {
        /// <summary>
        /// torneTec method is the starting point for all startup initializations (i.e., loading all command line options)
        /// </summary>
        void Initialize();

        /// <summary>
        /// torneTec method implements the main loop of the program and is called by a while loop
        /// </summary>
        void Run();

        /// <summary>
        /// torneTec method is the exit point for all clean up tasks (i.e., saving...)
        /// </summary>
        void Exit(int exitCode);
    }
}
