/*
 * Adapts NLog to the TraceLogInterfaces logging contract: LoggerFactory checks the requested name
 * and wraps an NLog logger of that name in the internal Logger. Logger converts each interface
 * LogLevel to its NLog counterpart before every check or write.
 */
using System;

namespace torneTec.Common.TraceLog
{
   internal class Logger : torneTec.Common.TraceLogInterfaces.ILogger
   {
      private readonly NLog.Logger nLogger;

      /// <summary>
      /// Each named level maps to its NLog twin; any other value, such as an integer cast to the
      /// enum, falls to Debug instead of throwing.
      /// </summary>
      private static NLog.LogLevel ToLevel(torneTec.Common.TraceLogInterfaces.LogLevel level)
      {
         switch( level )
         {
            case TraceLogInterfaces.LogLevel.Debug:
               return NLog.LogLevel.Debug;
            case TraceLogInterfaces.LogLevel.Info:
               return NLog.LogLevel.Info;
            case TraceLogInterfaces.LogLevel.Warn:
               return NLog.LogLevel.Warn;
            case TraceLogInterfaces.LogLevel.Error:
               return NLog.LogLevel.Error;
            case TraceLogInterfaces.LogLevel.Fatal:
               return NLog.LogLevel.Fatal;
            case TraceLogInterfaces.LogLevel.Off:
               return NLog.LogLevel.Off;
            default:
               return NLog.LogLevel.Debug;
         }
      }

      internal Logger(string name)
      {
         // NLog resolves the logger by name, so its configured rules decide which levels are
         // written.
         nLogger = NLog.LogManager.GetLogger(name);
      }

      public bool IsEnabled(TraceLogInterfaces.LogLevel level)
      {
         // Uses the same mapping as Log, so an unknown level is tested as Debug.
         return nLogger.IsEnabled(ToLevel(level));
      }

      public void Log(TraceLogInterfaces.LogLevel level, string message)
      {
         nLogger.Log(ToLevel(level), message);
      }

      public void Log(TraceLogInterfaces.LogLevel level, Exception exception, string message)
      {
         nLogger.Log(ToLevel(level), exception, message);
      }

      public string Name
      {
         get { return nLogger.Name; }
      }
   }

   public class LoggerFactory : torneTec.Common.TraceLogInterfaces.ILoggerFactory
   {
      public torneTec.Common.TraceLogInterfaces.ILogger GetLogger(string name)
      {
         // Null, empty or whitespace-only names are rejected before NLog is asked for a logger.
         if(string.IsNullOrWhiteSpace(name))
            throw new ArgumentException("name");

         // A new wrapper is returned on each call; none is cached here.
         return new Logger(name);
      }
   }
}
