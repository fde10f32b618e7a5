using System.Collections.Generic;
using System.Data.Common;

namespace Infrastructure.Data.Errors
{
    /// <summary>
    /// PostgreSQL's SQLSTATE codes of the errors the program tells apart (PostgreSQL
    /// documentation, appendix "PostgreSQL Error Codes"), and their <see cref="DbErrorCode"/>.
    /// </summary>
    public static class PostgresErrorCodes
    {
        public const string RaiseException = "P0001";
        public const string UniqueViolation = "23505";
        public const string ForeignKeyViolation = "23503";
        public const string NotNullViolation = "23502";
        public const string CheckViolation = "23514";
        public const string UntranslatableCharacter = "22P05";
        public const string InvalidRegularExpression = "2201B";
        public const string InsufficientPrivilege = "42501";
        public const string TooManyColumns = "54011";
        public const string InFailedSqlTransaction = "25P02";
        public const string InvalidPassword = "28P01";
        public const string SerializationFailure = "40001";
        public const string DeadlockDetected = "40P01";

        private static readonly Dictionary<string, DbErrorCode> codes = new Dictionary<string, DbErrorCode>
        {
            [RaiseException] = DbErrorCode.RaiseException,
            [UniqueViolation] = DbErrorCode.UniqueViolation,
            [ForeignKeyViolation] = DbErrorCode.ForeignKeyViolation,
            [NotNullViolation] = DbErrorCode.NotNullViolation,
            [CheckViolation] = DbErrorCode.CheckViolation,
            [UntranslatableCharacter] = DbErrorCode.UntranslatableCharacter,
            [InvalidRegularExpression] = DbErrorCode.InvalidRegularExpression,
            [InsufficientPrivilege] = DbErrorCode.InsufficientPrivilege,
            [TooManyColumns] = DbErrorCode.TooManyColumns,
            [InFailedSqlTransaction] = DbErrorCode.InFailedSqlTransaction,
            [InvalidPassword] = DbErrorCode.InvalidPassword,
            [SerializationFailure] = DbErrorCode.SerializationFailure,
            [DeadlockDetected] = DbErrorCode.DeadlockDetected,
        };

        /// <summary> The kind of the SQLSTATE code; Unknown for a code the program does not tell apart. </summary>
        public static DbErrorCode FromCode(string sqlState)
        {
            return sqlState != null && codes.TryGetValue(sqlState, out var code) ? code : DbErrorCode.Unknown;
        }

        /// <summary> The kind of the exception's SQLSTATE code (Unknown when it has none). </summary>
        public static DbErrorCode FromException(DbException exception)
        {
            return FromCode(exception?.SqlState);
        }
    }
}
