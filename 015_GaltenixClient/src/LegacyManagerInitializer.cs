using Torvoza.Galtenix.Classes;

namespace Galtenix.Client
{
    /// <summary>
    /// Gives the logged-in project the managers of the legacy (VO) layer, as the legacy
    /// application controller (WpfAppController.InitManagers) does after its own login.
    /// </summary>
    public sealed class LegacyManagerInitializer
    {
        public void InitializeManagers()
        {
            GALTENIX.WpfAppController.InitLegacyManagers((Project)ProjectBase.CurrentInstance);
        }
    }
}
