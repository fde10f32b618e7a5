/*
 * Routes unhandled exceptions from the WPF dispatcher, the app domain and unobserved tasks, plus
 * plain error messages, to an error handler. The handler is obtained fresh from the factory on
 * each call.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Threading;
using Frontend.Infrastructure;
using Frontend.Infrastructure.BugReporting;

namespace Galtenix.Client
{
    public class UnhandledExceptionEventHandler
    {
        private readonly Func<IErrorHandler> errorHandlerFactory;

        public UnhandledExceptionEventHandler(Func<IErrorHandler> errorHandlerFactory)
        {
            this.errorHandlerFactory = errorHandlerFactory;
        }

        public void HandleDispatcherException(object sender, DispatcherUnhandledExceptionEventArgs eventArgs)
        {
            errorHandlerFactory().HandleException(eventArgs.Exception);
            // Marking it handled stops WPF from ending the application once the error has been
            // reported.
            eventArgs.Handled = true;
        }

        public void HandleCurrentDomainException(object sender, UnhandledExceptionEventArgs eventArgs)
        {
            var exception = eventArgs.ExceptionObject as Exception;
            // The exception object need not derive from Exception; such objects are ignored.
            if(exception == null)
                return;

            errorHandlerFactory().HandleException(exception);
        }

        public void HandleUnobservedTaskSchedulerException(object sender, UnobservedTaskExceptionEventArgs eventArgs)
        {
            errorHandlerFactory().HandleException(eventArgs.Exception);
            // Marks the exception as observed so it is not escalated after being reported.
            eventArgs.SetObserved();
        }

        public void HandleCustomError(string error)
        {
            errorHandlerFactory().HandleError(error);
        }
    }
}
