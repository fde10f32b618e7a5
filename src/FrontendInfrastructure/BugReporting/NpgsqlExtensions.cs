using Infrastructure.Extensions;
using Infrastructure.Helpers;
using Npgsql;

namespace Frontend.Infrastructure.BugReporting;

public static class NpgsqlExtensions
{
    /// <summary>
    /// Falls back to the command text found via reflection; returns empty when neither is
    /// available.
    /// </summary>
    public static string GetErrorSql(this PostgresException npgsqlException)
    {
        if (npgsqlException.InternalQuery != null)
        {
            return npgsqlException.InternalQuery;
        }
        
        // Reached by property path through reflection, so a renamed member yields an empty string
        // instead of an error.
        var value = ReflectionHelper.GetPropertyValueByPathInternal(npgsqlException, "BatchCommand.FinalCommandText");
        if (value == null)
        {
            return string.Empty;
        }
        
        return value.ToString();
    }
}
