/*
 * Turns an exception into user feedback. It collects the exception and its inner exceptions, walks
 * that list in reverse, and acts on the first entry of a known kind: it stops silently, shows a
 * message box, or rethrows as an AddOnException. Only when no entry matches is the original
 * exception sent to the bug reporter.
 */
using System;
using System.Linq;
using System.Windows;
using Integration.Concepts.Configurations;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using Frontend.Infrastructure;
using Frontend.Infrastructure.BugReporting;
using Infrastructure.Exceptions;
using Infrastructure.Extensions;
using Infrastructure.Tasks;
using Desktop.Common;
using Domain;
using Desktop.Common.Connection.Infrastructure;
using Application = System.Windows.Application;
using IUserFriendlyException = Infrastructure.Exceptions.IUserFriendlyException;
using SqlDisconnectException = Desktop.Common.Connection.Infrastructure.SqlDisconnectException;

namespace Torvoza.Galtenix.ArchiCAD
{
    public static class ErrorHandler
    {
        public static void HandleException(Exception exception)
        {
            var allExceptions = exception.GetAllExceptionsRecursive();
            foreach (var e in allExceptions.Reverse())
            {

                // This handler throws AddOnException for exit exceptions. When one comes back
                // through here, handling ends with no message and no report.
                if (e is AddOnException)
                {
                    return;
                }
                // Connection loss is tested before the Galtenix and user-friendly cases, so it
                // always gets the fixed reconnect message.
                if (e is SqlDisconnectException || SqlConnectionExceptionHelper.IsConnectionException(e))
                {
                    MessageBox.Show("The connection to galtenix was lost. Ensure you are connected to the network and log in again", "Lost connection to galteNix", MessageBoxButton.OK);
                    return;
                }

                if (e is GaltenixException galtenixException)
                {
                    ShowErrorBox(galtenixException.Message);
                    return;
                }

                if (e is IUserFriendlyException userFriendlyException)
                {
                    ShowErrorBox(userFriendlyException.UserMessage);
                    return;
                }

                // The user message is not shown here. The exception goes back to the caller, which
                // can end the calling operation.
                if (e is IUserFriendlyExitException exitException)
                {
                    throw new AddOnException(exitException.UserMessage);
                }
            }

            // Reached only when no entry matched. The reporting task is passed to Ignore and is
            // not awaited.
            ExceptionReporter.ReportAsync(new ExceptionInformation {Exception = exception}).Ignore();
        }

        /// <summary>
        /// Used by the Galtenix and user-friendly cases, so both share the same title and the
        /// single OK button.
        /// </summary>
        private static void ShowErrorBox(string message)
        {
            MessageBox.Show(message, "Error", MessageBoxButton.OK);
        }
    }
}
