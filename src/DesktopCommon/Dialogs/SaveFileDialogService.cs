using Frontend.WPF.Dialogs;
using Microsoft.Win32;

namespace Desktop.Common.Dialogs
{
    /// <summary>The Windows save-file dialog, shown through the shared dialog service like the open-file dialog.</summary>
    public class SaveFileDialogService : ISaveFileDialogService
    {
        public SaveFileDialogResult ShowSaveFileDialog(SaveFileDialogArgs args)
        {
            var dialog = new SaveFileDialog
            {
                Title = args.Title,
                Filter = args.Filter,
                FilterIndex = args.FilterIndex,
                InitialDirectory = args.InitialDirectory,
                FileName = args.FileName ?? string.Empty,
                AddExtension = args.AddExtension,
                DefaultExt = args.DefaultExt,
                OverwritePrompt = args.OverwritePrompt
            };

            var result = DialogServiceBase.CommonDialogService.ShowDialog(dialog);
            return new SaveFileDialogResult(result, result == true ? dialog.FileName : null);
        }
    }
}
