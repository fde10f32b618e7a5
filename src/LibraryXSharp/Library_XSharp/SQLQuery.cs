/*
 * Runs an SQL statement through VoQueryLegacy as soon as an instance is built and passes the
 * outcome to Init from QueryLegacyResult. For a non-query that outcome is a flag, otherwise a
 * result. Every constructor ends in ExecuteAndInit, the static helpers turn object arrays into VO
 * arrays first, and the conversion operators let instances travel as usual values.
 */
using Torvoza.Galtenix.Library;
using XSharp;
using Library_XSharp;

// In the global namespace, where its callers look for it (global::SQLQuery).
    /// <summary>
    /// Executes its query as soon as it is constructed. The result or success flag is exposed
    /// through QueryLegacyResult.
    /// </summary>
    public class SQLQuery : QueryLegacyResult
    {
        /// <summary>
        /// Wraps the instance in a usual. The explicit operator below unwraps it with a cast, which
        /// throws InvalidCastException when the usual holds another type.
        /// </summary>
        public static implicit operator __Usual(SQLQuery oQuery) => new __Usual(oQuery);

        public static explicit operator SQLQuery(__Usual uQuery) => (SQLQuery)__Usual.ToObject(uQuery);

        /// <summary>
        /// uReplaceEmptyWithNull may be a logic that applies to every parameter or an array of
        /// per-position flags; any other value, NIL included, acts like true.
        /// </summary>
        public SQLQuery(string _cQuery, __Array _aParams, __Usual oRuntimeLogger, __Usual uReplaceEmptyWithNull)
        {
            ExecuteAndInit(_cQuery, _aParams, uReplaceEmptyWithNull);
        }

        public SQLQuery(string _cQuery, __Array _aParams, __Usual oRuntimeLogger, __Usual uReplaceEmptyWithNull, ExecuteMethod executeMethod)
        {
            ExecuteAndInit(_cQuery, _aParams, uReplaceEmptyWithNull, executeMethod);
        }

        public SQLQuery(string _cQuery, __Array _aParams, __Usual uReplaceEmptyWithNull)
        {
            ExecuteAndInit(_cQuery, _aParams, uReplaceEmptyWithNull);
        }

        public SQLQuery(string _cQuery, __Array _aParams, __Usual uReplaceEmptyWithNull, ExecuteMethod executeMethod)
        {
            ExecuteAndInit(_cQuery, _aParams, uReplaceEmptyWithNull, executeMethod);
        }



        /// <summary>A query without parameters.</summary>
        public SQLQuery(string _cQuery) : this(_cQuery, null)
        {
        }

        public SQLQuery(string _cQuery, __Array _aParams)
        {
            ExecuteAndInit(_cQuery, _aParams, __Usual._NIL);
        }


        /// <summary>
        /// The form that names the connection (the project's, SqlConnection.Current): the query runs
        /// through the program's executer, which works on that connection.
        /// </summary>
        public SQLQuery(Desktop.Common.Connection.Infrastructure.SqlConnection oConnection, string _cQuery, __Array _aParams)
            : this(_cQuery, _aParams)
        {
        }

        public SQLQuery(Desktop.Common.Connection.Infrastructure.SqlConnection oConnection, string _cQuery, __Array _aParams, __Usual uReplaceEmptyWithNull)
            : this(_cQuery, _aParams, uReplaceEmptyWithNull)
        {
        }



        /// <summary>
        /// Without an explicit method, the enum's zero value is passed on.
        /// </summary>
        private void ExecuteAndInit(string _cQuery, __Array _aParams, __Usual uReplaceEmptyWithNull)
        {
            ExecuteAndInit(_cQuery, _aParams, uReplaceEmptyWithNull, 0);
        }



        private void ExecuteAndInit(string _cQuery, __Array _aParams, __Usual uReplaceEmptyWithNull, ExecuteMethod executeMethod)
        {
            bool qError;
            // NoneQuery hands Init the bool from ExecuteNonQuery; any other method hands it the
            // result from ExecuteQueryToResult.
            if (executeMethod == ExecuteMethod.NoneQuery)
            {
                qError = VoQueryLegacy.ExecuteNonQuery(_cQuery, _aParams, uReplaceEmptyWithNull);
                this.Init(qError);
            }
            else
            {
                var result = VoQueryLegacy.ExecuteQueryToResult(_cQuery, _aParams, uReplaceEmptyWithNull);
                this.Init(result);
            }
        }



        /// <summary>
        /// The base class resolves the column, and the value is wrapped as a usual.
        /// </summary>
        public virtual __Usual FieldGet(int nCol)
        {
            return new __Usual(base.FieldGetObject(nCol));
        }



        public virtual __Usual FieldGetByName(string cName)
        {
            return new __Usual(base.FieldGetObjectByName(cName));
        }



        public static bool ExecuteNoneQuery(string query, object[] @params, bool replaceNulls)
        {
            // A bool flag covers every parameter. The object[] overload below gives one flag per
            // parameter position: for an empty parameter, true or 1 writes NULL into the SQL and
            // 99 writes DEFAULT.
            return new SQLQuery(query, Functions.ToVoArray(@params), replaceNulls, ExecuteMethod.NoneQuery).Success;
        }



        public static bool ExecuteNoneQuery(string query, object[] @params, object[] replaceNulls)
        {
            return new SQLQuery(query, Functions.ToVoArray(@params), Functions.ToVoArray(replaceNulls),
                ExecuteMethod.NoneQuery).Success;
        }



        /// <summary>
        /// Returns the instance itself so its rows can be read; the query has already run.
        /// </summary>
        public static SQLQuery ExecuteQuery(string query, object[] @params, bool replaceAllNulls)
        {
            return new SQLQuery(query, Functions.ToVoArray(@params), replaceAllNulls);
        }



        public static SQLQuery ExecuteQuery(string query, object[] @params, object[] replaceNulls)
        {
            return new SQLQuery(query, Functions.ToVoArray(@params), Functions.ToVoArray(replaceNulls));
        }
    }
