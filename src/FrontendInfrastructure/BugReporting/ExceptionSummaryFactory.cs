using System;
using System.Linq;

namespace Frontend.Infrastructure.BugReporting
{
    /// <summary>
    /// The one-line summary of a bug: the type and message of the innermost exception, or the
    /// first line of the custom error text.
    /// </summary>
    public class ExceptionSummaryFactory
    {
        public string CreateSingleLineSummary(IExceptionInformation exceptionInformation)
        {
            var exception = exceptionInformation.Exception;
            if (exception == null)
                return (exceptionInformation.CustomError ?? string.Empty).Split('\n').First().Trim();

            var innermost = exception.GetBaseException();
            var message = string.Join(" ", innermost.Message.Split((char[]) null, StringSplitOptions.RemoveEmptyEntries));
            return $"{innermost.GetType().Name}: {message}";
        }
    }
}
