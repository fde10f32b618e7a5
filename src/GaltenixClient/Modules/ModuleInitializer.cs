using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Frontend.Infrastructure.Initialization;
using Infrastructure.TypeDiscovery;

namespace Galtenix.Client.Modules
{
    /// <summary>
    /// Once the main window is up: initializes every module that waits for an outside
    /// initialization and is not initialized yet, one after the other, on the UI thread.
    /// </summary>
    public sealed class ModuleInitializer
    {
        private readonly IInstancesOf<INeedExternalInitialization> modules;

        public ModuleInitializer(IInstancesOf<INeedExternalInitialization> modules)
        {
            this.modules = modules;
        }

        public async Task InitializeAsync(CancellationToken cancellationToken)
        {
            foreach (var module in modules.Where(m => !m.IsInitialized).ToList())
            {
                cancellationToken.ThrowIfCancellationRequested();
                module.Initialize();
                // Lets the window draw and take input between two modules.
                await Task.Yield();
            }
        }
    }
}
