using System;
using System.IO;
using System.Linq;
using Infrastructure.Extensions;
using Npgsql;

namespace Frontend.Infrastructure.BugReporting;

/// <summary>
/// Describes only the first PostgresException in the chain; empty when there is none.
/// </summary>
public sealed class PostgresExceptionSummaryComponent : IExceptionDescriptionComponent
{
    public string Create(Exception exception)
    {
        var psqlException = exception.GetAllExceptionsRecursive().OfType<PostgresException>().FirstOrDefault();
        if (psqlException != null)
        {
            return CreateSummaryFromPostgresException(psqlException);
        }

        return string.Empty;
    }

    private static string CreateSummaryFromPostgresException(PostgresException exception)
    {
        using var textWriter = new StringWriter();
        textWriter.WriteLine("{0}:", exception.GetType().FullName);
        AppendString(textWriter, "Message", exception.MessageText);
        // The message is used as the format itself, so braces in it would make WriteLine throw.
        AppendString(textWriter, "{0}", exception.Message);
        AppendString(textWriter, "Severity: {0}", exception.Severity);
        AppendString(textWriter, "Code: {0}", exception.SqlState);
        AppendString(textWriter, "Detail: {0}", exception.Detail);
        // Capped at 500 characters to keep reports readable.
        AppendString(textWriter, "ErrorSql: {0}", exception.GetErrorSql().Truncate(500));
        AppendString(textWriter, "Hint: {0}", exception.Hint);
        AppendString(textWriter, "Where: {0}", exception.Where);

        return textWriter.ToString();
    }

    /// <summary>
    /// Null or empty fields are left out entirely.
    /// </summary>
    private static void AppendString(TextWriter textWriter, string format, string text)
    {
        if (text.IsNullOrEmpty())
        {
            return;
        }

        textWriter.WriteLine(format, text);
    }
}
