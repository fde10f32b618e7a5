/*
 * Builds a Win32 OpenFileDialog from the given options and shows it through
 * DialogServiceBase.CommonDialogService. It then wraps the returned value together with the file
 * names the dialog holds after it closes.
 */
using System.Windows;
using Microsoft.Win32;

namespace Frontend.WPF.Dialogs {
    public class OpenFileDialogService : IOpenFileDialogService {
        public OpenFileDialogResult OpenFileDialog(OpenFileDialogArgs args) {
            var dialog = new OpenFileDialog {
                Multiselect = args.MultiSelect,
                Filter = args.Filter
            };

            var result = DialogServiceBase.CommonDialogService.ShowDialog(dialog);
            return new OpenFileDialogResult(result, dialog.FileNames);
        }
    }
}
