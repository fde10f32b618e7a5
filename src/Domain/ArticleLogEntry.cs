namespace Domain
{
    /// <summary>A change history row of one Article.</summary>
    public class ArticleLogEntry : LogEntryBase
    {
        public Article Article { get; set; }
    }
}
