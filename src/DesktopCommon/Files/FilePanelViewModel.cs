namespace Desktop.Common.Files
{
    /// <summary>
    /// The file pane FileService shows and focuses after adding files.
    /// </summary>
    public class FilePanelViewModel
    {
    }
}
