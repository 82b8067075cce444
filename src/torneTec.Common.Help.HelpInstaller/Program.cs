/*
 * Entry point: builds a Controller from the command-line arguments and returns Run's exit code.
 */
namespace torneTec.Common.Help.HelpInstaller
{
    public class Program
    {
        [System.STAThread]
        public static int Main(string[] args)
        {
            var controller = new Controller(args);
            return controller.Run();
        }
    }
}
