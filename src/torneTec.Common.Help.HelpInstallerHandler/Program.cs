/*
 * Process entry point, marked single-threaded apartment, that passes the command-line arguments
 * unchanged to a Controller and runs it.
 */
namespace torneTec.Common.Help.HelpInstallerHandler
{
    using System;

    using static torneTec.Common.Help.HelpInstaller.Arguments;

    public class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            // The exit code comes from Controller.Run.
            var controller = new Controller(args);
            var result = controller.Run();
            return result;
        }
    }
}
