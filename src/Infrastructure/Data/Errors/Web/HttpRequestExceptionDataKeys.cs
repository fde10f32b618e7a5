/*
 * Defines one shared string constant, HttpStatusCode, for use as a lookup key.
 */
namespace Infrastructure.Data.Errors.Web
{
    public static class HttpRequestExceptionDataKeys
    {
        public const string HttpStatusCode = "HttpStatusCode";
    }
}
