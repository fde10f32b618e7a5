using System.Collections.Generic;

namespace Integration.Concepts.ExternalDataSources.Articles
{
    /// <summary>
    /// A group of articles in an external application, as an article level holds articles.
    /// </summary>
    public interface IExternalArticleLevel
    {
        string Name { get; }

        IEnumerable<IExternalArticle> Articles { get; }
    }
}
