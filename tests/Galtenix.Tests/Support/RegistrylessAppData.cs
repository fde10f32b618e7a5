using Frontend.Infrastructure.Preferences;
using Infrastructure.Data;
using Torvoza.Galtenix.Classes;
using User = Domain.User;

namespace Galtenix.Tests.Support;

/// <summary>
/// The client's application data on a machine whose Windows registry (the user's preference keys) is empty and
/// absent here: a preference comes from the database preferences, else its default.
/// </summary>
internal sealed class RegistrylessAppData : AppData, IUserPreferenceService
{
    public RegistrylessAppData(ISqlExecuter executer, User user) : base(executer, "localhost", "galtenix_test", user)
    {
    }

    object IUserPreferenceService.GetPreference(string key, object defaultValue) => GetDatabasePreference(key, defaultValue);
}
