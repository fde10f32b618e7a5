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

        Task HandleExceptionAsync(Exception exception, CancellationToken cancellationToken = default);
    }
}
