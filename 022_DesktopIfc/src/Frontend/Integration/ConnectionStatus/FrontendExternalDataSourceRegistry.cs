using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Frontend.Infrastructure.Notification;
using Integration.Concepts.ConnectionStatus;
using Integration.Concepts.ExternalDataSources;

namespace Frontend.Integration.ConnectionStatus
{
	/// <summary>
	/// The client's registry over the program's one <see cref="IExternalDataSourceRegistry"/>: both
	/// report the same source and the same connection event.
	/// </summary>
	public sealed class FrontendExternalDataSourceRegistry : IFrontendExternalDataSourceRegistry
	{
		private readonly IExternalDataSourceRegistry registry;

		public FrontendExternalDataSourceRegistry(IExternalDataSourceRegistry registry)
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

		public IExternalDataSource GetCurrentDataSource() => registry.GetCurrent();

		public IEnumerable<IExternalDataSource> GetAvailableDataSources() => registry.GetAvailableDataSources();

		/// <summary>
		/// Tells the listeners to read the connection state again, e.g. after a command connected
		/// or disconnected a source.
		/// </summary>
		public Task RefreshAsync(CancellationToken cancellationToken)
		{
			cancellationToken.ThrowIfCancellationRequested();
			registry.ConnectionChanged.Fire();
			return Task.CompletedTask;
		}
	}
}
