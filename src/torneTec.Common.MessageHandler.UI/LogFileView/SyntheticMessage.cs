/*
 * Creates log messages that exist only in the log file view: a session start marker and a
 * date-change marker, each derived from an existing message. Both have Info severity, module
 * numbers 0 and the module name "MessageHandler", and they take the session and thread id from the
 * source message. Equality and ordering work against any ILogMessage, so these markers can be
 * compared with real log messages and sorted among them, by timestamp and then thread id.
 */
using torneTec.Common.MessageHandler.Logging;
using torneTec.Common.MessageHandler.Properties;
using System;
using System.Globalization;

namespace torneTec.Common.MessageHandler.LogFileView
{
  // Implements a log message for the log file view only.
  // Synthetic messages are not stored in log files.
  internal class SyntheticMessage : ILogMessage, IEquatable<ILogMessage>,
    IComparable<ILogMessage>, IComparable
  {
    // Common for all log files with a part of the message handler.

    internal const int CommonMainModuleNumber = 0;
    internal const int CommonSubmoduleNumber = 0;
    internal const int CommonDateChangedMessageCode = 14;
    private const int CommonStartMessageCode = 12;


    internal static ILogMessage CreateStartMessage(ILogMessage message)
    {
      ILogSession session = message.Session;

      // The timestamps come from the session start rather than from the passed message, so the
      // marker sorts at the beginning of its session.
      return new SyntheticMessage(message, CommonStartMessageCode,
        string.Format(Resources.StartMessageTextFormat, session.ProductName),
        session.StartTime, session.UtcStartTime, true);
    }


    internal static ILogMessage CreateDateChangedMessage(ILogMessage message)
    {
      // An explicit en-US culture keeps the "/" date separator literal, whereas the current
      // culture could replace it with "." or "-".
      return new SyntheticMessage(message, CommonDateChangedMessageCode,
        string.Format(Resources.DateChangedMessageTextFormat,
          message.TimeStamp.ToString("yyyy/MM/dd", EnUs)), message.TimeStamp,
        message.UtcTimeStamp, false);
    }


    private SyntheticMessage(ILogMessage message, int messageCode,
      string messageText, DateTime timeStamp, DateTime utcTimeStamp,
      bool isStartMessage)
    {
      ILogSession session = message.Session;

      Session = session;
      Severity = Severity.Info;
      MainModuleNumber = CommonMainModuleNumber;
      SubmoduleNumber = CommonSubmoduleNumber;
      MessageCode = messageCode;
      MessageText = messageText;
      TimeStamp = timeStamp;
      UtcTimeStamp = utcTimeStamp;
      ThreadId = message.ThreadId;
      ModuleName = "MessageHandler";
      IsStartMessage = isStartMessage;
      IsStopMessage = false;
    }


    public Severity Severity { get; }

    public DateTime TimeStamp { get; }

    public DateTime UtcTimeStamp { get; }

    public int MainModuleNumber { get; }

    public int SubmoduleNumber { get; }

    public int MessageCode { get; }

    public int ThreadId { get; }

    public string ModuleName { get; }

    public string MessageText { get; }

    public ILogSession Session { get; }

    public bool IsStartMessage { get; }

    public bool IsStopMessage { get; }


    public override bool Equals(object obj)
    {
      ILogMessage typedObject = obj as ILogMessage;
      if (typedObject == null)
        return false;
      return Equals(typedObject);
    }


    public override int GetHashCode()
    {
      // XORs the fields that Equals compares, so equal messages hash alike. Session and the start
      // and stop flags take no part.
      return TimeStamp.GetHashCode() ^ MainModuleNumber.GetHashCode()
        ^ SubmoduleNumber.GetHashCode() ^ MessageCode.GetHashCode()
        ^ Severity.GetHashCode() ^ ThreadId.GetHashCode()
        ^ ModuleName.GetHashCode() ^ MessageText.GetHashCode();
    }


    public bool Equals(ILogMessage other)
    {
      if (other == null)
        return false;

      // On interface references == compares references, so this only shortcuts the case where both
      // are the same instance.
      if (this == other)
        return true;

      // Session, IsStartMessage and IsStopMessage are ignored, so a synthetic message equals any
      // message with the same timestamp, codes, thread, text, module name and severity.
      return TimeStamp == other.TimeStamp
        && MainModuleNumber == other.MainModuleNumber
        && SubmoduleNumber == other.SubmoduleNumber
        && MessageCode == other.MessageCode
        && ThreadId == other.ThreadId && MessageText == other.MessageText
        && ModuleName == other.ModuleName && Severity == other.Severity;
    }


    public int CompareTo(ILogMessage other)
    {
      if (other == null)
        return 1;

      if (this == other)
        return 0;

      // Sorts by timestamp, then thread id, message code, main module, submodule, text, module
      // name and severity, with text and name compared ordinally. For example, two messages with
      // equal timestamps on threads 3 and 7 sort thread 3 first.
      int comparison = TimeStamp.CompareTo(other.TimeStamp);
      if (comparison == 0)
      {
        comparison = ThreadId.CompareTo(other.ThreadId);
        if (comparison == 0)
        {
          comparison = MessageCode.CompareTo(other.MessageCode);
          if (comparison == 0)
          {
            comparison = MainModuleNumber.CompareTo(other.MainModuleNumber);
            if (comparison == 0)
            {
              comparison = SubmoduleNumber.CompareTo(other.SubmoduleNumber);
              if (comparison == 0)
              {
                comparison = string.CompareOrdinal(MessageText,
                  other.MessageText);
                if (comparison == 0)
                {
                  comparison = string.CompareOrdinal(ModuleName,
                    other.ModuleName);
                  if (comparison == 0)
                    comparison = Severity.CompareTo(other.Severity);
                }
              }
            }
          }
        }
      }

      return comparison;
    }


    public int CompareTo(Object obj)
    {
      if (obj == null)
        return 1;

      ILogMessage typedMessage = obj as ILogMessage;
      // A non-null object that is not an ILogMessage throws instead of returning an order.
      if (typedMessage == null)
        throw new ArgumentException("Argument has invalid type.");

      return CompareTo(typedMessage);
    }


    private static readonly CultureInfo EnUs = new CultureInfo("en-Us");
  }
}
