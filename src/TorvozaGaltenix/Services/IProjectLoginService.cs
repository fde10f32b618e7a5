using System.Security;
using Desktop.Common.Login;

namespace Torvoza.Galtenix.Services
{
    /// <summary>
    /// Offers both the connection login and the OIDC login behind one service. The exception
    /// contract matches the two single-mode interfaces below.
    /// </summary>
    public interface IProjectLoginService
    {
        /// <exception cref="SqlOperationFailedException">
        /// When an internal SQL operation fails. 
        /// This exception shouldn't be caught and displayed to the user, because contains a SQL error.
        /// </exception>
        /// <exception cref="GaltenixApplicationException">
        /// When an unknown application error appeares.
        /// </exception>
        /// <exception cref="GaltenixSqlException">
        /// When an internal detail error occures.
        /// </exception>
        ProjectLoginResult LoginWithConnection(string applicationName, string username, SecureString password, string server, string database);
        
        /// <exception cref="SqlOperationFailedException">
        /// When an internal SQL operation fails. 
        /// This exception shouldn't be caught and displayed to the user, because contains a SQL error.
        /// </exception>
        /// <exception cref="GaltenixApplicationException">
        /// When an unknown application error appeares.
        /// </exception>
        /// <exception cref="GaltenixSqlException">
        /// When an internal detail error occures.
        /// </exception>
        ProjectLoginResult LoginWithOidc(string applicationName, ILoginData loginData, string sqlProxyUrl);
        
        /// <summary>
        /// Ends the session opened by either login method.
        /// </summary>
        void LogOut();
    }

    /// <summary>
    /// Login by username and password against a named server and database. The password is passed
    /// as a SecureString.
    /// </summary>
    public interface IProjectLoginWithConnectionService
    {
        /// <exception cref="SqlOperationFailedException">
        /// When an internal SQL operation fails. 
        /// This exception shouldn't be caught and displayed to the user, because contains a SQL error.
        /// </exception>
        /// <exception cref="GaltenixApplicationException">
        /// When an unknown application error appeares.
        /// </exception>
        /// <exception cref="GaltenixSqlException">
        /// When an internal detail error occures.
        /// </exception>
        ProjectLoginResult Login(string applicationName, string username, SecureString password, string server, string database);

        /// <summary>
        /// Ends the session opened by Login.
        /// </summary>
        void LogOut();
    }

    /// <summary>
    /// Login from ILoginData through the given SQL proxy URL instead of a direct server and
    /// database.
    /// </summary>
    public interface IProjectLoginWithOidcService
    {
        /// <exception cref="SqlOperationFailedException">
        /// When an internal SQL operation fails. 
        /// This exception shouldn't be caught and displayed to the user, because contains a SQL error.
        /// </exception>
        /// <exception cref="GaltenixApplicationException">
        /// When an unknown application error appeares.
        /// </exception>
        /// <exception cref="GaltenixSqlException">
        /// When an internal detail error occures.
        /// </exception>
        ProjectLoginResult Login(string applicationName, ILoginData loginData, string sqlProxyUrl);

        /// <summary>
        /// Ends the session opened by Login.
        /// </summary>
        void LogOut();
    }
}
