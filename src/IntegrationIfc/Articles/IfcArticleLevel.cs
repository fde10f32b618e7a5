using System.Collections.Generic;
using Integration.Concepts.ExternalDataSources.Articles;

namespace Integration.Ifc.Articles
{
    /// <summary>
    /// The articles of one IFC class (see <see cref="IfcCreateArticleGroups"/>).
    /// </summary>
    public class IfcArticleLevel : IExternalArticleLevel
    {
        public IfcArticleLevel(string name, IEnumerable<IExternalArticle> articles)
        {
            Name = name;
            Articles = articles;
        }

        public string Name { get; }

        public IEnumerable<IExternalArticle> Articles { get; }
    }
}
