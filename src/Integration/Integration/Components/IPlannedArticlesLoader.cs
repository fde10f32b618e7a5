/*
 * Covariant loader of native planned articles, either by planned external ids or by the keys of
 * modelled articles.
 */
using System.Collections.Generic;
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components
{
    public interface IPlannedArticlesLoader<out TNativeObject>
    {
        IEnumerable<TNativeObject> LoadBy(IEnumerable<PlannedArticleExtId> articleIDs);

        IEnumerable<TNativeObject> LoadBy(IEnumerable<ModelledArticleKey> externalKeys);
    }
}
