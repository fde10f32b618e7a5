/*
 * Contract that turns a DbException into an SqlError, given the executer and a transaction that
 * may be null.
 */
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;

namespace Infrastructure.Data
{
    public interface ISqlExceptionHandler
    {
        [return: NotNull]
        SqlError HandleException([DisallowNull] DbException dbEx, [DisallowNull] ISqlReadExecuter executer, [AllowNull] ISqlTransaction activeTransaction);
    }
}
