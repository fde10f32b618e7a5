/*
 * Exposes the parts of a database error that the handlers read: the message texts, detail, code, a
 * transient flag, and a ToString declared on the interface.
 */
using System.Diagnostics.CodeAnalysis;

namespace Infrastructure.Data
{
    public interface ISqlExceptionInfoProvider
    {
        string Message { get; }
        string BaseMessage { get; }
        string Detail { get; }
        string Code { get; }
        bool IsTransient { get; }

        [SuppressMessage("Major Code Smell", "S3875:\"operator==\" should not be overloaded on reference types", Justification = "Need to override object.ToString to post detailed message to server log.")]
        string ToString();
    }
}
