/*
 * Shows an error dialog built from a SQL error message. When the message has only a main text, a
 * plain message box is enough. When it also has a short or detailed text, a task dialog is used so
 * the details can sit in its expandable section.
 */
using System.Windows;
using Infrastructure.Data;
using Languages;
using TaskDialogInterop;

namespace Torvoza.Galtenix.Library;

public class ErrorMessagePresenter
{
    public void ShowErrorMessage(string caption, SqlErrorMessage message) {
        // Only an empty caption is replaced by the localized default; a null caption is passed
        // through unchanged.
        if (caption == string.Empty)
            caption = Language.GetLang("LANG_ERROR");

        if (string.IsNullOrEmpty(message.SmallText) && string.IsNullOrEmpty(message.DetailedDescription)) {
            MessageBox.Show(message.MainDescription, caption, MessageBoxButton.OK, MessageBoxImage.Error);
            return;
        }

        // From here on at least one of the short text or the details is present, so the richer
        // task dialog is used.
        var options = new TaskDialogOptions {
            Title = caption,
            MainIcon = VistaTaskDialogIcon.Error
        };

        if (!string.IsNullOrEmpty(message.MainDescription))
            options.MainInstruction = message.MainDescription;

        if (!string.IsNullOrEmpty(message.SmallText))
            options.Content = message.SmallText;

        // The details are prefixed with the localized "details" label and go into the collapsed
        // expandable area.
        if (!string.IsNullOrEmpty(message.DetailedDescription))
            options.ExpandedInfo = Language.GetLang("LANG_DETAILS") + ": " + message.DetailedDescription;

        TaskDialog.Show(options);
    }
}
