using System;

namespace Frontend.Infrastructure.Data
{
    /// <summary>
    /// Turns an error at login into a header, a message for the user and the details.
    /// </summary>
    public interface ILoginExceptionHandler
    {
        (string Header, string ErrorMessage, string ExceptionDetails) HandleLoginError(Exception ex);

        (string Header, string ErrorMessage, string ExceptionDetails) HandleLoginError(Exception ex, System.Security.SecureString password);
    }
}
