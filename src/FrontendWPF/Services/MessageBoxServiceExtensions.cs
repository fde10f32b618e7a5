using System.Windows;

namespace Frontend.WPF.Services;

public static class MessageBoxServiceExtensions
{
    /// <summary>
    /// Shows a message box with no default button chosen.
    /// </summary>
    public static MessageBoxResult Show(this IMessageBoxService messageBoxService, string message, string caption, MessageBoxButton buttons, MessageBoxImage image) =>
        messageBoxService.Show(message, caption, buttons, image, MessageBoxResult.None);

    /// <summary>
    /// An error with its own caption.
    /// </summary>
    public static void Error(this IMessageBoxService messageBoxService, string caption, string message) =>
        messageBoxService.PresentError(caption, message, null);
}
