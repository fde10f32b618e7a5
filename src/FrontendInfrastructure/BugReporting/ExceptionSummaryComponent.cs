using System.Linq;
using System;
using System.Text;
using Infrastructure.Extensions;

namespace Frontend.Infrastructure.BugReporting;

/// <summary>
/// One line per exception in the chain, inner ones prefixed with "--&gt; ", optionally followed by
/// Data entries.
/// </summary>
internal sealed class ExceptionSummaryComponent : IExceptionDescriptionComponent
{
    private static readonly string ExceptionDataDelimiter = Environment.NewLine;

    private const string InnerExceptionMessagePrefix = "--> ";

    private const string DefaultExceptionMessage = "<NO EXCEPTION MESSAGE>";

    private readonly bool includeExceptionData;

    public ExceptionSummaryComponent(bool includeExceptionData)
    {
        this.includeExceptionData = includeExceptionData;
    }

    public string Create(Exception exception)
    {
        var stringBuilder = new StringBuilder();

        AppendExceptionSummary(exception, stringBuilder);
        foreach (var innerException in exception.GetAllExceptionsRecursive().Skip(1))
        {
            stringBuilder.Append(InnerExceptionMessagePrefix);
            AppendExceptionSummary(innerException, stringBuilder);
        }

        return stringBuilder.ToString().RemoveLastNewline();
    }

    private static string CreateExceptionSummary(Exception exception)
    {
        var exceptionName = exception.GetType().FullName;
        // Newlines in messages are flattened so each exception stays on one line.
        var exceptionMessage = exception.Message.ReplaceWhiteSpace(" ");

        return !string.IsNullOrWhiteSpace(exceptionMessage) ? $"{exceptionName}: {exceptionMessage}" : $"{exceptionName}: {DefaultExceptionMessage}";
    }

    /// <summary>
    /// Example: key "Id", value 5 gives "   [Id]: 5".
    /// </summary>
    private static string CreateExceptionDataEntry(object key, object value)
    {
        key = key.ToString().ReplaceWhiteSpace(" ");
        value = value.ToString().ReplaceWhiteSpace(" ");
        return $"   [{key}]: {value}";
    }

    /// <summary>
    /// Entries with a null or blank key or value are left out.
    /// </summary>
    private static bool ValidateExceptionDataEntry(object key, object value)
    {
        return key is not null && !string.IsNullOrWhiteSpace(key.ToString()) && value is not null && !string.IsNullOrWhiteSpace(value.ToString());
    }

    private void AppendExceptionSummary(Exception exception, StringBuilder stringBuilder)
    {
        var exceptionSummary = CreateExceptionSummary(exception);
        stringBuilder.AppendLine(exceptionSummary);

        // If every entry is filtered out, an empty line is still appended.
        if (includeExceptionData && exception.Data.Count > 0)
        {
            var dataEntries = exception.Data
                .Keys.Cast<object>()
                .Where(key => ValidateExceptionDataEntry(key, exception.Data[key]))
                .Select(key => CreateExceptionDataEntry(key, exception.Data[key]));
            var exceptionData = string.Join(ExceptionDataDelimiter, dataEntries);
            stringBuilder.AppendLine(exceptionData);
        }
    }
}
