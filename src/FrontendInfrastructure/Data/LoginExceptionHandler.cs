/*
 * Turns an exception raised during login into a header, a user message and a details text.
 * HandleLoginError matches the exception by type and passes each kind to a private helper. The
 * kinds are socket failures, Npgsql errors that wrap a socket failure or a timeout, PostgreSQL
 * errors (sorted by SQL state), other Npgsql errors, and exceptions that carry their own user
 * message. The password overload runs the same mapping and then masks the typed password.
 */
using Frontend.Infrastructure.Data.Exceptions;
using Infrastructure.Exceptions;
using Languages;
using Npgsql;
using System;
using System.ComponentModel;
using System.Net.Sockets;
using System.Security;
using Infrastructure.Helpers;

namespace Frontend.Infrastructure.Data
{
    public class LoginExceptionHandler : ILoginExceptionHandler
    {
        /// <summary>
        /// unchecked is required because the hex value is above int.MaxValue. It is stored as the
        /// negative int that Win32Exception.NativeErrorCode reports, so the property pattern below
        /// can compare the two directly.
        /// </summary>
        private const int SEC_E_ALGORITHM_MISMATCH = unchecked((int)0x80090331);

        /// <summary>
        /// As HandleLoginError(ex), with the password the user typed blanked out of the message and
        /// the details (a connection error may quote the connection string).
        /// </summary>
        public (string Header, string ErrorMessage, string ExceptionDetails) HandleLoginError(Exception ex, SecureString password)
        {
            var (header, errorMessage, details) = HandleLoginError(ex);
            var plain = PasswordHelper.ConvertToUnsecureString(password);
            // String.Replace throws ArgumentException for an empty search string, so an empty
            // password skips masking and returns the tuple as is.
            if (plain.Length == 0)
            {
                return (header, errorMessage, details);
            }

            // Every occurrence is masked: details containing "Password=abc;" with password "abc"
            // become "Password=***;". The header is not masked, and a null message or details
            // stays null.
            return (header, errorMessage?.Replace(plain, "***"), details?.Replace(plain, "***"));
        }

        public (string Header, string ErrorMessage, string ExceptionDetails) HandleLoginError(Exception ex)
        {
            // Order matters here. The guarded NpgsqlException cases come first so that a wrapped
            // socket error or timeout wins over the general Npgsql handling. PostgresException is
            // a subclass of NpgsqlException, so it must come before the plain NpgsqlException
            // case.
            switch (ex)
            {
                case SocketException e1:
                    return HandleIOException(e1);
                case NpgsqlException e2 when e2.InnerException is SocketException e1:
                    return HandleIOException(e1);
                case NpgsqlException e2 when e2.InnerException is TimeoutException e3:
                    return new ValueTuple<string, string, string>(
                        Language.GetLang("LANG_LOGIN_CONNECTION_TIMEOUT"),
                        Language.GetLang("LANG_CONNECTION_ERROR_CONNECT_TO_SERVER"), e3.Message);
                case PostgresException e:
                    return HandlePostgresLoginException(e);
                case NpgsqlException e:
                    return HandleNpgsqlException(e);
                case InvalidSqlSchemaVersionException e:
                    return (Language.GetLang("LANG_CONNECTION_ERROR_HEADER"), e.UserMessage, null);
                case IUserFriendlyException e:
                    return (Language.GetLang("LANG_CONNECTION_ERROR_HEADER"), e.UserMessage, null);
                default:
                    return new ValueTuple<string, string, string>(Language.GetLang("LANG_CONNECTION_ERROR_HEADER"), null, ex.ToString());
            }
        }
        /// <summary>
        /// Only an inner Win32Exception with the algorithm-mismatch code gets its own header, and
        /// its message becomes the user message. Any other Npgsql error gets the generic header and
        /// no message.
        /// </summary>
        private static (string Header, string ErrorMessage, string ExceptionDetails) HandleNpgsqlException(NpgsqlException npe)
        {
            if (npe.InnerException is Win32Exception {NativeErrorCode: SEC_E_ALGORITHM_MISMATCH } t)
            {
                return ("All possible TLS methods are disabled", t.Message, npe.ToString());
            }
            return (Language.GetLang("LANG_CONNECTION_ERROR_HEADER"), null, npe.ToString());
        }
        /// <summary>
        /// HostNotFound selects the invalid-server header key and every other socket error selects
        /// the generic one. The message text is the same in both cases.
        /// </summary>
        private static (string Header, string ErrorMessage, string ExceptionDetails) HandleIOException(SocketException se)
        {
            return new ValueTuple<string, string, string>(
                Language.GetLang(se.SocketErrorCode == SocketError.HostNotFound
                    ? "LANG_LOGIN_INVALID_SERVER_OR_IO_ERROR"
                    : "LANG_CONNECTION_ERROR_HEADER"),
                Language.GetLang("LANG_CONNECTION_ERROR_CONNECT_TO_SERVER"), se.ToString());
        }
        /// <summary>
        /// A wrong password shows no details. An unknown database or a rejected authorization
        /// specification shows only the server message. Insufficient privilege and any other state
        /// show the full ToString. Only unmatched states leave the user message null.
        /// </summary>
        private static (string Header, string ErrorMessage, string ExceptionDetails) HandlePostgresLoginException(PostgresException pge)
        {
            string header;
            string exDetails = null;
            string errorMessage = null;
            
            if (pge.SqlState == PostgresErrorCodes.InvalidPassword)
            {
                header = Language.GetLang("LANG_INVALID_PASSWORD");
                errorMessage = Language.GetLang("LANG_BAD_PASSWORD");
            }
            else if (pge.SqlState == PostgresErrorCodes.InvalidCatalogName)
            {
                header = Language.GetLang("LANG_CONNECTION_ERROR_HEADER");
                errorMessage = Language.GetLang("LANG_LOGIN_INVALID_DATABASE");
                exDetails = pge.Message;
            }
            else if (pge.SqlState == PostgresErrorCodes.InvalidAuthorizationSpecification)
            {
                header = Language.GetLang("LANG_CONNECTION_ERROR_HEADER");
                errorMessage = Language.GetLang("LANG_LOGIN_INVALID_PG_CONFIG");
                exDetails = pge.Message;
            }
            else if (pge.SqlState == PostgresErrorCodes.InsufficientPrivilege)
            {
                header = Language.GetLang("LANG_CONNECTION_ERROR_HEADER");
                errorMessage = Language.GetLang("LANG_NOT_ALLOWED_IN_THIS_DB");
                exDetails = pge.ToString();
            }
            else
            {
                header = Language.GetLang("LANG_CONNECTION_ERROR_HEADER");
                exDetails = pge.ToString();
            }

            return new ValueTuple<string, string, string>(header, errorMessage, exDetails);
        }
    }
}
