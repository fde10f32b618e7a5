/*
 * Maps PostgreSQL SQLSTATE 22P05 (untranslatable character) to one fixed localized description of
 * type CustomError, with no message details used.
 */
using JetBrains.Annotations;
using Languages;

namespace Infrastructure.Data.SqlErrorTypes
{
    [UsedImplicitly]
    internal class InvalidChars : ISqlErrorType
    {
        public const string ErrorCode = "22P05";

        public SqlError HandleError()
        {
            return new SqlError
            {
                ErrorCode = ErrorCode,
                Description = Language.GetLang("LANG_INVALID_CHARS"),
                ErrorType = SqlErrorType.CustomError
            };
        }
    }
}
