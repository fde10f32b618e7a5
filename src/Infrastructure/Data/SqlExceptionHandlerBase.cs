using System;
using System.Collections.Generic;
using System.Diagnostics;
using Infrastructure.Data.SqlErrorTypes;

namespace Infrastructure.Data
{
    [LogCategory( "SQLERROR" )]
    public abstract class SqlExceptionHandlerBase : ISqlExceptionHandler
    {
        /// <summary>
        /// Never throws for a failure inside the handler. Any exception from DoHandleException
        /// becomes an UnhandledError that carries both the database error and the handler error.
        /// </summary>
        public SqlError HandleException( System.Data.Common.DbException dbEx, ISqlReadExecuter executer, ISqlTransaction activeTransaction )
        {
            try
            {
                return DoHandleException( dbEx, executer, activeTransaction );
            }
            catch( Exception functionEx )
            {
                // dbEx.ErrorCode is used here because the parsed error info may be what failed.
                return new SqlError
                {
                    ErrorCode = dbEx.ErrorCode.ToString(),
                    ErrorType = SqlErrorType.UnhandledError,
                    ErrorMessage = new SqlErrorMessage(
                        message: "Failed to handle db-error '" + dbEx.Message + "'. Exception thrown: " + functionEx.Message,
                        description: $"{dbEx}\n\n{functionEx}"
                    )
                };
            }
        }

        /// <summary>
        /// Converts the given exception (<paramref name="dbEx"/>) into a <see cref="SqlError"/>
        ///  
        /// </summary>
        /// <remarks>
        /// Technically we're the client of this function and have no business calling the string-Languages
        /// directly, but C# doesn't support any actual agregated return-types with a tag-type,
        /// so the technically correct choices would be:
        ///   
        /// . Create an additional Type for every wanted error-message
        /// . Create a Func&lt;&gt; Property with 
        /// </remarks>
        protected abstract SqlError DoHandleException( [System.Diagnostics.CodeAnalysis.DisallowNull] System.Data.Common.DbException dbEx, [System.Diagnostics.CodeAnalysis.DisallowNull] ISqlReadExecuter executer, [System.Diagnostics.CodeAnalysis.AllowNull] ISqlTransaction activeTransaction );


        /// <summary>
        /// This function contains the initial logic of extracting the detailed error message, eventhough
        /// the user probably only will see a small portion of this information.
        ///
        /// At the point of calling this function, we have already extracted relevant information into the
        /// given <paramref name="errorInfo"/>, to make error-handling easier.
        /// </summary>
        protected SqlError CreateSqlError( [System.Diagnostics.CodeAnalysis.DisallowNull] ISqlExceptionInfoProvider errorInfo, [System.Diagnostics.CodeAnalysis.DisallowNull] ISqlReadExecuter executer, [System.Diagnostics.CodeAnalysis.AllowNull] ISqlTransaction activeTransaction )
        {
            // 57014 is PostgreSQL's query_canceled code. A timeout is also detected from the
            // message text, since a client-side timeout need not carry that code. These text
            // checks run before the code lookup and take priority over it.
            if( errorInfo.Code == "57014" || errorInfo.Message.Contains( "A timeout has occurred", StringComparison.Ordinal ) )
            {
                return new SqlError
                {
                    ErrorCode = string.Empty,
                    ErrorMessage = new SqlErrorMessage( Languages.Language.GetLang( "LANG_QUERY_TIMEOUT" ), errorInfo.Message, errorInfo.ToString() ),
                    ErrorType = SqlErrorType.HandledError
                };
            }
            else if( errorInfo.Message.Contains( "value too long for type character", StringComparison.Ordinal ) )
            {
                return new SqlError
                {
                    ErrorCode = string.Empty,
                    ErrorMessage = new SqlErrorMessage( Languages.Language.GetLang( "LANG_VALUE_TO_LONG_ERROR" ) ),
                    ErrorType = SqlErrorType.HandledError
                };
            }

            // Built on every call, so an override of GetErrorTypes can add or replace codes.
            var errorTypes = GetErrorTypes( errorInfo, executer, activeTransaction );

            // A null code skips the lookup, which the dictionary would not accept. Codes that are
            // not in the map fall through to UnknownError.
            if( errorInfo.Code != null && errorTypes.TryGetValue( errorInfo.Code, out var errorType ) )
                return errorType.Value.HandleError();

            return UnknownError( errorInfo );
        }

        /// <summary>
        /// This function creates a user-facing <see cref="SqlError"/> for a failed database connection.
        ///
        /// Transient failures get the no-connection message, all others are passed on as unhandled errors.
        /// </summary>
        protected SqlError CreateDbConnectionError( [System.Diagnostics.CodeAnalysis.DisallowNull] ISqlExceptionInfoProvider exceptionInfoProvider )
        {
            if( exceptionInfoProvider.IsTransient )
            {
                return new SqlError
                {
                    ErrorType = SqlErrorType.Transient,
                    ErrorCode = exceptionInfoProvider.Code,
                    ErrorMessage = new SqlErrorMessage(
                        message: Languages.Language.GetLang( "LANG_NO_CONNECTION" ),
                        smallText: exceptionInfoProvider.Message,
                        description: exceptionInfoProvider.BaseMessage
                    )
                };
            }
            else
            {
                return new SqlError
                {
                    ErrorType = SqlErrorType.UnhandledError,
                    ErrorCode = exceptionInfoProvider.Code,
                    ErrorMessage = new SqlErrorMessage( exceptionInfoProvider.Message )
                };
            }
        }

        /// <summary>
        /// This function handles <b>unspecified</b> exceptions; exceptions which does not have a more specific
        /// <see cref="SqlErrorType"/> available to.
        ///
        /// This function used to create a user-facing <see cref="SqlError"/>.
        /// </summary>
        protected virtual SqlError UnknownError( [System.Diagnostics.CodeAnalysis.DisallowNull] ISqlExceptionInfoProvider errorInfo )
        {
            return new SqlError
            {
                ErrorCode = errorInfo.Code,
                ErrorType = SqlErrorType.UnhandledError,
                ErrorMessage = new SqlErrorMessage( errorInfo.Message )
            };
        }

        /// <summary>
        /// The map is keyed by PostgreSQL SQLSTATE and compared ordinally, so the keys must match
        /// exactly. Each entry is Lazy, so only the handler for the matched code is constructed.
        /// </summary>
        protected virtual IDictionary<string, Lazy<ISqlErrorType>> GetErrorTypes( [System.Diagnostics.CodeAnalysis.DisallowNull] ISqlExceptionInfoProvider errorInfo, [System.Diagnostics.CodeAnalysis.DisallowNull] ISqlReadExecuter readExecuter, [System.Diagnostics.CodeAnalysis.AllowNull] ISqlTransaction activeTransaction )
        {
            return new Dictionary<string, Lazy<ISqlErrorType>>( StringComparer.Ordinal )
            {
                // 23505 	unique_violation
                {
                    DuplicateKeyViolation.ErrorCode,
                    new Lazy<ISqlErrorType>( () => new DuplicateKeyViolation( errorInfo ) )
                },
                // 23514 	check_violation
                {
                    CheckConstraintViolation.ErrorCode,
                    new Lazy<ISqlErrorType>( () => new CheckConstraintViolation( errorInfo ) )
                },
                // 23503 	foreign_key_violation
                {
                    ReferentialConstraintViolation.ErrorCode,
                    new Lazy<ISqlErrorType>( () => new ReferentialConstraintViolation( errorInfo ) )
                },
                // P0001 	raise_exception
                {
                    CustomExceptionHandler.ErrorCode,
                    new Lazy<ISqlErrorType>( () => new CustomExceptionHandler( errorInfo, readExecuter ) )
                },
                // 2201B 	invalid_regular_expression
                {
                    InvalidRegularExpression.ErrorCode,
                    new Lazy<ISqlErrorType>( () => new InvalidRegularExpression() )
                },
                // 22P05 	untranslatable_character
                {
                    InvalidChars.ErrorCode,
                    new Lazy<ISqlErrorType>( () => new InvalidChars() )
                },
                // 25P02 	in_failed_sql_transaction
                {
                    TransactionAborted.ErrorCode,
                    new Lazy<ISqlErrorType>( () => new TransactionAborted( errorInfo, readExecuter, activeTransaction ) )
                },
                // 42501 	insufficient_privilege
                {
                    PermissionDenied.ErrorCode,
                    new Lazy<ISqlErrorType>( () => new PermissionDenied( errorInfo ) )
                },
                // 23502 	not_null_violation
                {
                    InsertingNullsProhibited.ErrorCode,
                    new Lazy<ISqlErrorType>( () => new InsertingNullsProhibited() ) 
                },
                // 54011 	too_many_columns
                {
                    TooManyColumnsInTable.ErrorCode,
                    new Lazy<ISqlErrorType>( () => new TooManyColumnsInTable() )
                }
            };
        }

        /// <summary>
        /// Calls to this method are removed from non-DEBUG builds, so its arguments are not
        /// evaluated there.
        /// </summary>
        [Conditional( "DEBUG" )]
        protected void DebugOutput( string errorDesc = null, int framesCountToSkip = 0, params object[] funcParams )
        {
            // The +1 skips DebugOutput's own frame, so frame 0 reports the caller.
            var frame = new StackFrame( framesCountToSkip + 1, true );

            var message = new System.Text.StringBuilder();
            message.AppendFormat( "{0}, Line:{1, 4}", frame.GetMethod().Name, frame.GetFileLineNumber() );

            if( !string.IsNullOrEmpty( errorDesc ) )
            {
                message.Append( ", " ).Append( errorDesc );

                foreach( var param in funcParams )
                {
                    message.Append( ", " ).Append( param );
                }
            }

            Debug.WriteLine( message.ToString() );
        }
    }
}
