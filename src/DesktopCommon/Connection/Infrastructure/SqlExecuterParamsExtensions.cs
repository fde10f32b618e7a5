using System;
using Infrastructure.Data;

namespace Desktop.Common.Connection.Infrastructure
{
    /// <summary>
    /// The positional (?) forms of the executer's queries and statements for any executer: the
    /// placeholders become named parameters (DBUtil.TranslateQuery). Where a replace-empty flag is
    /// true for a value, an empty value (null, an empty string or an empty array) is sent as null.
    /// </summary>
    public static class SqlExecuterParamsExtensions
    {
        public static ISqlEnumerableResult ExecuteQueryParams(this ISqlExecuter executer, string query, params object[] queryParams) =>
            ExecuteQueryParams(executer, query, queryParams, null);

        public static ISqlEnumerableResult ExecuteQueryParams(this ISqlExecuter executer, string query, object[] queryParams, bool?[] replaceEmptyValues)
        {
            if (executer is ISqlExecuterWithParams withParams)
                return withParams.ExecuteQueryParams(query, queryParams, replaceEmptyValues);

            var (command, parameters) = DBUtil.TranslateQuery(query, ReplaceEmptyValues(queryParams, replaceEmptyValues));
            return executer.ExecuteQuery(command, parameters);
        }

        public static bool ExecuteNoneQueryParams(this ISqlExecuter executer, string command, params object[] queryParams) =>
            ExecuteNoneQueryParams(executer, command, queryParams, null);

        public static bool ExecuteNoneQueryParams(this ISqlExecuter executer, string query, object[] queryParams, bool?[] replaceEmptyValues)
        {
            if (executer is ISqlExecuterWithParams withParams)
                return withParams.ExecuteNoneQueryParams(query, queryParams, replaceEmptyValues);

            var (command, parameters) = DBUtil.TranslateQuery(query, ReplaceEmptyValues(queryParams, replaceEmptyValues));
            return executer.ExecuteNonQuery(command, parameters);
        }

        private static object[] ReplaceEmptyValues(object[] queryParams, bool?[] replaceEmptyValues)
        {
            if (queryParams == null || replaceEmptyValues == null)
                return queryParams;

            var values = (object[]) queryParams.Clone();
            for (var i = 0; i < values.Length && i < replaceEmptyValues.Length; i++)
            {
                if (replaceEmptyValues[i] == true && IsEmpty(values[i]))
                    values[i] = null;
            }
            return values;
        }

        private static bool IsEmpty(object value) =>
            value == null || value == DBNull.Value || (value is string text && text.Length == 0) || (value is Array array && array.Length == 0);
    }
}
