using System.Collections.Generic;
using Infrastructure.ORM;
using Infrastructure.ORM.Persistence;
using Infrastructure.Units;
using Integration.Concepts.Model;
using Integration.Concepts.Syncing;

namespace Integration.Ifc
{
    /// <summary>
    /// Moves the values of an attribute configuration between database items and the elements of
    /// the connected IFC model (035's ORM-backed sync manager, with the call form the IFC syncs use).
    /// </summary>
    public class IfcSyncManager<TExternalElement, TDbItem> : SyncManager<TExternalElement, TDbItem>
        where TExternalElement : IExternalItem
        where TDbItem : DbParametricItem, new()
    {
        public IfcSyncManager(ISyncManagerFailureHandler syncManagerFailureHandler, IUnitPreferences unitPreferences, IDbItemPersisterFactory persisterFactory)
            : base(syncManagerFailureHandler, unitPreferences, persisterFactory)
        {
        }

        /// <summary>
        /// Syncs a database item with its model element(s); updateExternalItem tells whether the
        /// model's values are written too.
        /// </summary>
        public bool SyncItemData(TDbItem galtenixItem, IExternalItem externalItem = null, IEnumerable<IExternalItem> externalItems = null,
            bool shouldUpdateGaltenixItem = false, bool updateExternalItem = true)
        {
            return this.SyncItemData(galtenixItem, externalItem, externalItems, shouldUpdateGaltenixItem, updateExternalItem, false, false);
        }
    }
}
