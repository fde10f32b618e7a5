namespace Desktop.Common.Images.Dialogs
{
    /// <summary>One line of the image export's log: what became of one picture.</summary>
    public class ImageExportLog
    {
        private ImageExportLog(string message, bool isError)
        {
            Message = message;
            IsError = isError;
        }

        public string Message { get; }

        public bool IsError { get; }

        public static ImageExportLog Success(string message) => new ImageExportLog(message, false);

        public static ImageExportLog Error(string message) => new ImageExportLog(message, true);
    }
}
