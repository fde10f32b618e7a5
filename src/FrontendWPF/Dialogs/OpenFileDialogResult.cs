/*
 * Holds the outcome of an open-file dialog: its nullable dialog result and the selected file
 * names, both set once at construction.
 */
using Microsoft.Win32;

namespace Frontend.WPF.Dialogs {
    public class OpenFileDialogResult {
        public OpenFileDialogResult(bool? result, string[] fileNames) {
            Result = result;
            FileNames = fileNames;
        }

        public bool? Result { get; }
        public string[] FileNames { get; }
    }
}
