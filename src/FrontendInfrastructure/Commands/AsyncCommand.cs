using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Frontend.Infrastructure.Commands
{
    /// <summary>
    /// An ICommand whose work is asynchronous. It cannot execute again while a run is going on.
    /// </summary>
    public abstract class AsyncCommand : ICommand, ICanRaiseCanExecuteChanged
    {
        private bool isExecuting;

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

        public bool CanExecute(object parameter) => !IsExecuting && CanExecuteCore(parameter);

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
                await ExecuteCoreAsync(parameter, cancellationToken);
            }
            finally
            {
                IsExecuting = false;
            }
        }

        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);

        protected virtual bool CanExecuteCore(object parameter) => true;

        protected abstract Task ExecuteCoreAsync(object parameter, CancellationToken cancellationToken);
    }
}
