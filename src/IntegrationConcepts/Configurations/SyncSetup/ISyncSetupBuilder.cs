/*
 * Declares a contract that lists all existing sync setups and creates new ones.
 */
using System.Collections.Generic;

namespace Integration.Concepts.Configurations.SyncSetup
{
    public interface ISyncSetupBuilder
    {
        IEnumerable<SyncSetup> GetAllSyncSetups();
        SyncSetup CreateNewSyncSetup();
    }
}
