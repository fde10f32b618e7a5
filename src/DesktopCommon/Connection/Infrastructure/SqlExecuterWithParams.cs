using System;
using System.Data.Common;
using Infrastructure.Data;

namespace Desktop.Common.Connection.Infrastructure
{
    /// <summary>
    /// The program's executer with the positional (?) forms of its queries and statements, for the
    /// classes that take an <see cref="ISqlExecuterWithParams"/> (the product assignments); the
    /// placeholders become named parameters as in <see cref="SqlExecuterParamsExtensions"/>.
    /// </summary>
    public class SqlExecuterWithParams : ISqlExecuterWithParams
    {
        private readonly ISqlExecuter executer;

        public SqlExecuterWithParams(ISqlExecuter executer)
        {
            this.executer = executer;
        }

        public object ExecuteScalar(string command, IParamDictionary parameters) => executer.ExecuteScalar(command, parameters);

        public bool ExecuteToReader(string command, Action<DbDataReader> readAction, IParamDictionary parameters) =>
            executer.ExecuteToReader(command, readAction, parameters);

        public ISqlEnumerableResult ExecuteQuery(string command, IParamDictionary parameters) => executer.ExecuteQuery(command, parameters);

        public bool ExecuteNonQuery(string command, IParamDictionary parameters) => executer.ExecuteNonQuery(command, parameters);

        public ISqlTransaction BeginTransaction() => executer.BeginTransaction();

        public bool ExecuteNoneQueryParams(string command, params object[] queryParams) =>
            executer.ExecuteNoneQueryParams(command, queryParams, null);

        public bool ExecuteNoneQueryParams(string query, object[] queryParams, bool?[] replaceEmptyValues) =>
            executer.ExecuteNoneQueryParams(query, queryParams, replaceEmptyValues);

        public ISqlEnumerableResult ExecuteQueryParams(string command, params object[] queryParams) =>
            executer.ExecuteQueryParams(command, queryParams, null);

        public ISqlEnumerableResult ExecuteQueryParams(string query, object[] queryParams, bool?[] replaceEmptyValues) =>
            executer.ExecuteQueryParams(query, queryParams, replaceEmptyValues);

        public object ExecuteScalarParams(string command, params object[] queryParams)
        {
            var (translated, parameters) = DBUtil.TranslateQuery(command, queryParams);
            return executer.ExecuteScalar(translated, parameters);
        }
    }
}
