namespace Frontend.Infrastructure.Data.Exceptions;

/// <summary>
/// Keys for Exception.Data entries on HTTP request failures.
/// </summary>
public static class HttpRequestExceptionDataKeys
{
    public const string HttpStatusCode = nameof(HttpStatusCode);
}
