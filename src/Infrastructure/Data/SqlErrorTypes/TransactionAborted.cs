/*
 * Handles SQLSTATE 25P02 (current transaction aborted) by attempting a rollback and reporting the
 * outcome as text. The constructor stores the detail, the executer and the optional transaction.
 * HandleError chooses the rollback path by whether a transaction was supplied, then returns a
 * TransactionAborted error carrying the outcome.
 */
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using Languages;

namespace Infrastructure.Data.SqlErrorTypes
{
    internal class TransactionAborted : ISqlErrorType
    {
        public const string ErrorCode = "25P02";

        private readonly string exceptionDetail;
        private readonly ISqlReadExecuter readExecuter;
        private readonly ISqlTransaction activeTransaction;

        public TransactionAborted(ISqlExceptionInfoProvider errorInfo, ISqlReadExecuter executer, [AllowNull] ISqlTransaction activeTransaction)
        {
            exceptionDetail = errorInfo.Detail;
            readExecuter = executer;
            this.activeTransaction = activeTransaction;
        }

        public SqlError HandleError()
        {
            var operationResult = string.Empty;

            // Without a transaction, a new one is begun and rolled back at once, but only when the
            // executer also implements ISqlExecuter. Otherwise nothing is attempted and the result
            // stays "No active transaction in context".
            if (activeTransaction is null)
            {

                operationResult = "No active transaction in context";

                if (readExecuter is ISqlExecuter executer)
                {
                    try
                    {
                        using (var transactionToCleanupConnection = executer.BeginTransaction())
                        {
                            transactionToCleanupConnection.Rollback();
                            operationResult = "Transaction was forcefully rolled back successfully";
                        }
                    }
                    catch (DbException ex)
                    {
                        operationResult = $"Was not able to force revert a transaction: {ex.Message}";
                    }
                }
            }
            else
            {
                // Only DbException is caught, on both paths; that failure is reported in the
                // result text instead of thrown, and any other exception propagates.
                try
                {
                    activeTransaction.Rollback();
                    operationResult = "Transaction was rolled back successfully";
                }
                catch (DbException ex)
                {
                    operationResult = $"Was not able to revert a transaction: {ex.Message}";
                }
            }

            // The rollback outcome goes in the second argument and the exception detail in the
            // third.
            return new SqlError
            {
                ErrorCode = ErrorCode,
                ErrorMessage = new SqlErrorMessage(Language.GetLang("LANG_SQL_ERROR_CURRENT_TRANSACTION_ABORTED"), operationResult, exceptionDetail),
                ErrorType = SqlErrorType.TransactionAborted
            };
        }
    }
}
