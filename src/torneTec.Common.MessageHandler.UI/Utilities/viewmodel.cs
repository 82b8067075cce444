/*
 * Provides the notification base the view models derive from, a command that forwards to
 * delegates, and the view model for a closing button of the message dialog. ViewModel raises
 * PropertyChanged only when a handler is attached, and RelayCommand leaves refreshing its enabled
 * state to WPF's CommandManager.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;

namespace torneTec.Common.MessageHandler.Utilities
{
    /// <summary>
    /// Base of the view models: property change notification.
    /// </summary>
    internal abstract class ViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// A command that runs a delegate.
    /// </summary>
    internal class RelayCommand : ICommand
    {
        private readonly Action<object> execute;
        private readonly Predicate<object> canExecute;

        internal RelayCommand(Action<object> execute, Predicate<object> canExecute = null)
        {
            // A missing execute delegate fails here rather than later in Execute; a missing
            // canExecute means the command is always enabled.
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            // Handlers are attached to the static CommandManager.RequerySuggested, so the command
            // is re-queried whenever WPF suggests it and never raises the event itself.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return canExecute == null || canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            execute(parameter);
        }
    }

    /// <summary>
    /// A button of the message dialog that closes it with its result code; the parameterless one is
    /// hidden.
    /// </summary>
    internal class CloseButtonViewModel : ViewModel
    {
        private string text;
        private bool isDefault;

        /// <summary>
        /// IsVisible and IsCancel stay false, with code None and empty text.
        /// </summary>
        internal CloseButtonViewModel()
        {
            Code = DialogResultCode.None;
            text = string.Empty;
        }

        internal CloseButtonViewModel(DialogResultCode code, string text, bool isCancel)
        {
            Code = code;
            this.text = text;
            IsCancel = isCancel;
            IsVisible = true;
        }

        public DialogResultCode Code { get; }

        /// <summary>
        /// Code, IsVisible and IsCancel are fixed at construction; only Text and IsDefault can
        /// change later and notify.
        /// </summary>
        public bool IsVisible { get; }

        public bool IsCancel { get; }

        public string Text
        {
            get { return text; }
            set
            {
                text = value;
                OnPropertyChanged(nameof(Text));
            }
        }

        public bool IsDefault
        {
            get { return isDefault; }
            set
            {
                isDefault = value;
                OnPropertyChanged(nameof(IsDefault));
            }
        }
    }
}
