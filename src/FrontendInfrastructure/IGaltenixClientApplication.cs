/*
 * Exposes the client application's main window and its native handle, dispatcher, spell-check
 * culture, plugin flag and application type.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Threading;

namespace Frontend.Infrastructure
{
    public interface IGaltenixClientApplication
    {
        CultureInfo SpellCheckingCulture { get; }

        Window MainWindow { get; }

        nint MainWindowHandle { get; }

        Dispatcher Dispatcher { get; }

        bool IsPlugin { get; }

        ApplicationType ApplicationType { get; }
    }
}
