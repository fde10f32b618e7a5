using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Frontend.Infrastructure.Commands
{
    /// <summary>
    /// An ICommand over an asynchronous delegate. It cannot execute again while a run is going on.
    /// </summary>
    public class AsyncDelegateCommand : ICommand, ICanRaiseCanExecuteChanged
    {
        private readonly Func<object, CancellationToken, Task> execute;
        private bool isExecuting;

        public AsyncDelegateCommand(Func<CancellationToken, Task> execute)
        {
            if (execute == null)
                throw new ArgumentNullException(nameof(execute));
            this.execute = (_, cancellationToken) => execute(cancellationToken);
        }

        public AsyncDelegateCommand(Func<object, CancellationToken, Task> execute)
        {
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
        }

        public event EventHandler CanExecuteChanged;

        public bool IsExecuting
        {
            get => isExecuting;
            private set
            {
                if (isExecuting == value)
                    return;
                isExecuting = value;
                RaiseCanExecuteChanged();
            }
        }

        public bool CanExecute(object parameter) => !IsExecuting;

        public async void Execute(object parameter)
        {
            await ExecuteAsync(parameter, CancellationToken.None);
        }

        public async Task ExecuteAsync(object parameter, CancellationToken cancellationToken)
        {
            if (IsExecuting)
                return;
            try
            {
                IsExecuting = true;
                await execute(parameter, cancellationToken);
            }
            finally
            {
                IsExecuting = false;
            }
        }

        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }
}
