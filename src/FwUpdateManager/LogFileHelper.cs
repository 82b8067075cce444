using System;
using System.IO;
using System.Linq;
using torneTec.Common.MessageHandler;

namespace torneTec.PlatformManagement.FwUpdateManager
{
    /// <summary>
    /// The engine's own log: one line a message (time, message class, parameters), in
    /// FwUpdateManager.log under torneTec/FwUpdateManager in the temp folder.
    /// </summary>
    internal static class LogFileHelper
    {
        private static readonly object sync = new object();

        internal static string LogFilePath => Path.Combine(Path.GetTempPath(), "torneTec", "FwUpdateManager", "FwUpdateManager.log");

        internal static void LogFileWrite(BaseMessage message)
        {
            string text = message.GetType().Name + (message.HasParameters ? ": " + string.Join(", ", message.Parameters.Select(p => p.Value)) : string.Empty);
            try
            {
                lock (sync)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(LogFilePath));
                    File.AppendAllText(LogFilePath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + text + Environment.NewLine);
                }
            }
            catch (IOException)
            {
            }
        }

        /// <summary>Logs the versions on the hardware and in the archive of each command list element.</summary>
        internal static void LogFileVersionsForUpdateWrite(uint ProcessId, int Mode)
        {
            PlatformConnectionData data = FwUpdateManager.CurrentInstance.Pfcds[ProcessId];
            if (data?.CMDDArray == null)
            {
                return;
            }
            foreach (var cmd in data.CMDDArray)
            {
                object type, hw, arc;
                cmd.TryGetValue("FW_TYPE", out type);
                cmd.TryGetValue("INVENTORY_VERSION", out hw);
                cmd.TryGetValue("VERSION", out arc);
                LogFileWrite(new Messages.InfoOutputToLog("Firmware " + type + ": hardware " + hw + ", archive " + arc));
            }
        }
    }
}
