/*
 * Maps a PostgreSQL not-null violation (SQLSTATE 23502) to one fixed localized description, typed
 * UnhandledError and ignoring any message details.
 */
using JetBrains.Annotations;
using Languages;


namespace Infrastructure.Data.SqlErrorTypes
{
    [UsedImplicitly]
    internal class InsertingNullsProhibited : ISqlErrorType
    {
        public const string ErrorCode = "23502";

        public SqlError HandleError()
        {
            return new SqlError
            {
                ErrorCode = ErrorCode,
                Description = Language.GetLang("LANG_ERROR_INSERTING_NOT_NULL_VALUE"),
                ErrorType = SqlErrorType.UnhandledError
            };
        }
    }
}
