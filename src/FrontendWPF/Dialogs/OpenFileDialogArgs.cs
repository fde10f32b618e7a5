/*
 * Options for the dialog: whether several files may be picked, and the file-type filter.
 */
namespace Frontend.WPF.Dialogs {
    public class OpenFileDialogArgs {
        public bool MultiSelect { get; set; }

        public string Filter { get; set; }
    }
}
