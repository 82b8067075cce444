using System;
using System.ComponentModel;
using System.Windows.Input;

namespace torneTec.SetupGen.MasterSetup.Commands.Base
{
    /// <summary>
    /// Base of the wizard's commands. CanExecute with a bool sets whether the command may run
    /// (a command that ran disables itself until the next page enables it again); the ICommand
    /// calls reach the command's own Execute and CanExecute.
    /// </summary>
    public abstract class BaseCommand : ICommand, INotifyPropertyChanged
    {
        public event EventHandler CanExecuteChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        protected bool Executeable { get; private set; } = true;

        public bool CanExecute(object parameter)
        {
            if (parameter is bool executeable && executeable != Executeable)
            {
                Executeable = executeable;
                CanExecuteChanged?.Invoke(this, EventArgs.Empty);
            }

            return Executeable;
        }

        protected void OnPropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        bool ICommand.CanExecute(object parameter) => (bool)Call(nameof(CanExecute), parameter);

        void ICommand.Execute(object parameter) => Call("Execute", parameter);

        private object Call(string method, object parameter) => GetType().GetMethod(method, new[] { typeof(object) }).Invoke(this, new[] { parameter });
    }
}
