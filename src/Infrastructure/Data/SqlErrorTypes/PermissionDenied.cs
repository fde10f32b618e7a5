/*
 * Maps a PostgreSQL insufficient-privilege error (SQLSTATE 42501) to a localized description
 * chosen by ordinal substring tests on the base message. Two known phrasings become HandledError,
 * and anything else becomes the general table-permission text as UnhandledError.
 */
using JetBrains.Annotations;
using Languages;
using static System.NetNextShims;


namespace Infrastructure.Data.SqlErrorTypes
{
    [UsedImplicitly]
    internal class PermissionDenied : ISqlErrorType
    {
        public const string ErrorCode = "42501";

        private readonly ISqlExceptionInfoProvider errorInfo;

        public PermissionDenied(ISqlExceptionInfoProvider errorInfo)
        {
            this.errorInfo = errorInfo;
        }

        public SqlError HandleError()
        {
            // Checked first, so a message containing both this phrase and a table phrase gets the
            // responsibility text.
            if (errorInfo.BaseMessage.Contains("must have admin option on role", System.StringComparison.Ordinal))
                return new SqlError
                {
                    ErrorCode = ErrorCode,
                    Description = Language.GetLang("LANG_NO_PERMISSION_TO_UPDATE_RESPONSIBILITY"),
                    ErrorType = SqlErrorType.HandledError
                };

            // The second test also matches a message naming primary_system, so the first test only
            // adds clarity, not extra cases.
            if (errorInfo.BaseMessage.Contains("permission denied for table primary_system", System.StringComparison.Ordinal) ||
                errorInfo.BaseMessage.Contains("permission denied for table system", System.StringComparison.Ordinal))
                return new SqlError
                {
                    ErrorCode = ErrorCode,
                    ErrorType = SqlErrorType.HandledError,
                    Description = Language.GetLang("LANG_MISSING_OR_INSUFFICIENT_SYSTEM_PERMISSION")
                };

            // Any other denial, including ones not about tables, gets the general text.
            return new SqlError
            {
                ErrorCode = ErrorCode,
                Description = Language.GetLang("LANG_PERMISSION_TO_TABLE_DENIED"),
                ErrorType = SqlErrorType.UnhandledError
            };
        }
    }
}
