using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Frontend.Infrastructure.Notification;
using Integration.Concepts.ExternalDataSources;
using ConceptsRegistry = Integration.Concepts.ConnectionStatus.IExternalDataSourceRegistry;

namespace Frontend.Integration.ConnectionStatus
{
    /// <summary>
    /// The client's registry over the one registry of Integration.Concepts: the same sources, the
    /// same current source and the same ConnectionChanged event.
    /// </summary>
    public sealed class FrontendExternalDataSourceRegistry : IFrontendExternalDataSourceRegistry
    {
        private readonly ConceptsRegistry registry;

        public FrontendExternalDataSourceRegistry(ConceptsRegistry registry)
        {
            this.registry = registry;
        }

        public WeakEvent ConnectionChanged
        {
            get => registry.ConnectionChanged;
            set => registry.ConnectionChanged = value;
        }

        public bool IsConnected => registry.IsConnected;

        public IExternalDataSource GetCurrent() => registry.GetCurrent();

        public IEnumerable<IExternalDataSource> GetAvailableDataSources() => registry.GetAvailableDataSources();

        public IExternalDataSource GetCurrentDataSource() => registry.GetCurrent();

        public Task RefreshAsync(CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            ConnectionChanged.Fire();
            return Task.CompletedTask;
        }
    }
}
