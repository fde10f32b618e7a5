namespace Desktop.Common.Dialogs
{
    /// <summary>The dialog's outcome (true: a name was chosen; false or null: cancelled or closed) and the chosen name.</summary>
    public class SaveFileDialogResult
    {
        public SaveFileDialogResult(bool? result, string fileName)
        {
            Result = result;
            FileName = fileName;
        }

        public bool? Result { get; }

        public string FileName { get; }
    }
}
