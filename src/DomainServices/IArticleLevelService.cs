using System.Collections.Generic;

namespace Domain.Services
{
    /// <summary>
    /// What the article tree's levels hold: child levels, or articles (a level holds one or the
    /// other).
    /// </summary>
    public interface IArticleLevelService
    {
        /// <summary>Whether another level has the level as its parent.</summary>
        bool HasChildren(ArticleLevel level);

        /// <summary>The ids of the levels that hold at least one article.</summary>
        HashSet<int> GetArticleLevelsWithArticles();
    }
}
