using System;
using System.Globalization;
using System.Windows;

namespace Frontend.WPF.Windows
{
    /// <summary>
    /// Keeps a window's size for the user between sessions, one registry value for each window
    /// class (HKEY_CURRENT_USER\Software\galtenix\WindowSizes).
    /// </summary>
    public static class RegistrySizePersister
    {
        private const string KeyName = @"HKEY_CURRENT_USER\Software\galtenix\WindowSizes";

        public static void SetSize(Window window)
        {
            if (!OperatingSystem.IsWindows() || Microsoft.Win32.Registry.GetValue(KeyName, window.GetType().FullName, null) is not string saved)
            {
                return;
            }

            var parts = saved.Split(';');
            if (parts.Length == 2
                && double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var width)
                && double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var height)
                && width > 0 && height > 0)
            {
                window.Width = width;
                window.Height = height;
            }
        }

        public static void SaveSize(Window window)
        {
            if (!OperatingSystem.IsWindows() || window.WindowState != WindowState.Normal)
            {
                return;
            }

            var size = string.Format(CultureInfo.InvariantCulture, "{0};{1}", window.ActualWidth, window.ActualHeight);
            Microsoft.Win32.Registry.SetValue(KeyName, window.GetType().FullName, size);
        }
    }
}
