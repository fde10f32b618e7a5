namespace Desktop.Common.Occurrences.ExternalComparison
{
    /// <summary>
    /// The occurrence match list pane of the article perspective. The IFC viewer compares the
    /// focused pane's type with it. Its base (<c>OccurrenceMatchListPaneViewModelBase</c>) and rows
    /// are in, but nothing gives the base its rows: no class implements
    /// <c>IOccurrenceMatchResultRowViewModelProvider</c>, and the matcher such a provider would ask
    /// (035 <c>ExternalOccurrenceMatcher</c>) is out of the build, so nothing makes this pane yet.
    /// </summary>
    public class OccurrenceMatchListInArticlePerspectivePaneViewModel
    {
    }
}
