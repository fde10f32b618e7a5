namespace Desktop.Common.CommonDialogs
{
    /// <summary>
    /// The shared article dialogs that FileViewModelFactory and the article views are handed
    /// (bound in DesktopCommonModule); no member of them is called.
    /// </summary>
    public class CommonArticleDialogs : ICommonArticleDialogs
    {
    }
}
