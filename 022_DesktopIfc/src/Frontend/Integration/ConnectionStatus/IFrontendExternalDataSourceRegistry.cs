using System.Threading;
using System.Threading.Tasks;
using Integration.Concepts.ConnectionStatus;
using Integration.Concepts.ExternalDataSources;

namespace Frontend.Integration.ConnectionStatus
{
	/// <summary>
	/// The client's view of the external data source registry: the connected source under the name
	/// the desktop commands use, and a refresh after a command has connected or disconnected one.
	/// </summary>
	public interface IFrontendExternalDataSourceRegistry : IExternalDataSourceRegistry
	{
		IExternalDataSource GetCurrentDataSource();

		Task RefreshAsync(CancellationToken cancellationToken);
	}
}
