using System;

namespace torneTec.Common.TraceLogInterfaces
{
   /// <summary>
   /// Severity of a trace log entry, from the most detailed to none.
   /// </summary>
   public enum LogLevel
   {
      Debug,
      Info,
      Warn,
      Error,
      Fatal,
      Off
   }

   /// <summary>
   /// A named logger that writes entries at a level.
   /// </summary>
   public interface ILogger
   {
      string Name { get; }

      bool IsEnabled(LogLevel level);

      void Log(LogLevel level, string message);

      void Log(LogLevel level, Exception exception, string message);
   }

   /// <summary>
   /// Hands out named loggers.
   /// </summary>
   public interface ILoggerFactory
   {
      ILogger GetLogger(string name);
   }
}
