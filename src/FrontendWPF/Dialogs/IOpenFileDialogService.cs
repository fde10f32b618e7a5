/*
 * Contract for showing an open-file dialog and returning its outcome.
 */
namespace Frontend.WPF.Dialogs {
    public interface IOpenFileDialogService {
        OpenFileDialogResult OpenFileDialog(OpenFileDialogArgs args);
    }
}
