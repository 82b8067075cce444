/*
 * Wraps messages for display and keeps the wrappers in an observable collection. In list style
 * each new wrapper goes to the end; in tree style it goes directly after its parent's existing
 * subtree, one level deeper. The collection maps each message to its wrapper so parents and
 * children can be found, and counts messages per severity as they are added. Visibility comes from
 * a filter predicate and, in tree style, from whether all ancestors are expanded. Toggling
 * IsExpanded calls back into the owning collection, which recomputes visibility for every item and
 * raises a Reset notification.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using torneTec.Common.MessageHandler.Utilities;

namespace torneTec.Common.MessageHandler.MessageBrowser
{
    /// <summary>
    /// A message in a message browser.
    /// </summary>
    internal class MessageViewModel : ViewModel
    {
        /// <summary>
        /// Messages start expanded, so children added below a new parent are visible until the user
        /// collapses it.
        /// </summary>
        private bool isExpanded = true;

        internal MessageViewModel(IMessage message, ManageMessageDialogService service)
        {
            Message = message ?? throw new ArgumentNullException(nameof(message));
            DialogService = service;
            // Computed once at construction, so children attached to the message afterwards do not
            // change it.
            MaximalSeverity = GetMaximalSeverity(message);
        }

        internal IMessage Message { get; }

        internal ManageMessageDialogService DialogService { get; }

        /// <summary>
        /// The collection the message is in, or null after it was detached.
        /// </summary>
        internal MessageViewModelCollection Collection { get; set; }

        public Severity Severity => Message.Severity;

        public string ModuleName => Message.ModuleName;

        public DateTime Date => Message.TimeStamp.Date;

        public DateTime TimeStamp => Message.TimeStamp;

        public string MessageText => Message.GetMessageText();

        public string Title => Message.GetTitle();

        public string Category => Message.GetCategory();

        public int MainModuleNumber => Message.MainModuleNumber;

        public int SubmoduleNumber => Message.SubModuleNumber;

        public int MessageCode => Message.MessageCode;

        /// <summary>
        /// The worst severity of the message and its descendants.
        /// </summary>
        public Severity MaximalSeverity { get; }

        public bool HasChildren => Message.Children.Count > 0;

        /// <summary>
        /// False for a wrapper that has been detached or cleared from its collection.
        /// </summary>
        public bool TreeViewStyle => Collection != null && Collection.IsTreeViewStyle;

        /// <summary>
        /// Depth in the tree: 0 for a message without a parent in the collection.
        /// </summary>
        public int Level { get; internal set; }

        public bool IsExpanded
        {
            get { return isExpanded; }
            set
            {
                // The guard stops a repeated assignment of the same value from triggering a full
                // visibility pass and a Reset notification.
                if (isExpanded != value)
                {
                    isExpanded = value;
                    OnPropertyChanged(nameof(IsExpanded));
                    // Expanding or collapsing changes which descendants are shown, so the whole
                    // collection is recomputed; this does nothing while detached.
                    Collection?.UpdateVisibility();
                }
            }
        }

        public bool IsVisible { get; internal set; } = true;

        /// <summary>
        /// Restores the initial values directly, so no PropertyChanged is raised for any of them.
        /// </summary>
        internal void ResetViewState()
        {
            isExpanded = true;
            Level = 0;
            IsVisible = true;
        }

        /// <summary>
        /// Walks all descendants recursively and compares by MessageHelper.GetSeverityRank, not by
        /// enum value. Because the comparison is strict, a tie keeps the value found first.
        /// Example: a Warning with an Info child and an Error grandchild yields Error if Error
        /// ranks higher than Warning.
        /// </summary>
        private static Severity GetMaximalSeverity(IMessage message)
        {
            Severity maximal = message.Severity;
            foreach (var child in message.Children)
            {
                Severity severity = GetMaximalSeverity(child);
                if (MessageHelper.GetSeverityRank(severity) > MessageHelper.GetSeverityRank(maximal))
                {
                    maximal = severity;
                }
            }
            return maximal;
        }
    }

    /// <summary>
    /// The messages of a message browser with their counts per severity. The view filter decides
    /// which are visible.
    /// </summary>
    internal abstract class MessageViewModelCollection : ObservableCollection<MessageViewModel>
    {
        /// <summary>
        /// The lookup behind Find; parent and child wrappers are reached through it rather than by
        /// scanning the list.
        /// </summary>
        private readonly Dictionary<IMessage, MessageViewModel> viewModels = new Dictionary<IMessage, MessageViewModel>();
        /// <summary>
        /// The default filter shows every message.
        /// </summary>
        private Predicate<MessageViewModel> viewFilter = m => true;

        internal abstract bool IsTreeViewStyle { get; }

        public int ErrorCount { get; private set; }

        public int WarningCount { get; private set; }

        public int AdviceCount { get; private set; }

        public int InfoCount { get; private set; }

        public int QuestionCount { get; private set; }

        public int MessagesCount { get; private set; }

        internal void SetViewFilter(Predicate<MessageViewModel> filter)
        {
            // Passing null restores show-all, and every item is re-evaluated at once.
            viewFilter = filter ?? (m => true);
            UpdateVisibility();
        }

        internal MessageViewModel Find(IMessage message)
        {
            // The null check matters because a root message's Parent is passed here, and
            // Dictionary.TryGetValue throws on a null key.
            return message != null && viewModels.TryGetValue(message, out var viewModel) ? viewModel : null;
        }

        internal void AddMessage(MessageViewModel message)
        {
            message.Collection = this;
            // Indexer assignment replaces an earlier wrapper for the same message instead of
            // throwing.
            viewModels[message.Message] = message;
            // The default is to append; list style always takes this path.
            int index = Count;
            if (IsTreeViewStyle)
            {
                // A parent that is not in the collection counts as no parent, so the message is
                // appended at the end with its Level unchanged.
                var parent = Find(message.Message.Parent);
                if (parent != null)
                {
                    message.Level = parent.Level + 1;
                    index = IndexOf(parent) + 1;
                    // Skips the parent's subtree: the following items with a deeper level belong
                    // to it. Example: parent at index 2 with level 0, and items at 3 (level 1), 4
                    // (level 2) and 5 (level 0). The scan stops at 5, so the new child is inserted
                    // at 5 with level 1, after its earlier siblings.
                    while (index < Count && this[index].Level > parent.Level)
                    {
                        index++;
                    }
                }
            }
            // Set before Insert, so observers of the add already see the right value. This relies
            // on the ancestors being in the list.
            message.IsVisible = IsVisible(message);
            Insert(index, message);
            // Counted even when the filter hides the message.
            CountSeverity(message.Severity);
        }

        private void CountSeverity(Severity severity)
        {
            MessagesCount++;
            // Error, SevereError and SystemError all count as errors; any severity not listed here
            // counts as info.
            switch (severity)
            {
                case Severity.Warning:
                    WarningCount++;
                    break;
                case Severity.Error:
                case Severity.SevereError:
                case Severity.SystemError:
                    ErrorCount++;
                    break;
                case Severity.Advice:
                    AdviceCount++;
                    break;
                case Severity.Question:
                    QuestionCount++;
                    break;
                default:
                    InfoCount++;
                    break;
            }
        }

        /// <summary>
        /// Only the counters are zeroed; the items stay.
        /// </summary>
        internal void ResetMessageCounter()
        {
            ErrorCount = WarningCount = AdviceCount = InfoCount = QuestionCount = MessagesCount = 0;
        }

        internal void DetachMessage(MessageViewModel message)
        {
            // The back-reference is cleared only if it still points here, so a wrapper since added
            // to another collection keeps that link. The item itself stays in this list, and the
            // counts are unchanged.
            if (message.Collection == this)
            {
                message.Collection = null;
            }
            viewModels.Remove(message.Message);
        }

        /// <summary>
        /// Runs from Clear(). Every wrapper is unlinked first, so its IsExpanded setter no longer
        /// calls back into this collection. The severity counters are not reset here.
        /// </summary>
        protected override void ClearItems()
        {
            foreach (var message in this)
            {
                message.Collection = null;
            }
            viewModels.Clear();
            base.ClearItems();
        }

        private bool IsVisible(MessageViewModel message)
        {
            if (!viewFilter(message))
            {
                return false;
            }
            if (IsTreeViewStyle)
            {
                // Follows ancestors through Find up to the first one not in the collection; any
                // collapsed ancestor hides the message.
                for (var parent = Find(message.Message.Parent); parent != null; parent = Find(parent.Message.Parent))
                {
                    if (!parent.IsExpanded)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Recomputes which messages are visible and lets the views refresh.
        /// </summary>
        internal void UpdateVisibility()
        {
            // Each item walks its ancestor chain, so the cost grows with list size times tree
            // depth.
            foreach (var message in this)
            {
                message.IsVisible = IsVisible(message);
            }
            // IsVisible raises no change notification, so a Reset is what makes views re-read all
            // items.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        internal void ExpandDescendants(MessageViewModel message)
        {
            // Each wrapper whose value actually changes triggers its own full UpdateVisibility, so
            // expanding a large collapsed subtree recomputes the collection several times.
            message.IsExpanded = true;
            foreach (var child in message.Message.Children)
            {
                var viewModel = Find(child);
                if (viewModel != null)
                {
                    ExpandDescendants(viewModel);
                }
            }
        }

        internal MessageViewModel FindChildMessage(MessageViewModel message)
        {
            // Returns the first child, in the message's child order, that has a wrapper and is
            // visible; returns null if there is none.
            return message.Message.Children.Select(Find).FirstOrDefault(m => m != null && m.IsVisible);
        }

        internal MessageViewModel FindParentMessage(MessageViewModel message)
        {
            return Find(message.Message.Parent);
        }

        /// <summary>
        /// The next (or previous) visible message after the selected one that matches the pattern; the
        /// search wraps around once.
        /// </summary>
        internal MessageViewModel SearchNextMessage(MessageViewModel selected, SearchPattern pattern, bool searchBackwards, out string hint)
        {
            // Only visible messages are candidates, so collapsed or filtered-out messages are
            // skipped.
            return SearchPattern.FindNext(this, selected, m => m.IsVisible && IsMatch(m, pattern), searchBackwards, out hint);
        }

        /// <summary>
        /// Matches if any of the listed properties matches. Time and date are compared as
        /// current-culture long-time and short-date strings.
        /// </summary>
        private static bool IsMatch(MessageViewModel message, SearchPattern pattern)
        {
            return pattern.IsMatch(MessageListProperties.MessageText, message.MessageText)
                || pattern.IsMatch(MessageListProperties.ModuleName, message.ModuleName)
                || pattern.IsMatch(MessageListProperties.Severity, message.Severity)
                || pattern.IsMatch(MessageListProperties.Title, message.Title)
                || pattern.IsMatch(MessageListProperties.Category, message.Category)
                || pattern.IsMatch(MessageListProperties.TimeStamp, message.TimeStamp.ToLongTimeString())
                || pattern.IsMatch(MessageListProperties.Date, message.Date.ToShortDateString())
                || pattern.IsMatch(MessageListProperties.MainModuleNumber, message.MainModuleNumber)
                || pattern.IsMatch(MessageListProperties.SubmoduleNumber, message.SubmoduleNumber)
                || pattern.IsMatch(MessageListProperties.MessageCode, message.MessageCode);
        }
    }

    /// <summary>
    /// Messages in time order.
    /// </summary>
    internal class MessageViewModelListViewCollection : MessageViewModelCollection
    {
        internal override bool IsTreeViewStyle => false;
    }

    /// <summary>
    /// Messages below their parents; the children of a collapsed message are hidden.
    /// </summary>
    internal class MessageViewModelTreeViewCollection : MessageViewModelCollection
    {
        internal override bool IsTreeViewStyle => true;
    }
}
