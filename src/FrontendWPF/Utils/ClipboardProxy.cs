using System.Windows;

namespace Frontend.WPF.Utils
{
    /// <summary>
    /// The text on the system clipboard, as the text controls paste it.
    /// </summary>
    public sealed class ClipboardProxy
    {
        public bool ContainsText() => Clipboard.ContainsText();

        public string GetText() => Clipboard.GetText();
    }
}
