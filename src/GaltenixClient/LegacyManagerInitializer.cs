using Torvoza.Galtenix.Classes;

namespace Galtenix.Client
{
    /// <summary>
    /// Starts the legacy (VO) layer for the logged-in project: the VO library's init procedures,
    /// the VO start-up and X# runtime settings (as WpfAppController.InitProjectWindow applies
    /// them), and the project's managers, as the legacy application controller
    /// (WpfAppController.InitManagers) gives them after its own login.
    /// </summary>
    public sealed class LegacyManagerInitializer
    {
        public void InitializeManagers()
        {
            global::Module1.RunInitProcs();
            GALTENIX.WpfAppController.InitLegacyRuntime();
            GALTENIX.WpfAppController.InitLegacyManagers((Project)ProjectBase.CurrentInstance);
        }
    }
}
