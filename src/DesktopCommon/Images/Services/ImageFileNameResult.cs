namespace Desktop.Common.Images.Services
{
    /// <summary>
    /// What an image file's name tells: the identifier of the item it belongs to and, when the name
    /// is split, the running number; or why it tells nothing.
    /// </summary>
    public class ImageFileNameResult
    {
        public string FilePath { get; set; }

        public string Identifier { get; set; }

        public string RunNo { get; set; }

        public string Error { get; set; }
    }
}
