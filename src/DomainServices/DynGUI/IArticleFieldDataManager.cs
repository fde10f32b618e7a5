namespace Domain.Services.DynGUI
{
    /// <summary>The field data manager of an article's specification (the article_* DynGui definition).</summary>
    public interface IArticleFieldDataManager : IFieldDataManager
    {
    }
}
