/*
 * Contract for ending the application with a message and, optionally, a null-allowed exception.
 */
namespace Desktop.Common {
    using System;
    using System.Diagnostics.CodeAnalysis;

    public interface IApplicationExitProcedure {
        void ExitApplication(string message);
        void ExitApplication(string message, [AllowNull] Exception exception);
    }
}
