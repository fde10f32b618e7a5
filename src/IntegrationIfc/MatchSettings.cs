using Integration.Concepts;
using Integration.Concepts.ExternalDataSources.Occurrences;

namespace Integration.Ifc
{
    /// <summary>
    /// What an occurrence sync works on: the match of database occurrences with model elements, the
    /// configuration they were matched by and the data source's name.
    /// </summary>
    public class MatchSettings
    {
        public IAttributeConfiguration AttributeConfiguration { get; set; }

        public string ExternalDataSourceName { get; set; }

        public ISyncMatchResult<IExternalOccurrence, Domain.Occurrence> MatchResult { get; set; }
    }
}
