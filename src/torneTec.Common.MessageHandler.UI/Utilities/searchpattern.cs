using System;
using System.Collections.Generic;
using System.Globalization;

namespace torneTec.Common.MessageHandler.Utilities
{
    /// <summary>
    /// The visible message properties, as flags; a search looks into these only.
    /// </summary>
    [Flags]
    internal enum MessageListProperties
    {
        Severity = 0x01,
        ModuleName = 0x02,
        TimeStamp = 0x04,
        MessageText = 0x08,
        Title = 0x10,
        Category = 0x20,
        MainModuleNumber = 0x40,
        SubmoduleNumber = 0x80,
        MessageCode = 0x100,
        Date = 0x200,
        MessageNumber = 0x400,
        ProductName = 0x800,
        ProcessId = 0x1000,
        ThreadId = 0x2000
    }

    /// <summary>
    /// A text to search for in the visible properties of messages.
    /// </summary>
    internal class SearchPattern
    {
        internal SearchPattern(string text, bool matchCase, int visibleProperties)
        {
            Text = text ?? string.Empty;
            MatchCase = matchCase;
            VisibleProperties = visibleProperties;
        }

        internal string Text { get; }

        internal bool MatchCase { get; }

        internal int VisibleProperties { get; }

        internal bool Searches(MessageListProperties property)
        {
            return (VisibleProperties & (int)property) != 0;
        }

        internal bool IsMatch(MessageListProperties property, object value)
        {
            if (!Searches(property) || value == null || Text.Length == 0)
            {
                return false;
            }
            string text = Convert.ToString(value, CultureInfo.CurrentCulture);
            return text.IndexOf(Text, MatchCase ? StringComparison.CurrentCulture : StringComparison.CurrentCultureIgnoreCase) >= 0;
        }

        /// <summary>
        /// The next (or previous) item after the selected one that matches; the search wraps around once,
        /// and the hint tells that it did, or that nothing matched.
        /// </summary>
        internal static T FindNext<T>(IList<T> items, T selected, Func<T, bool> isMatch, bool searchBackwards, out string hint)
            where T : class
        {
            hint = null;
            int count = items.Count;
            int start = selected == null ? (searchBackwards ? count : -1) : items.IndexOf(selected);
            for (int step = 1; step <= count; step++)
            {
                int index = searchBackwards ? start - step : start + step;
                bool wrapped = index < 0 || index >= count;
                index = (index % count + count) % count;
                var item = items[index];
                if (isMatch(item))
                {
                    if (wrapped)
                    {
                        hint = searchBackwards ? Properties.Resources.SearchContinuedAtEnd : Properties.Resources.SearchContinuedAtStart;
                    }
                    return item;
                }
            }
            hint = Properties.Resources.SearchTextNotFound;
            return null;
        }
    }

    /// <summary>
    /// A parameter link in a message text.
    /// </summary>
    public struct LinkTextPosition
    {
        public LinkTextPosition(int start, int length, string linkInfo)
        {
            Start = start;
            Length = length;
            LinkInfo = linkInfo;
        }

        public int Start { get; }

        public int Length { get; }

        public string LinkInfo { get; }
    }

    /// <summary>
    /// What the message dialogs need of a message beyond <see cref="IMessage"/>.
    /// </summary>
    public interface IMessageUiInformation
    {
        int InternalId { get; }

        LinkTextPosition[] LinkPositions { get; }
    }
}
