/*
 * Guard extension that throws InvalidOperationException when a data source reference is null or
 * reports it is not connected, so callers test both conditions with one call.
 */
using System;

namespace Integration.Concepts.ExternalDataSources
{
    public static class ExternalDataSourceExtensions
    {
        public static void ThrowIfNotConnectedToExternalDataSource(this IExternalDataSource externalDataSource)
        {
            if (externalDataSource == null || !externalDataSource.IsConnected)
                throw new InvalidOperationException("Not connected to external data source");
        }
    }
}
