/*
 * Declares a contract for message boxes and dialogs: asking questions, informing, warning,
 * reporting errors with optional detail text, and showing windows modally. Callers receive either
 * a bool or a MessageBoxResult.
 */
using System.ComponentModel;
using System.Windows;
using Frontend.WPF.ViewModel;

namespace Frontend.WPF.Services;

public interface IMessageBoxService
{
    /// <summary>
    /// Hidden from IntelliSense; it takes every WPF MessageBox option, and the named methods below
    /// cover the common cases.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    MessageBoxResult Show(string message, string caption, MessageBoxButton buttons, MessageBoxImage image, MessageBoxResult defaultResult);

    bool Confirm(string message, string caption);
    bool ConfirmWarning(Window owner, string message, string caption);
    bool Confirm(Window owner, string message, string caption);
    void Inform(string message, string caption);
    void Warn(string message, string caption);
    bool ShowDialog(Window win, ViewModelBase viewModel, bool setOwner);
    bool? ShowDialog(Window win);
    void Stop(string message, string caption);
    void Error(string message);
    MessageBoxResult YesNoCancel(string message, string caption);
    MessageBoxResult YesNo(string message, string caption);
    MessageBoxResult OkCancel(string message, string caption);
    MessageBoxResult YesNoWarning(string message);
    /// <summary>
    /// Shows an error with its detail text below the message.
    /// </summary>
    void PresentError(string message, string detail = null);
    void PresentError(string caption, string message, string detail);
    /// <summary>
    /// The parameter order here is detail first, then summary, header and caption, unlike
    /// PresentError, which takes caption or message first.
    /// </summary>
    void ErrorWithDetail(string detail, string summary, string header, string caption);
}
