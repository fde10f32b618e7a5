using System;
using System.Diagnostics;

namespace Desktop.Common.Uri
{
    /// <summary>
    /// Registers the running executable as the handler of galtenix links for the current user, so
    /// that opening a link starts the client with the link as its argument.
    /// </summary>
    public static class UriRegistration
    {
        public static void RegisterApplication()
        {
            if (!OperatingSystem.IsWindows())
            {
                return;
            }

            var executable = Environment.ProcessPath ?? Process.GetCurrentProcess().MainModule?.FileName;
            using var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\Classes\" + UriLaunchConstants.Scheme);
            key.SetValue(string.Empty, "URL:galteNix");
            key.SetValue("URL Protocol", string.Empty);
            using var command = key.CreateSubKey(@"shell\open\command");
            command.SetValue(string.Empty, $"\"{executable}\" \"%1\"");
        }
    }
}
