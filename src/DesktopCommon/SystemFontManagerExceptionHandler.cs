/*
 * Decides whether an exception comes from a known system font failure and, if so, shows one
 * explanatory error message. CheckExceptions takes the outer exception and its inner one, drops
 * any nulls and walks all of their nested exceptions. Two cases are flagged: a type initialization
 * failure of a type whose name contains SystemFontsManager, only on Windows NT 6.1, or a file
 * format exception whose message mentions a font family collection. The message is shown at most
 * once, however many exceptions match.
 */
using System;
using Frontend.WPF.Services;
using Infrastructure.Extensions;

namespace Desktop.Common
{
    public class SystemFontManagerExceptionHandler
    {
        private readonly IMessageBoxService messageBoxService;

        public SystemFontManagerExceptionHandler(IMessageBoxService messageBoxService)
        {
            this.messageBoxService = messageBoxService;
        }

        public void CheckExceptions(Exception originalException, Exception innerException)
        {
            var isSystemFontsManagerException = false;
            // Either argument may be null, as with a custom error that has no exception.
            var exceptionList = new Exception[] { originalException, innerException }.IgnoreNulls().AsList();
            foreach (var e in exceptionList.GetAllExceptionsRecursive())
            {
                if (e is TypeInitializationException typeInitializationException &&
                    !string.IsNullOrEmpty(typeInitializationException.TypeName)
                    && typeInitializationException.TypeName.Contains("SystemFontsManager")
                    && IsWindows7())
                {
                    isSystemFontsManagerException = true;
                }

                if (e is System.IO.FileFormatException fileFormatException
                    && !string.IsNullOrEmpty(fileFormatException.Message)
                    && fileFormatException.Message.Contains("FontFamilyCollection "))
                {
                    isSystemFontsManagerException = true;
                }
            }

            if (isSystemFontsManagerException)
            {
                ShowExplanation();
            }
        }

        private static bool IsWindows7()
        {
            // NT version 6.1 is Windows 7.
            return Environment.OSVersion.Platform == PlatformID.Win32NT
                   && Environment.OSVersion.Version.Major == 6
                   && Environment.OSVersion.Version.Minor == 1;
        }

        private void ShowExplanation()
        {
            messageBoxService.Error("galteNix is unable to start because of a bug in Windows. Please run Windows Update to fix the problem, or if that doesn't work, contact galteNix support");
        }
    }
}
