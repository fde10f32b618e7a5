using System.Linq;
using System;
using System.Text;
using Infrastructure.Extensions;

namespace Frontend.Infrastructure.BugReporting;

/// <summary>
/// Writes the chain of exceptions, innermost first, separated by delimiter lines.
/// </summary>
internal sealed class ExceptionStackTraceComponent : IExceptionDescriptionComponent
{
    private const string ExceptionStackTracePrefix = "--- Start of exception stack trace ---";

    private const string ExceptionStackTraceDelimiter = "--- End of inner exception stack trace ---";

    public string Create(Exception exception)
    {
        var stringBuilder = new StringBuilder();

        stringBuilder.AppendLine(ExceptionStackTracePrefix);

        // Reversed so the root cause comes first.
        var allExceptions = exception.GetAllExceptionsRecursive().Reverse();
        var stackTraces = string.Join($"{Environment.NewLine}{ExceptionStackTraceDelimiter}{Environment.NewLine}", allExceptions);
        stringBuilder.AppendLine(stackTraces);

        return stringBuilder.ToString().RemoveLastNewline();
    }
}
