using System;

namespace torneTec.Common.Help.HelpAbsLayerViewers
{
    /// <summary>
    /// Builds the controller, initializes it and then blocks in Run until a timeout or viewer check
    /// calls Exit.
    /// </summary>
    public static class Program
    {
        /// <summary>
        ///     The entry point.
        /// </summary>
        /// <param name="args">The arguments.</param>
        // ReSharper disable once InconsistentNaming
        // ReSharper disable once UnusedMember.Global
        [STAThread]
        public static void Main(string[] args)
        {
            var controller = new ViewerController(args);

            controller.Initialize();
            controller.Run();
        }
    }
}
