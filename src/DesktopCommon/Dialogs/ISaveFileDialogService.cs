namespace Desktop.Common.Dialogs
{
    /// <summary>Asks the user for the name of a file to save.</summary>
    public interface ISaveFileDialogService
    {
        SaveFileDialogResult ShowSaveFileDialog(SaveFileDialogArgs args);
    }
}
