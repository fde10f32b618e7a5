using System;
using System.Threading;
using System.Threading.Tasks;

namespace Frontend.Infrastructure.BugReporting
{
    /// <summary>
    /// Deals with an error nobody else handled (shows it and offers to report it).
    /// </summary>
    public interface IErrorHandler
    {
        void HandleException(Exception exception);

        /// <summary>An error that comes as a message, with no exception.</summary>
        void HandleError(string error);

        Task HandleExceptionAsync(Exception exception, CancellationToken cancellationToken = default);
    }
}
