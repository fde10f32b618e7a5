/*
 * Contract for writing one settings row to storage, returning whether it succeeded.
 */
using Torvoza.Galtenix.Settings.Model;

namespace Torvoza.Galtenix.Settings.Model.Persisters
{
    public interface IPersister
    {
        bool Persist(SettingsRow row);
    }
}
