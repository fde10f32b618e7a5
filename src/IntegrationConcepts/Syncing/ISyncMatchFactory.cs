using Infrastructure.ORM;
using Integration.Concepts.Model;

namespace Integration.Concepts.Syncing
{
    /// <summary>
    /// Gives the sync manager for one kind of item, set to an attribute configuration, so that
    /// it can match and sync the items by that configuration's key.
    /// </summary>
    public interface ISyncMatchFactory
    {
        ISyncManager<TExternalElement, TDbItem> GetSyncManager<TExternalElement, TDbItem>(IAttributeConfiguration configuration)
            where TExternalElement : IExternalItem
            where TDbItem : IParametricItem;
    }
}
