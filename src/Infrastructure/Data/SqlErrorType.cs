/*
 * Categories stored in SqlError.ErrorType; the handlers in this namespace produce HandledError,
 * UnhandledError, CustomError and TransactionAborted.
 */
using Infrastructure.Data.SqlErrorTypes;

namespace Infrastructure.Data
{
    public enum SqlErrorType
    {
        ConnectionError,
        HandledError,
        UnhandledError,
        CustomError,
        TransactionAborted,
        Ignored,
        Transient,
        UnknownSqlError,
        DatabaseUnreachable,
        ReconnectDatabase,
        StartDatabase,
        InformUser,
        UserPermissions,
    }
}
