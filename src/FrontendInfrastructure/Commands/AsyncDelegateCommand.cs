using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Frontend.Infrastructure.Commands
{
    /// <summary>
    /// An ICommand over an asynchronous delegate. It cannot execute again while a run is going on.
    /// </summary>
    public class AsyncDelegateCommand : AsyncCommand
    {
        private readonly Func<object, CancellationToken, Task> execute;
        private readonly Func<object, bool> canExecute;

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

        /// <summary>A command that may execute only while <paramref name="canExecute"/> says so.</summary>
        public AsyncDelegateCommand(Func<object, CancellationToken, Task> execute, Func<object, bool> canExecute)
            : this(execute)
        {
            this.canExecute = canExecute;
        }

        protected override bool CanExecuteCore(object parameter) => canExecute?.Invoke(parameter) ?? true;

        protected override Task ExecuteCoreAsync(object parameter, CancellationToken cancellationToken)
            => execute(parameter, cancellationToken);
    }
}
