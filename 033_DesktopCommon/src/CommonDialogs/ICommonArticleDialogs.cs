namespace Desktop.Common.CommonDialogs
{
    /// <summary>The shared article dialogs (choosing articles) that article views open.</summary>
    public interface ICommonArticleDialogs
    {
    }
}
