namespace Infrastructure.Data
{
    /// <summary>
    /// Result of translating a DbException. ErrorMessage carries the user-facing texts, and
    /// Description is a shortcut for its MainDescription, or null when no message is set.
    /// </summary>
    public sealed class SqlError
    {
        /// <summary>
        /// Gets or sets the code of this exception.
        /// 
        /// This code is used by the SqlExceptionHandler to map the database Exception to an positive-C# exception.
        /// </summary>
        public string ErrorCode { get; set; }

        /// <summary>
        /// Gets or sets the type of this SqlError.
        /// </summary>
        public SqlErrorType ErrorType { get; set; }

        /// <summary>
        /// Gets or sets a custom error code. This can be used by the client of the Sql-library.
        /// </summary>
        public int CustomErrorCode { get; set; }

        /// <summary>
        /// Gets or sets the detailed exception descriptions.
        /// </summary>
        public SqlErrorMessage ErrorMessage { get; set; }

        /// <summary>
        /// Gets the description of this error.
        ///
        /// This value is provided for backwards-compatibility.
        /// </summary>
        public string Description { get { return ErrorMessage?.MainDescription; } internal set { ErrorMessage = new SqlErrorMessage( value ); } }
    }
}
