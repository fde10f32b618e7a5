/*
 * Resolves the current external data source once, at construction, and keeps its name and its
 * occurrence handler; attribute configuration and occurrence matching are then passed straight to
 * that handler. Construction throws when the source or its handler is null.
 */
using Frontend.Integration.ExternalDataSources;
using Concepts = Integration.Concepts;
using Infrastructure.Extensions;
using Integration.Ifc;

namespace Desktop.Ifc
{
	public class IfcOccurrenceMatcher : IIfcOccurrenceMatcher
	{
		private readonly Concepts.ExternalDataSources.IExternalObjectHandler<Domain.Occurrence, Concepts.ExternalDataSources.Occurrences.IExternalOccurrence> ifcHandler;

		public IfcOccurrenceMatcher(IExternalDataSourceRegistry externalDataSourceProvider)
		{
			// Read only here, so a later change of the current source does not reach this
			// instance.
			var externalDataSource = externalDataSourceProvider.GetCurrent();
			externalDataSource.ThrowIfNull(nameof(externalDataSource));

			ExternalDataSourceName = externalDataSource.Name;

			ifcHandler = externalDataSource.GetObjectHandler<Domain.Occurrence, Concepts.ExternalDataSources.Occurrences.IExternalOccurrence>();

			ifcHandler.ThrowIfNull(nameof(ifcHandler));
		}

		public string ExternalDataSourceName { get; }
		public Concepts.IAttributeConfiguration AttributeConfiguration => ifcHandler.AttributeConfiguration;
		public Concepts.ISyncMatchResult<Concepts.ExternalDataSources.Occurrences.IExternalOccurrence, Domain.Occurrence> GetMatchResult(System.Collections.Generic.IEnumerable<Domain.Occurrence> occurrences) => ifcHandler.GetMatchResult(occurrences);
	}
}
