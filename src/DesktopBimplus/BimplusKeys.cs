using RegistryKey = Frontend.Infrastructure.Registry.Registry.Key;

namespace Desktop.Bimplus
{
    /// <summary>
    /// The registry values of the Bimplus login: the Bimplus user name last used, one value for
    /// each galtenix user.
    /// </summary>
    public static class BimplusKeys
    {
        public static RegistryKey BimplusUsername(string galtenixUsername) => new RegistryKey("BimplusUsername_" + galtenixUsername);
    }
}
