using System.Collections.Generic;
using System.Linq;
using Ifc.Base.IfcClasses;
using Integration.Concepts;
using Integration.Concepts.ExternalDataSources.Articles;

namespace Integration.Ifc.Articles
{
    /// <summary>
    /// Groups the model's elements or types into article levels, one an IFC class (named by the
    /// class), each holding the articles of its objects: those sharing the key value of the
    /// article configuration make one article, as the readers of <see cref="IGetIfcArticles"/> do.
    /// </summary>
    public class IfcCreateArticleGroups
    {
        private readonly IExternalAttributeDefinition key;

        public IfcCreateArticleGroups(IExternalAttributeDefinition key)
        {
            this.key = key;
        }

        public IEnumerable<IExternalArticleLevel> CreateArticleGroups(IEnumerable<IfcObjectDefinition> objects)
        {
            return objects
                .GroupBy(o => o.ClassName)
                .Select(level => new IfcArticleLevel(level.Key, level
                    .GroupBy(o => new IfcArticle(o).GetElementValue(key).StringValue)
                    .Select(article => new IfcArticle(article))
                    .ToList()))
                .ToList();
        }
    }
}
