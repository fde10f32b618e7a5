/*
 * Reads model occurrences for an article or a room through the occurrence handler of the current
 * external data source. The source is taken from the registry at construction and replaced on each
 * registry connection change, becoming null when the registry is disconnected, so calls made then
 * throw InvalidOperationException from the connection guard.
 */
using System.Collections.Generic;
using Domain;
using Infrastructure.Extensions;
using Integration.Concepts.ConnectionStatus;
using Integration.Concepts.ExternalDataSources.Articles;
using Integration.Concepts.ExternalDataSources.Rooms;

namespace Integration.Concepts.ExternalDataSources.Occurrences
{
    internal sealed class ExternalOccurrenceProvider : IExternalOccurrenceProvider
    {
        private readonly IExternalDataSourceRegistry dataDataSourceRegistry;
        /// <summary>
        /// Not readonly because the connection-changed handler replaces it.
        /// </summary>
        private IExternalDataSource currentExternalDataSource;

        public ExternalOccurrenceProvider(IExternalDataSourceRegistry dataDataSourceRegistry)
        {
            this.dataDataSourceRegistry = dataDataSourceRegistry;
            // The subscription keeps the cached source in step with the registry for the
            // provider's lifetime.
            this.dataDataSourceRegistry.ConnectionChanged += ExternalDataSourceRegistryConnectionChanged;
            dataDataSourceRegistry.ThrowIfNull(nameof(dataDataSourceRegistry));
            currentExternalDataSource = dataDataSourceRegistry.GetCurrent();
        }

        public IEnumerable<IInstanceGroupedForType> GetOccurrences(IExternalArticle externalArticle)
        {
            currentExternalDataSource.ThrowIfNotConnectedToExternalDataSource();
            // The handler returned for occurrences is cast to IExternalOccurrenceHandler, which
            // exposes the per-article and per-room lookups; a handler of another type would throw
            // InvalidCastException.
            return ((IExternalOccurrenceHandler)currentExternalDataSource.GetObjectHandler<Occurrence, IExternalOccurrence>()).GetExternalOccurrencesFor(externalArticle);
        }

        public IEnumerable<IInstanceGroupedForType> GetOccurrences(IExternalRoom externalRoom)
        {
            currentExternalDataSource.ThrowIfNotConnectedToExternalDataSource();
            return ((IExternalOccurrenceHandler)currentExternalDataSource.GetObjectHandler<Occurrence, IExternalOccurrence>()).GetExternalOccurrencesFor(externalRoom);
        }

        private void ExternalDataSourceRegistryConnectionChanged()
        {
            // Called on every connection change, so the cached source never points at a source the
            // registry reports as disconnected.
            currentExternalDataSource = dataDataSourceRegistry.IsConnected ? dataDataSourceRegistry.GetCurrent() : null;
        }
    }
}
