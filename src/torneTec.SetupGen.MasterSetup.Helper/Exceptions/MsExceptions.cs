using System;
using torneTec.SetupGen.MasterSetup.Helper.LogFiles;

namespace torneTec.SetupGen.MasterSetup.Helper.Exceptions
{
    /// <summary>
    /// Handler for the master setup's unhandled exceptions: the exception chain goes to the log.
    /// </summary>
    public static class MsExceptions
    {
        public static void HandleUnknownException(object sender, UnhandledExceptionEventArgs args)
        {
            FallBackLogger.LogPlainText("ERROR torneTec.SetupGen.MasterSetup: Execution ended with error");
            for (var e = (Exception)args.ExceptionObject; e != null; e = e.InnerException)
            {
                FallBackLogger.LogPlainText("Error message : " + e.Message + Environment.NewLine + "Stack trace   : " + e.StackTrace);
            }
        }
    }
}
