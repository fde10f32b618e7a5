/*
 * Maps SQLSTATE 54011 to a CustomError, not a HandledError, whose Description is the localized
 * too-many-columns text.
 */
using Languages;

namespace Infrastructure.Data.SqlErrorTypes
{
    internal class TooManyColumnsInTable : ISqlErrorType
    {
        public const string ErrorCode = "54011";

        public SqlError HandleError() => new SqlError
        {
            ErrorCode = ErrorCode,
            Description = Language.GetLang("LANG_TOO_MANY_COLUMNS_IN_TABLE"),
            ErrorType = SqlErrorType.CustomError
        };
    }
}
