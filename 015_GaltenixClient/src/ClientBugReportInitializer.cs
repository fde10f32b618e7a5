using System;
using System.Threading.Tasks;
using System.Windows;
using Frontend.Infrastructure.BugReporting;

namespace Galtenix.Client
{
    /// <summary>
    /// Hands the client's unhandled errors (of the UI thread, of any thread and of unobserved
    /// tasks) to the client's error handler while a project is open.
    /// </summary>
    public sealed class ClientBugReportInitializer : IBugReportInitializer
    {
        private readonly GaltenixClientErrorHandler errorHandler;
        private bool initialized;

        public ClientBugReportInitializer(GaltenixClientErrorHandler errorHandler)
        {
            this.errorHandler = errorHandler;
        }

        public void Initialize()
        {
            if (initialized)
            {
                return;
            }

            initialized = true;
            AppDomain.CurrentDomain.UnhandledException += errorHandler.HandleCurrentDomainException;
            TaskScheduler.UnobservedTaskException += errorHandler.HandleUnobservedTaskSchedulerException;
            if (Application.Current != null)
            {
                Application.Current.DispatcherUnhandledException += errorHandler.HandleDispatcherException;
            }
        }

        public void Terminate()
        {
            if (!initialized)
            {
                return;
            }

            initialized = false;
            AppDomain.CurrentDomain.UnhandledException -= errorHandler.HandleCurrentDomainException;
            TaskScheduler.UnobservedTaskException -= errorHandler.HandleUnobservedTaskSchedulerException;
            if (Application.Current != null)
            {
                Application.Current.DispatcherUnhandledException -= errorHandler.HandleDispatcherException;
            }
        }
    }
}
