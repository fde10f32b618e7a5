/*
 * Ends the add-in by throwing AddinShutdownException from both ExitApplication overloads, after
 * first starting a logout through the injected login provider without awaiting it. A flag keeps a
 * nested exit request from starting a second logout.
 */
using AddIns.Exceptions;
using Desktop.Common;
using Frontend.Infrastructure;
using Frontend.Infrastructure.Login;
using Infrastructure.Tasks;
using System;

namespace Torvoza.Galtenix.ArchiCAD
{
    public sealed class ArchicadExitProcedure : IApplicationExitProcedure
    {
        private readonly ILoginProvider loginProvider;

        public ArchicadExitProcedure(ILoginProvider loginProvider)
            => this.loginProvider = loginProvider;

        /// <summary>
        /// Set only while the logout call runs synchronously.
        /// </summary>
        private bool isExiting;

        public void ExitApplication(string message) => ExitApplicationWithOptionalException(message);

        public void ExitApplication(string message, Exception exception) => ExitApplicationWithOptionalException(message, exception);

        private void ExitApplicationWithOptionalException(string message, Exception exception = null)
        {
            // A call that arrives during the logout call throws at once and skips the logout.
            if (isExiting)
            {
                throw new AddinShutdownException(message, exception);
            }

            isExiting = true;

            try
            {
                loginProvider.NotifyAndLogoutAsync().Ignore();
                throw new AddinShutdownException(message, exception);
            }
            finally
            {
                // Cleared even when the exception escapes, so a later exit request triggers logout
                // again.
                isExiting = false;
            }
        }
    }
}
