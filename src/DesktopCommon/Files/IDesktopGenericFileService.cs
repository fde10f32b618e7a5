namespace Desktop.Common.Files
{
    /// <summary>
    /// The desktop's file service that FileViewModelFactory hands to each FileViewModel; no
    /// member of it is called.
    /// </summary>
    public interface IDesktopGenericFileService
    {
    }
}
