using System;

namespace Frontend.Infrastructure.BugReporting
{
    /// <summary>
    /// The description of a bug: the summary of the exception and its inner exceptions with their
    /// data, a blank line, and the stack traces. Without an exception it is the custom error text.
    /// </summary>
    public class ExceptionDescriptionFactory
    {
        public string CreateDescription(IExceptionInformation exceptionInformation)
        {
            if (exceptionInformation.Exception == null)
                return exceptionInformation.CustomError ?? string.Empty;

            return new ExceptionDescriptionBuilder()
                .AppendSummaryWithExceptionData()
                .AppendWhitespace()
                .AppendStackTrace()
                .Build(exceptionInformation.Exception);
        }
    }
}
