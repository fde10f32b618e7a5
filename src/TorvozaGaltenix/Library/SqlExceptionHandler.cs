/*
 * Turns database exceptions into SqlError values for the shared handling base class. Npgsql
 * exceptions are wrapped in an info provider. Two specific permission-denied messages become
 * AccessDenied, and every other Npgsql error goes through the base class's CreateSqlError with the
 * injected executer. Any other DbException is reported as a Connection error carrying its numeric
 * error code. The UnknownError override marks errors whose PostgreSQL SQLSTATE code is in a fixed
 * set as ResourceFailure, so they can be rerun, and leaves all other codes to the base behaviour.
 */
using System.Data.Common;

using Infrastructure.Data;

using Npgsql;

using Torvoza.Galtenix.SQL;
using Desktop.Common.Connection.Infrastructure;

namespace Torvoza.Galtenix.Library
{
    public class SqlExceptionHandler : SqlExceptionHandlerBase
    {
        /// <summary>
        /// Passed to the base CreateSqlError for every Npgsql error that is not one of the two
        /// access-denied cases.
        /// </summary>
        private readonly ISqlExecuter executer;

        /// <summary>
        /// Chains to the injecting constructor with a SqlExecuter that uses UI error handling.
        /// </summary>
        public SqlExceptionHandler()
            : this(new SqlExecuter(ErrorHandling.UI)) { }

        public SqlExceptionHandler(ISqlExecuter executer) { this.executer = executer; }

        protected override SqlError DoHandleException(DbException ex)
        {
            if (ex is NpgsqlException npgsqlException)
            {
                // The access check below matches substrings of this message; a match yields
                // AccessDenied with an empty code and no ErrorMessage.
                var errorInfo = new NpgsqlSqlExceptionInfoProvider(npgsqlException);

                // ie. "permission denied for relation users" or "... for relation user_article_responsibility_map"
                if (errorInfo.Message.Contains(@"permission denied for relation users") ||
                    errorInfo.Message.Contains(@"permission denied for relation user_article_responsibility_map"))
                    return new SqlError { ErrorCode = string.Empty, ErrorType = SqlErrorType.AccessDenied };

                return CreateSqlError(errorInfo, this.executer);
            }

            // Reached for any DbException that is not an NpgsqlException; its integer ErrorCode is
            // turned into text.
            return new SqlError
            {
                ErrorCode = ex.ErrorCode.ToString(),
                ErrorType = SqlErrorType.Connection,
                ErrorMessage = new SqlErrorMessage(ex.Message)
            };
        }

        // Transient errors can be rerun as soon as the server is back to normal.
        protected override SqlError UnknownError(ISqlExceptionInfoProvider errorInfo)
        {
            // Only the SQLSTATE code decides this; the message and detail play no part.
            bool isTransientError = IsTransient(errorInfo.Code);
            return isTransientError
                ? new SqlError()
                {
                    ErrorCode = errorInfo.Code,
                    ErrorType = SqlErrorType.ResourceFailure,
                    ErrorMessage = new SqlErrorMessage(errorInfo.Message)
                }
                : base.UnknownError(errorInfo);
        }

        private bool IsTransient(string errorCode)
        {
            // Codes are compared as exact, case-sensitive five-character strings, so "55p03" would
            // not match; a null code falls to default and gives false.
            switch (errorCode)
            {
                // Class 08 - Connection Exception
                case "08000":
                case "08003":
                case "08006":
                case "08001":
                case "08004":
                case "08007":

                // Class 40 - Transaction Rollback
                case "40001":

                // Class 53 - Insufficient Resources
                case "53000":
                case "53100":
                case "53200":
                case "53300":
                case "53400":

                // Class 55 - Object Not in Prerequisite State
                case "55000":
                case "55006":
                case "55P03":

                // Class 57 - Operator Intervention: 57P03 - Cannot Connect Now
                case "57P03":

                // Class 58 - System Error:
                case "58000":
                case "58030":
                    return true;
                default:
                    return false;
            }
        }
    }
}
