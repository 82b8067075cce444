/*
 * Builds a HandlerController, then calls Initialize before Run on a single-threaded apartment
 * thread.
 */
namespace torneTec.Common.Help.HelpAbsLayerHandler
{
    public class Program
    {
        [System.STAThread]
        public static void Main()
        {
            HandlerController handlerController = new HandlerController();
            handlerController.Initialize();
            handlerController.Run();
        }
    }
}
