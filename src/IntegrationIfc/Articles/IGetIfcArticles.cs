/*
 * Contract for reading articles and their group hierarchy from IFC data, whatever objects they
 * come from.
 */
using System.Collections.Generic;
using Integration.Concepts.ExternalDataSources.Articles;

namespace Integration.Ifc.Articles
{
    public interface IGetIfcArticles
    {
        IEnumerable<IExternalArticle> GetExternalItems();
        IEnumerable<IExternalArticleLevel> GetArticleGroups(IfcCreateArticleGroups ifcModelFactory);
    }
}
