using Frontend.WPF.PropertyChanged;

namespace Desktop.Common.Images.Dialogs
{
    /// <summary>
    /// The image export's choices: whether to go on after a picture fails and whether to replace
    /// files of the same name (both off until the user turns them on).
    /// </summary>
    public class ImageExportPreferencesViewModel : PropertyChangedImpl
    {
        private bool continueOnErrors;
        private bool overwriteExistingFiles;

        public bool ContinueOnErrors
        {
            get => continueOnErrors;
            set => SetProperty(ref continueOnErrors, value);
        }

        public bool OverwriteExistingFiles
        {
            get => overwriteExistingFiles;
            set => SetProperty(ref overwriteExistingFiles, value);
        }
    }
}
