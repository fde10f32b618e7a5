/*
 * Maps PostgreSQL SQLSTATE 2201B (invalid regular expression) to a fixed localized description of
 * type CustomError, ignoring the exception's message and detail.
 */
using JetBrains.Annotations;
using Languages;

namespace Infrastructure.Data.SqlErrorTypes
{
    [UsedImplicitly]
    internal class InvalidRegularExpression : ISqlErrorType
    {
        public const string ErrorCode = "2201B";

        public SqlError HandleError()
        {
            return new SqlError
            {
                ErrorCode = ErrorCode,
                Description = Language.GetLang("LANG_INVALID_REGULAR_EXPRESSION"),
                ErrorType = SqlErrorType.CustomError
            };
        }
    }
}
