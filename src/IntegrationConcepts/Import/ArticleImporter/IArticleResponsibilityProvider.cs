using System.Collections.Generic;
using Domain;

namespace Integration.Concepts.Import.ArticleImporter
{
    public interface IArticleResponsibilityProvider
    {
        IEnumerable<Responsibility> GetWritableResponsibilitiesForCurrentUser();
    }
}
