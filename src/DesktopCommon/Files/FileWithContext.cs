namespace Desktop.Common.Files
{
    /// <summary>
    /// A file as shown with the item it is attached to; FileService clears its selection after
    /// adding files.
    /// </summary>
    public class FileWithContext
    {
    }
}
