/*
 * Declares a matcher that pairs domain occurrences with external occurrences for a named data
 * source and attribute configuration.
 */
namespace Integration.Ifc
{
using Integration.Concepts;
using Integration.Concepts.ExternalDataSources.Occurrences;
using System.Collections.Generic;

    public interface IIfcOccurrenceMatcher
    {
        string ExternalDataSourceName { get; }
        IAttributeConfiguration AttributeConfiguration { get; }

        ISyncMatchResult<IExternalOccurrence, Domain.Occurrence> GetMatchResult(IEnumerable<Domain.Occurrence> occurrences);
    }
}
