/*
 * Static wrappers over the WPF MessageBox that take their captions from Languages.Language.GetLang
 * and default to No.
 */
using System.Windows;

namespace Frontend.WPF.Services;

public static class SimpleMessageBox
{
    public static MessageBoxResult AskFor(string message, string title)
    {
        // Passing No as the default result makes No the preselected button.
        return MessageBox.Show(message, title, MessageBoxButton.YesNoCancel, MessageBoxImage.Question, MessageBoxResult.No);
    }
    public static bool AskForBool(string message)
    {
        // Only Yes returns true; any other result returns false.
        return MessageBox.Show(message, Languages.Language.GetLang("LANG_WARNING"), MessageBoxButton.YesNo, MessageBoxImage.Warning, MessageBoxResult.No) == MessageBoxResult.Yes;
    }

    public static void Error(string message)
    {
        MessageBox.Show(message, Languages.Language.GetLang("LANG_ERROR"), MessageBoxButton.OK, MessageBoxImage.Error);
    }

    public static MessageBoxResult AskFor(string message)
    {
        // Uses the warning caption even though AskFor shows a question icon.
        return AskFor(message, Languages.Language.GetLang("LANG_WARNING"));
    }
}
