using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows;
using System.Windows.Documents;

namespace torneTec.Common.MessageHandler.Utilities
{
    /// <summary>
    /// Severity classes, ordering and clipboard text of messages.
    /// </summary>
    internal static class MessageHelper
    {
        /// <summary>
        /// Error for all errors, Warning for warnings, Info for all other severities.
        /// </summary>
        internal static Severity GetSeverityClass(Severity severity)
        {
            switch (severity)
            {
                case Severity.Error:
                case Severity.SevereError:
                case Severity.SystemError:
                    return Severity.Error;
                case Severity.Warning:
                    return Severity.Warning;
                default:
                    return Severity.Info;
            }
        }

        /// <summary>
        /// Orders severities by weight: messages, warnings, errors, severe and system errors.
        /// </summary>
        internal static int GetSeverityRank(Severity severity)
        {
            switch (severity)
            {
                case Severity.Warning:
                    return 1;
                case Severity.Error:
                    return 2;
                case Severity.SevereError:
                    return 3;
                case Severity.SystemError:
                    return 4;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Orders by time stamp, then by submission (the internal id).
        /// </summary>
        internal static int CompareTimeStamps(IMessage lhs, IMessage rhs)
        {
            int comparison = lhs.TimeStamp.CompareTo(rhs.TimeStamp);
            if (comparison == 0 && lhs is IMessageUiInformation left && rhs is IMessageUiInformation right)
            {
                comparison = left.InternalId.CompareTo(right.InternalId);
            }
            return comparison;
        }

        /// <summary>
        /// Appends a line: date and time, severity, module, module numbers and code, text.
        /// </summary>
        internal static void GetClipboardText(IMessage message, StringBuilder text)
        {
            text.AppendFormat(CultureInfo.CurrentCulture, "{0:G}\t{1}\t{2}\t{3}/{4}/{5}\t{6}",
                message.TimeStamp, message.Severity, message.ModuleName, message.MainModuleNumber,
                message.SubModuleNumber, message.MessageCode, message.GetMessageText());
            text.AppendLine();
        }
    }

    /// <summary>
    /// Builds the inlines of a message text, its parameter links as hyperlinks.
    /// </summary>
    internal static class RichTextHelper
    {
        internal static IList<Inline> FormatMessageText(IMessage message, ManageMessageDialogService service, bool selectListViewItem)
        {
            var inlines = new List<Inline>();
            string text = message.GetMessageText() ?? string.Empty;
            int position = 0;
            var links = (message as IMessageUiInformation)?.LinkPositions ?? new LinkTextPosition[0];
            foreach (var link in links)
            {
                if (link.Start < position || link.Start + link.Length > text.Length)
                {
                    continue;
                }
                if (link.Start > position)
                {
                    inlines.Add(new Run(text.Substring(position, link.Start - position)));
                }
                inlines.Add(new MessageParameterLink(new Run(text.Substring(link.Start, link.Length)), service, link.LinkInfo, selectListViewItem));
                position = link.Start + link.Length;
            }
            if (position < text.Length)
            {
                inlines.Add(new Run(text.Substring(position)));
            }
            return inlines;
        }
    }
}
