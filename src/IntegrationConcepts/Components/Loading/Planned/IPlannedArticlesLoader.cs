/*
 * Declares loading of planned-article containers by database filter, by external ids or by
 * modelled article keys. The out variance permits covariant use.
 */
using System.Collections.Generic;
using Infrastructure.ORM;
using Integration.Concepts.Components.Concepts;
using Integration.Concepts.Components.DataModel;

namespace Integration.Concepts.Components.Loading.Planned
{
    public interface IPlannedArticlesLoader<out TNativeObject>
    {
        IEnumerable<TNativeObject> LoadBy(DbFilter filter);
        IEnumerable<TNativeObject> LoadBy(IEnumerable<PlannedArticleExtId> articleIDs);
        IEnumerable<TNativeObject> LoadBy(IEnumerable<ModelledArticleKey> externalKeys);
    }
}
