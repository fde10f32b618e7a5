/*
 * Contract for one error kind that converts its stored error into an SqlError.
 */
using System.Diagnostics.CodeAnalysis;

namespace Infrastructure.Data.SqlErrorTypes
{
    public interface ISqlErrorType
    {
        [return: NotNull]
        SqlError HandleError();
    }
}
