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

        protected override Task ExecuteCoreAsync(object parameter, CancellationToken cancellationToken)
            => execute(parameter, cancellationToken);
    }
}
