using System;
using Infrastructure.ORM;
using Infrastructure.ORM.Persistence;
using Infrastructure.Units;
using Integration.Concepts.Model;

namespace Integration.Concepts.Syncing
{
    /// <summary>
    /// The sync manager of database items that the ORM stores: values set on an item are written
    /// back through the item type's persister.
    /// </summary>
    public class SyncManager<TExternalElement, TDbItem> : SyncManagerBase<TExternalElement, TDbItem>
        where TExternalElement : IExternalItem
        where TDbItem : DbParametricItem, new()
    {
        private readonly IDbItemPersisterFactory persisterFactory;

        public SyncManager(ISyncManagerFailureHandler syncManagerFailureHandler, IUnitPreferences unitPreference, IDbItemPersisterFactory persisterFactory)
            : base(syncManagerFailureHandler, unitPreference)
        {
            this.persisterFactory = persisterFactory ?? throw new ArgumentNullException(nameof(persisterFactory));
        }

        protected override bool Save(TDbItem item)
        {
            return persisterFactory.Get<TDbItem>().Save(item);
        }

        /// <summary>
        /// The item types this manager serves carry no edit lock of their own: what the user may
        /// not write, the database refuses on save.
        /// </summary>
        protected override void CheckIfItemIsEditable(TDbItem item, FormattableString errorMessageIfNot)
        {
        }
    }
}
