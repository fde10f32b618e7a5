namespace Desktop.Common.Dialogs
{
    /// <summary>What the save-file dialog shows: title, filter (and which entry is chosen), start folder, extension and overwrite prompt.</summary>
    public class SaveFileDialogArgs
    {
        public string Title { get; set; }

        public string Filter { get; set; }

        /// <summary>1-based, as the dialog counts the filter entries.</summary>
        public int FilterIndex { get; set; } = 1;

        public string InitialDirectory { get; set; }

        public string FileName { get; set; }

        public bool AddExtension { get; set; }

        public string DefaultExt { get; set; }

        public bool OverwritePrompt { get; set; }
    }
}
