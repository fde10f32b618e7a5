using Desktop.Common.MainViews;
using Infrastructure.TypeDiscovery;

namespace Galtenix.Client.MainViews
{
    /// <summary>
    /// Adds the main views the current user may see to the module manager, after the login.
    /// </summary>
    public sealed class ModuleRegistration
    {
        private readonly IModuleManager moduleManager;
        private readonly IInstancesOf<IViewConfiguration> configurations;
        private readonly ITypeDiscoverer discoverer;

        public ModuleRegistration(IModuleManager moduleManager, IInstancesOf<IViewConfiguration> configurations, ITypeDiscoverer discoverer)
        {
            this.moduleManager = moduleManager;
            this.configurations = configurations;
            this.discoverer = discoverer;
        }

        public void RegisterModules()
        {
            new ViewRegistration(moduleManager, configurations, discoverer).RegisterPerspectives();
        }
    }
}
