/*
 * Static entry points that run SQL through an ISqlExecuter taken from the DI container, falling
 * back to a settable static executer when the container yields none. Each helper first turns its
 * parameters into an IParamDictionary, either by copying a dictionary or by letting
 * DBUtil.TranslateQuery rewrite a query that has positional arguments. Query results are wrapped
 * in QueryLegacyResult for callers that use the older result interface. The item builder and
 * persister factories receive lambdas rather than an executer.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using Frontend.Infrastructure;
using Frontend.Infrastructure.Data;
using Infrastructure.Data;
using Infrastructure.ORM;
using Infrastructure.ORM.Persistence;
using Domain.Services;
using Desktop.Common.Connection.Infrastructure;
using DI = Frontend.Infrastructure.DI;

namespace Torvoza.Galtenix.Library
{
    public static class QueryLegacy
    {
        /// <summary>
        /// Read only when the container has no executer.
        /// </summary>
        public static ISqlExecuter StaticExecuterForTestsDoNotEverUse { get; set; }

        /// <summary>
        /// Adds a "kill-switch" for old queries, throwing an exception on execute if enabled.
        /// This should not err, because all queries are executed by other means.
        /// </summary>
        public static void SetKillSwitch(bool enabled = true) => SqlKillSwitch.SetKillSwitch(enabled);

        public static IQueryLegacyResult ExecuteQuery(string command)
        {
            return DoExecuteQuery(command, ParamDictionary.Empty);
        }

        public static IQueryLegacyResult ExecuteQuery(string command, IReadOnlyDictionary<string, object> parameters)
        {
            // A null dictionary becomes ParamDictionary.Empty, so the executer always receives a
            // dictionary.
            var dictionary = parameters?.ToParamDictionary(a => a.Key, a => a.Value) ?? ParamDictionary.Empty;
            return DoExecuteQuery(command, dictionary);
        }

        public static IQueryLegacyResult ExecuteQueryHandleError_ForTestsOnly(
            string command,
            IReadOnlyDictionary<string, object> parameters)
        {
            var dictionary = parameters?.ToParamDictionary(a => a.Key, a => a.Value) ?? ParamDictionary.Empty;
            var executer = GetExecuterForLegacy();
            try
            {
                return new QueryLegacyResult(executer.ExecuteQuery(command, dictionary));
            }
            catch (DbException exc)
            {
                // SqlExceptionHandler turns the DbException into a SqlError, which is wrapped
                // without a result, so the returned object reports Success as false.
                return new QueryLegacyResult(new SqlExceptionHandler().HandleException(exc, executer, null));
            }
        }

        public static IQueryLegacyResult ExecuteQueryParams(string query, params object[] queryParams)
        {
            (string newQuery, IParamDictionary parameters) = DBUtil.TranslateQuery(query, queryParams);
            // The executer receives the rewritten text together with the parameters built from
            // queryParams, not the original query.
            return DoExecuteQuery(newQuery, parameters);
        }

        public static bool ExecuteNonQuery(string command, IReadOnlyDictionary<string, object> parameters)
        {
            var dbSqlExecuter = GetExecuterForLegacy();
            var dictionary = parameters?.ToParamDictionary(a => a.Key, a => a.Value) ?? ParamDictionary.Empty;
            return dbSqlExecuter.ExecuteNonQuery(command, dictionary);
        }

        public static bool ExecuteNonQuery(string query, params object[] queryParams)
        {
            var dbSqlExecuter = GetExecuterForLegacy();
            (string newQuery, IParamDictionary parameters) = DBUtil.TranslateQuery(query, queryParams);
            return dbSqlExecuter.ExecuteNonQuery(newQuery, parameters);
        }

        public static object ExecuteScalar(string query, params object[] queryParams)
        {
            var dbSqlExecuter = GetExecuterForLegacy();
            (string newQuery, IParamDictionary parameters) = DBUtil.TranslateQuery(query, queryParams);
            var dbObj = dbSqlExecuter.ExecuteScalar(newQuery, parameters);
            // SQL NULL comes back as DBNull.Value and is mapped to null, so callers cannot tell it
            // apart from a null returned by the executer.
            return dbObj == DBNull.Value ? null : dbObj;
        }

        public static ISqlExecuter GetExecuterUI()
        {
            return GetExecuterForLegacy();
        }

        public static IDbItemBuilderFactory GetItemBuilderFactory(Domain.IProject project)
        {
            // The lambdas look up the executer each time they are invoked, not once here.
            return
                DbItemBuilderFactory.CreateLegacy(
                    () => GetExecuterUI(),
                    () => project,
                    DbItemMapperFactory.Instance);
        }

        public static IDbItemPersisterFactory GetPersisterFactory()
        {
            return DbItemPersisterFactory.CreateLegacy(() => GetExecuterUI(), DbItemMapperFactory.Instance);
        }

        private static T GetFromContainer<T>()
            where T : class
        {
            // Throws both when no container exists and when T is not bound.
            var obj = DI.Container.Instance?.Get<T>();
            if (obj == null)
            {
                throw new InvalidOperationException($"Unable to get {typeof(T)} from container. Must be bound.");
            }

            return obj;
        }

        private static IQueryLegacyResult DoExecuteQuery(string query, IParamDictionary parameters)
        {
            var executer = GetExecuterForLegacy();
            return new QueryLegacyResult(executer.ExecuteQuery(query, parameters));
        }

        private static ISqlExecuter GetExecuterForLegacy()
        {
            var executer = DI.Container.Instance?.Get<ISqlExecuter>();
            if (executer is null)
            {
                // For testing only
                executer = StaticExecuterForTestsDoNotEverUse;
                // This UI error-handling guard applies only to the static fallback; an executer
                // from the container is returned as is.
                if (executer is SqlConnectionExecuter connectionExecuter &&
                    connectionExecuter.ErrorHandler.ErrorHandling == SqlQueryErrorHandling.UI)
                {
                    throw new InvalidOperationException("Should not use UI error handling in tests!");
                }
            }

            // Reached when neither the container nor the static property supplies an executer.
            if (executer == null)
            {
                throw new InvalidOperationException(
                    "Unable to get ISqlExecuter. Must be bound. Tests must set StaticExecuterForTestsDoNotEverUse");
            }

            return executer;
        }
    }
}
