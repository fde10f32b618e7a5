namespace Infrastructure.Data.Errors
{
    /// <summary>
    /// The kinds of database errors the program tells apart (see <see cref="PostgresErrorCodes"/>
    /// for the SQLSTATE codes they stand for).
    /// </summary>
    public enum DbErrorCode
    {
        Unknown,
        RaiseException,
        UniqueViolation,
        ForeignKeyViolation,
        NotNullViolation,
        CheckViolation,
        UntranslatableCharacter,
        InvalidRegularExpression,
        InsufficientPrivilege,
        TooManyColumns,
        InFailedSqlTransaction,
        InvalidPassword,
        SerializationFailure,
        DeadlockDetected,
    }
}
