using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;

namespace Frontend.Infrastructure.Commands
{
    /// <summary>
    /// An ICommand over a delegate, with an optional can-execute predicate.
    /// </summary>
    public class DelegateCommand : DelegateCommand<object>
    {
        public DelegateCommand([DisallowNull] Action<object> execute)
            : base(execute)
        { }

        public DelegateCommand([DisallowNull] Action execute)
            : base(execute)
        { }

        public DelegateCommand([DisallowNull] Action<object> execute, [AllowNull] Predicate<object> canExecute)
            : base(execute, canExecute)
        { }

        public DelegateCommand([DisallowNull] Action execute, [AllowNull] Func<bool> canExecute)
            : base(execute, canExecute)
        { }
    }

    /// <summary>
    /// An ICommand over a delegate taking a parameter of type T. CanExecuteChanged is raised by
    /// RaiseCanExecuteChanged.
    /// </summary>
    public class DelegateCommand<T> : ICommand, ICanRaiseCanExecuteChanged
    {
        private readonly Action<T> execute;
        private readonly Predicate<T> canExecute;

        public DelegateCommand([DisallowNull] Action<T> execute)
            : this(execute, (Predicate<T>) null)
        { }

        public DelegateCommand([DisallowNull] Action execute)
            : this(execute, (Func<bool>) null)
        { }

        public DelegateCommand([DisallowNull] Action<T> execute, [AllowNull] Predicate<T> canExecute)
        {
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
            this.canExecute = canExecute;
        }

        public DelegateCommand([DisallowNull] Action execute, [AllowNull] Func<bool> canExecute)
        {
            if (execute == null)
                throw new ArgumentNullException(nameof(execute));
            this.execute = _ => execute();
            if (canExecute != null)
                this.canExecute = _ => canExecute();
        }

        public event EventHandler CanExecuteChanged;

        public virtual bool CanExecute([AllowNull] T parameter) => canExecute == null || canExecute(parameter);

        public virtual void Execute([AllowNull] T parameter) => ExecuteCore(parameter);

        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);

        protected void ExecuteCore([AllowNull] T parameter) => execute(parameter);

        bool ICommand.CanExecute(object parameter) => CanExecute(Cast(parameter));

        void ICommand.Execute(object parameter) => Execute(Cast(parameter));

        private static T Cast(object parameter) => parameter == null ? default : (T) parameter;
    }
}
