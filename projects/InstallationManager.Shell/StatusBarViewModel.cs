/*
 * Holds the status bar state with change notification and is exported through MEF as IStatusBar.
 * Each settable property goes through Set, which raises PropertyChanged with the property's own
 * name; InfoDurance is an auto-property and raises none. OnFinishedLongRunningTask resets what
 * OnStartLongRunningTask set and also clears the highlight.
 */
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Runtime.CompilerServices;
using torneTec.InstallationManager.Interfaces;

namespace torneTec.InstallationManager.Shell
{
    /// <summary>
    /// The main window's status bar: info texts, busy state with or without a progress bar, lock
    /// and highlight. While a long running task runs the bar is locked.
    /// </summary>
    [Export(typeof(IStatusBar))]
    internal class StatusBarViewModel : IStatusBar, INotifyPropertyChanged
    {
        private string info;

        private string additionalInfo;

        private bool isLocked;

        private bool isHighlighted;

        private bool isProgressBarVisible;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Info
        {
            get => this.info;
            set => this.Set(ref this.info, value);
        }

        public string AdditionalInfo
        {
            get => this.additionalInfo;
            set => this.Set(ref this.additionalInfo, value);
        }

        public bool IsLocked
        {
            get => this.isLocked;
            set => this.Set(ref this.isLocked, value);
        }

        public bool IsHighlighted
        {
            get => this.isHighlighted;
            set => this.Set(ref this.isHighlighted, value);
        }

        public bool IsProgressBarVisible
        {
            get => this.isProgressBarVisible;
            private set => this.Set(ref this.isProgressBarVisible, value);
        }

        /// <summary>
        /// Gets the seconds that Info shows next to the information icon when AdditionalInfo is set too.
        /// </summary>
        public int InfoDurance { get; private set; }

        public void OnStartLongRunningTask(bool showProgressBar)
        {
            this.IsLocked = true;
            // The progress bar shows only when the caller asks for it; its setter is private, so
            // only this class changes it.
            this.IsProgressBarVisible = showProgressBar;
        }

        public void OnFinishedLongRunningTask()
        {
            this.IsLocked = false;
            this.IsHighlighted = false;
            this.IsProgressBarVisible = false;
        }

        public void AddInfo(string info, string additionalInfo)
        {
            // Five seconds is the default durance.
            this.AddInfo(info, additionalInfo, 5);
        }

        public void AddInfo(string info, string additionalInfo, int durance)
        {
            this.Info = info;
            this.AdditionalInfo = additionalInfo;
            this.InfoDurance = durance;
        }

        public void Clear()
        {
            // InfoDurance, the lock, the highlight and the progress bar state stay as they are.
            this.Info = null;
            this.AdditionalInfo = null;
        }

        /// <summary>
        /// Assigns and notifies even when the value is unchanged; CallerMemberName fills in the
        /// name of the calling property.
        /// </summary>
        private void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            field = value;
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
