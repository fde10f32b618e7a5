namespace Desktop.Common.Files
{
    /// <summary>
    /// The desktop's file service that FileViewModelFactory hands to each FileViewModel (bound in
    /// DesktopCommonModule); no member of it is called.
    /// </summary>
    public class DesktopGenericFileService : IDesktopGenericFileService
    {
    }
}
