/*
 * Exposes the current external data source, all known sources, a connection flag and an event
 * raised on connection changes.
 */
using System.Collections.Generic;
using Frontend.Infrastructure.Notification;
using Integration.Concepts.ExternalDataSources;

namespace Integration.Concepts.ConnectionStatus
{
	public interface IExternalDataSourceRegistry
	{
		WeakEvent ConnectionChanged { get; set; }
		bool IsConnected { get; }
		IExternalDataSource GetCurrent();
		IEnumerable<IExternalDataSource> GetAvailableDataSources();
	}
}
