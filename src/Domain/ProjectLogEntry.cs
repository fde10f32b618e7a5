namespace Domain
{
    /// <summary>A change history row of one ProjectEntity.</summary>
    public class ProjectLogEntry : LogEntryBase
    {
        public ProjectEntity ProjectEntity { get; set; }
    }
}
