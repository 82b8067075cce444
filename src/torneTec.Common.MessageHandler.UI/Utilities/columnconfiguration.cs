using torneTec.Common.MessageHandler.ComAdapter;

namespace torneTec.Common.MessageHandler.Utilities
{
    /// <summary>
    /// A column of a message list: its key, its initial position (below zero: hidden at first) and
    /// whether the user may hide it.
    /// </summary>
    internal class ColumnConfiguration : ViewModel, IColumnConfiguration, IMhColumnConfiguration
    {
        private bool isVisible;

        internal ColumnConfiguration(string key, int column, bool canRemove)
        {
            Key = key;
            VisibleIndex = column;
            CanRemove = canRemove;
            isVisible = column >= 0;
        }

        public string Key { get; }

        internal int VisibleIndex { get; }

        public bool CanRemove { get; }

        /// <summary>
        /// A column that cannot be removed stays visible.
        /// </summary>
        public bool IsVisible
        {
            get { return isVisible; }
            set
            {
                if (isVisible != value && (value || CanRemove))
                {
                    isVisible = value;
                    OnPropertyChanged(nameof(IsVisible));
                }
            }
        }

        internal void Reset()
        {
            if (isVisible != VisibleIndex >= 0)
            {
                isVisible = VisibleIndex >= 0;
                OnPropertyChanged(nameof(IsVisible));
            }
        }
    }
}
