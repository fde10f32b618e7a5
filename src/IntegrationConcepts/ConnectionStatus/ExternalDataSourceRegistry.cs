/*
 * Tracks which one of the injected external data sources is connected and relays their connection
 * changes through a single weak event. The constructor subscribes to every source's
 * ConnectionChanged and takes the first already-connected source as current. On each source change
 * it checks that at most one source is connected, then sets or clears the current source before
 * firing its own ConnectionChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infrastructure.Extensions;
using Infrastructure.Framework.Execution;
using Frontend.Infrastructure.Notification;
using Infrastructure.TypeDiscovery;
using Integration.Concepts.ExternalDataSources;

namespace Integration.Concepts.ConnectionStatus
{
	[Singleton]
	public sealed class ExternalDataSourceRegistry : IExternalDataSourceRegistry
	{
		private readonly IReadOnlyCollection<IExternalDataSource> externalDataSources;
		private IExternalDataSource currentExternalDataSource;

		public ExternalDataSourceRegistry(IInstancesOf<IExternalDataSource> externalDataSources)
		{
			ConnectionChanged = new WeakEvent();

			this.externalDataSources = externalDataSources.CopyList();

			// register to receive notifications that the status of one of the data sources has changed
			foreach (IExternalDataSource dataSource in this.externalDataSources)
			{
				dataSource.ConnectionChanged += DataSourceConnectionChanged;
			}

			// Stays null when no source is connected at startup.
			currentExternalDataSource = this.externalDataSources.FirstOrDefault(dataSource => dataSource.IsConnected);
		}

		public WeakEvent ConnectionChanged { get; set; }

		public bool IsConnected
		{
			get { return currentExternalDataSource != null && currentExternalDataSource.IsConnected; }
		}

		/// <summary>
		/// Returns null when no source is connected; it throws only when a current source exists
		/// but has since disconnected.
		/// </summary>
		public IExternalDataSource GetCurrent()
		{
			ThrowIfCurrentDataSourceIsDisconnected();
			return currentExternalDataSource;
		}

		public IEnumerable<IExternalDataSource> GetAvailableDataSources()
		{
			return externalDataSources;
		}

		private void DataSourceConnectionChanged(IExternalDataSource externalDataSource)
		{
			// The check runs before the current source is replaced. With two sources connected,
			// the exception leaves the handler and neither the current source nor
			// ConnectionChanged is touched.
			ThrowIfConnectedToMultipleDataSources();
			// The source that raised the change becomes current if it is connected; otherwise
			// current is cleared.
			currentExternalDataSource = externalDataSource.IsConnected ? externalDataSource : null;
			ConnectionChanged.Fire();
		}

		private void ThrowIfConnectedToMultipleDataSources()
		{
			if (externalDataSources.Count(dataSource => dataSource.IsConnected) > 1)
			{
				throw new NotSupportedException("Cannot connect to more than one external data source at a time.");
			}
		}

		private void ThrowIfCurrentDataSourceIsDisconnected()
		{
			if (currentExternalDataSource != null && !currentExternalDataSource.IsConnected)
				throw new InvalidOperationException("The external data source is disconnected");
		}
	}
}
