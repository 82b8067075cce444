/*
 * Entry point that hands the raw command-line arguments to ReceiverController, then calls
 * Initialize and Run once, in that order.
 */
namespace torneTec.Common.Help.HelpAbsLayerReceiver
{
    using System;


    public class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            var helpAbsLayerReceiver = new ReceiverController()
            {
                CommandLineArguments = args
            };

            helpAbsLayerReceiver.Initialize();
            helpAbsLayerReceiver.Run();
        }
    }
}
