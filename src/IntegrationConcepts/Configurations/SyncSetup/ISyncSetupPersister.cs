/*
 * Declares persistence for sync setups and their options. Each save or delete returns a bool, and
 * a separate call clears the cache.
 */
namespace Integration.Concepts.Configurations.SyncSetup
{
    public interface ISyncSetupPersister
    {
        bool Delete(SyncSetup setup);
        bool Save(SyncSetup setup);
        bool Delete(SyncSetupOption syncSetupOption);
        bool Save(SyncSetupOption syncSetupOption);
        void ClearCache();
    }
}
