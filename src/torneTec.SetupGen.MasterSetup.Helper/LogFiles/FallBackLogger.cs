using System;
using System.Globalization;
using System.IO;
using torneTec.SetupGen.MasterSetup.Core.Entities;

namespace torneTec.SetupGen.MasterSetup.Helper.LogFiles
{
    /// <summary>
    /// Writes to the master setup's log file in the log folder without the logger, for when it is
    /// not set up.
    /// </summary>
    public static class FallBackLogger
    {
        public static void LogPlainText(string text)
        {
            Directory.CreateDirectory(DsBasicInformation.CurrentLogPath);
            File.AppendAllText(System.IO.Path.Combine(DsBasicInformation.CurrentLogPath, "torneTec_MasterSetup.log"), DateTime.Now.ToString(CultureInfo.InvariantCulture) + " " + text + Environment.NewLine);
        }
    }
}
