using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Frontend.Infrastructure.Notification;

namespace Desktop.Common.Commands
{
    /// <summary>
    /// A desktop command whose work is asynchronous; it cannot execute again while it runs.
    /// </summary>
    public abstract class AsyncDesktopCommand : DesktopCommand
    {
        private readonly List<Func<object, CancellationToken, Task>> asyncAfterExecuteHandlers = new List<Func<object, CancellationToken, Task>>();
        private bool isExecuting;

        protected AsyncDesktopCommand(Mediator scope) : base(scope)
        {
        }

        public bool IsExecuting
        {
            get => isExecuting;
            private set
            {
                if (SetProperty(ref isExecuting, value))
                    RaiseCanExecuteChanged();
            }
        }

        public override bool CanExecute(object parameter) => !IsExecuting && base.CanExecute(parameter);

        /// <summary>Runs the command if it can execute; the task ends when its work is done.</summary>
        public async Task ExecuteAsync(object parameter, CancellationToken cancellationToken = default)
        {
            if (!CanExecute(parameter))
                return;

            IsExecuting = true;
            try
            {
                await ExecuteCoreAsync(parameter, cancellationToken);
            }
            finally
            {
                IsExecuting = false;
            }
            OnExecuted(parameter);
            foreach (var handler in asyncAfterExecuteHandlers.ToList())
                await handler(parameter, cancellationToken);
        }

        /// <summary>Awaits <paramref name="handler"/> with the parameter after each execution.</summary>
        protected void RegisterAfterExecuteHandler(Func<object, CancellationToken, Task> handler)
        {
            asyncAfterExecuteHandlers.Add(handler);
        }

        public override void Execute(object parameter)
        {
            _ = ExecuteAsync(parameter);
        }

        protected sealed override void ExecuteCore(object parameter)
        {
            _ = ExecuteCoreAsync(parameter, CancellationToken.None);
        }

        protected abstract Task ExecuteCoreAsync(object parameter, CancellationToken cancellationToken);
    }
}
