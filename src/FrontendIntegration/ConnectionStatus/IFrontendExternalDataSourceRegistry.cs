using System.Threading;
using System.Threading.Tasks;
using Frontend.Integration.ExternalDataSources;
using Integration.Concepts.ExternalDataSources;

namespace Frontend.Integration.ConnectionStatus
{
    /// <summary>
    /// The registry as the client's views and commands see it: the current source with its
    /// features, and a refresh after a command has connected or disconnected a source.
    /// </summary>
    public interface IFrontendExternalDataSourceRegistry : IExternalDataSourceRegistry
    {
        /// <summary>
        /// The connected source (null when none is); <see cref="ExternalDataSourceFeatureExtensions.SupportsFeature"/>
        /// tells what it can do.
        /// </summary>
        IExternalDataSource GetCurrentDataSource();

        /// <summary>
        /// Tells the listeners of <see cref="global::Integration.Concepts.ConnectionStatus.IExternalDataSourceRegistry.ConnectionChanged"/>
        /// to look at the connection again.
        /// </summary>
        Task RefreshAsync(CancellationToken cancellationToken);
    }
}
