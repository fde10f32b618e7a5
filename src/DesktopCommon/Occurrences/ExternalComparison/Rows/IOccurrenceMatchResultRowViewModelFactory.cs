using Desktop.Common.Occurrences.ExternalComparison.Rows.RowImplementations;
using Desktop.Common.Perspective;
using Integration.Concepts.ExternalDataSources.MatchResult.ResultTypes;
using Integration.Concepts.ExternalDataSources.Occurrences;

namespace Desktop.Common.Occurrences.ExternalComparison.Rows
{
    /// <summary>
    /// Makes the comparison list's rows with their status: of a match result, of model instances
    /// only, of a planned occurrence only.
    /// </summary>
    public interface IOccurrenceMatchResultRowViewModelFactory
    {
        OccurrenceMatchResultRowViewModel CreateForPerspective(IOccurrenceMatchResult occurrenceMatchResult, ModuleType perspectiveType);

        ExternalOccurrencesOnlyRowViewModel CreateForPerspective(IInstanceGroupedForType instanceGroup, ModuleType perspectiveType);

        GaltenixOccurrencesOnlyRowViewModel CreateForPerspective(Domain.Occurrence occurrence, ModuleType perspectiveType);
    }
}
