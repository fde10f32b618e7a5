namespace Desktop.Common.Occurrences.ExternalComparison
{
    /// <summary>
    /// The occurrence match list pane of the article perspective. The IFC viewer compares the
    /// focused pane's type with it; its base (<c>OccurrenceMatchListPaneViewModelBase</c>) and rows
    /// are out of the build (out-of-build.tsv), so nothing makes this pane yet.
    /// </summary>
    public class OccurrenceMatchListInArticlePerspectivePaneViewModel
    {
    }
}
