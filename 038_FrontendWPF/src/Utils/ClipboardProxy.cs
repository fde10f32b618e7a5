using System.Windows;

namespace Frontend.WPF.Utils {
    /// <summary>
    /// The text of the system clipboard. A clipboard another program holds open is treated as
    /// holding no text instead of throwing.
    /// </summary>
    public class ClipboardProxy {
        public bool ContainsText() {
            try {
                return Clipboard.ContainsText();
            } catch (System.Runtime.InteropServices.COMException) {
                return false;
            }
        }

        public string GetText() {
            try {
                return Clipboard.GetText();
            } catch (System.Runtime.InteropServices.COMException) {
                return string.Empty;
            }
        }
    }
}
