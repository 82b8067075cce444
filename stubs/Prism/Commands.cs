// Stand-in for Prism's commands (Prism.Commands), written from the callers in 043, 045 and 059.
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Input;

namespace Prism.Commands
{
    /// <summary>
    /// A command whose execution and enabled state are delegates; <see cref="RaiseCanExecuteChanged"/>
    /// tells bound controls to ask again.
    /// </summary>
    public abstract class DelegateCommandBase : ICommand
    {
        private Func<object, bool> canExecute;

        protected DelegateCommandBase(Func<object, bool> canExecute)
        {
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public void RaiseCanExecuteChanged()
        {
            this.CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        bool ICommand.CanExecute(object parameter)
        {
            return this.canExecute(parameter);
        }

        void ICommand.Execute(object parameter)
        {
            this.ExecuteCore(parameter);
        }

        protected abstract void ExecuteCore(object parameter);

        /// <summary>
        /// The enabled state becomes the expression's value; when the object that owns its
        /// property raises PropertyChanged for it, CanExecuteChanged is raised.
        /// </summary>
        protected void ObserveCanExecute(Expression<Func<object, bool>> canExecuteExpression)
        {
            Func<object, bool> compiled = canExecuteExpression.Compile();
            this.canExecute = compiled;
            if (canExecuteExpression.Body is MemberExpression member && Expression.Lambda(member.Expression ?? Expression.Constant(null)).Compile().DynamicInvoke() is INotifyPropertyChanged owner)
            {
                owner.PropertyChanged += (sender, e) =>
                {
                    if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == member.Member.Name)
                    {
                        this.RaiseCanExecuteChanged();
                    }
                };
            }
        }
    }

    public class DelegateCommand : DelegateCommandBase
    {
        private readonly Action executeMethod;

        public DelegateCommand(Action executeMethod)
            : this(executeMethod, () => true)
        {
        }

        /// <summary>
        /// A null canExecuteMethod is accepted here and fails only when CanExecute is first asked,
        /// unlike Prism, whose constructor throws ArgumentNullException for it as it does for
        /// executeMethod.
        /// </summary>
        public DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod)
            : base(o => canExecuteMethod())
        {
            this.executeMethod = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
        }

        public void Execute()
        {
            this.executeMethod();
        }

        public bool CanExecute()
        {
            return ((ICommand)this).CanExecute(null);
        }

        public DelegateCommand ObservesCanExecute(Expression<Func<object, bool>> canExecuteExpression)
        {
            this.ObserveCanExecute(canExecuteExpression);
            return this;
        }

        protected override void ExecuteCore(object parameter)
        {
            this.Execute();
        }
    }

    public class DelegateCommand<T> : DelegateCommandBase
    {
        private readonly Action<T> executeMethod;

        public DelegateCommand(Action<T> executeMethod)
            : this(executeMethod, o => true)
        {
        }

        /// <summary>
        /// T is not checked in this stub, unlike Prism, which throws InvalidCastException when T is
        /// a non-nullable value type; a null canExecuteMethod is not rejected here either.
        /// </summary>
        public DelegateCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod)
            : base(o => canExecuteMethod((T)o))
        {
            this.executeMethod = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
        }

        public void Execute(T parameter)
        {
            this.executeMethod(parameter);
        }

        public bool CanExecute(T parameter)
        {
            return ((ICommand)this).CanExecute(parameter);
        }

        public DelegateCommand<T> ObservesCanExecute(Expression<Func<object, bool>> canExecuteExpression)
        {
            this.ObserveCanExecute(canExecuteExpression);
            return this;
        }

        protected override void ExecuteCore(object parameter)
        {
            this.Execute((T)parameter);
        }
    }
}
