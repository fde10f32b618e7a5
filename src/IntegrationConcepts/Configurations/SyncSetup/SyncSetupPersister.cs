/*
 * Saves and deletes SyncSetup and SyncSetupOption entities through the ORM persister for each
 * type. After a successful write it clears the item cache for that type only, so cached reads
 * reload from the database. A failed write leaves the cache untouched and returns false.
 * ClearCache drops both types' cached items without writing anything.
 */
using Domain;
using Infrastructure.ORM.Persistence;

namespace Integration.Concepts.Configurations.SyncSetup
{
    public class SyncSetupPersister : ISyncSetupPersister
    {
        private readonly IDbItemPersisterFactory persisterFactory;
        private readonly IItemCache itemCache;

        public SyncSetupPersister(IDbItemPersisterFactory persisterFactory, IItemCache itemCache)
        {
            this.persisterFactory = persisterFactory;
            this.itemCache = itemCache;
        }

        public bool Delete(SyncSetup setup)
        {
            bool success = persisterFactory.Get<SyncSetup>().Delete(setup);
            // On a failed delete the cache is kept, because nothing in the database changed.
            if (success)
                itemCache.ClearCache<SyncSetup>();
            return success;
        }

        public bool Save(SyncSetup setup)
        {
            bool success = persisterFactory.Get<SyncSetup>().Save(setup);
            if (success)
                itemCache.ClearCache<SyncSetup>();
            return success;
        }

        public bool Save(SyncSetupOption syncSetupOption)
        {
            bool success = persisterFactory.Get<SyncSetupOption>().Save(syncSetupOption);
            // Only the option cache is cleared, so SyncSetup entries cached with their options are
            // not refreshed by this call.
            if (success)
                itemCache.ClearCache<SyncSetupOption>();
            return success;
        }

        public bool Delete(SyncSetupOption syncSetupOption)
        {
            bool success = persisterFactory.Get<SyncSetupOption>().Delete(syncSetupOption);
            if (success)
                itemCache.ClearCache<SyncSetupOption>();
            return success;
        }
        /// <summary>
        /// Clears both types regardless of any write, for callers that change the tables some other
        /// way.
        /// </summary>
        public void ClearCache()
        {
            itemCache.ClearCache<SyncSetup>();
            itemCache.ClearCache<SyncSetupOption>();
        }
    }
}
