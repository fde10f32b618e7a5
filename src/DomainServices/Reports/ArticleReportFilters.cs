namespace Domain.Services.Reports
{
    /// <summary>Which filter controls an article report shows.</summary>
    public class ArticleReportFilters
    {
        public bool HasArticleFilter { get; set; }

        public bool HasArticleLevelFilter { get; set; }
    }
}
