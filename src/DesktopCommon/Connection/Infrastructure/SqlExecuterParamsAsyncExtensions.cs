using System.Threading;
using System.Threading.Tasks;

namespace Infrastructure.Data
{
    /// <summary>
    /// The awaitable positional (?) forms of the executer's statements and queries: the
    /// placeholders become named parameters (DBUtil.TranslateQuery).
    /// </summary>
    public static class SqlExecuterParamsAsyncExtensions
    {
        public static Task<bool> ExecuteNoneQueryParamsAsync(this ISqlExecuter executer, string query, CancellationToken cancellationToken, params object[] queryParams)
        {
            var (command, parameters) = DBUtil.TranslateQuery(query, queryParams);
            return executer.ExecuteNonQueryAsync(command, parameters, cancellationToken);
        }

        public static Task<ISqlEnumerableResult> ExecuteQueryParamsAsync(this ISqlExecuter executer, string query, CancellationToken cancellationToken, params object[] queryParams)
        {
            var (command, parameters) = DBUtil.TranslateQuery(query, queryParams);
            return executer.ExecuteQueryAsync(command, parameters, cancellationToken);
        }
    }
}
