using Integration.Concepts.Model;

namespace Integration.Concepts.ExternalDataSources.Articles
{
    /// <summary>
    /// An article (type) in an external application.
    /// </summary>
    public interface IExternalArticle : IExternalItem
    {
    }
}
