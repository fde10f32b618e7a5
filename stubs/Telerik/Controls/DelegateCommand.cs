// Stands in for Telerik.Windows.Controls.DelegateCommand (Telerik UI for WPF): an ICommand that
// runs a delegate with the command parameter.
using System;
using System.Windows.Input;

namespace Telerik.Windows.Controls
{
    public class DelegateCommand : ICommand
    {
        private readonly Action<object> execute;
        private readonly Predicate<object> canExecute;

        public DelegateCommand(Action<object> execute) : this(execute, null)
        {
        }

        public DelegateCommand(Action<object> execute, Predicate<object> canExecute)
        {
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => canExecute?.Invoke(parameter) ?? true;

        public void Execute(object parameter) => execute(parameter);

        public void InvalidateCanExecute() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }
}
