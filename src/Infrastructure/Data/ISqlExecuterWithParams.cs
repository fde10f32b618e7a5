/*
 * Extends ISqlExecuter with methods that take positional parameter values alongside the command
 * text. Non-query calls return bool, queries return ISqlEnumerableResult and the scalar call
 * returns object. The interface and every member carry EditorBrowsable(Never), which hides them
 * from IntelliSense completion but leaves them callable.
 */
using System.ComponentModel;

namespace Infrastructure.Data
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface ISqlExecuterWithParams : ISqlExecuter
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool ExecuteNoneQueryParams(string command, params object[] queryParams);

        [EditorBrowsable(EditorBrowsableState.Never)]
        bool ExecuteNoneQueryParams(string query, object[] queryParams, bool?[] replaceEmptyValues);

        [EditorBrowsable(EditorBrowsableState.Never)]
        ISqlEnumerableResult ExecuteQueryParams(string command, params object[] queryParams);

        [EditorBrowsable(EditorBrowsableState.Never)]
        ISqlEnumerableResult ExecuteQueryParams(string query, object[] queryParams, bool?[] replaceEmptyValues);

        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExecuteScalarParams(string command, params object[] queryParams);
    }
}
