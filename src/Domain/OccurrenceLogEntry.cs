namespace Domain
{
    /// <summary>A change history row of one Occurrence.</summary>
    public class OccurrenceLogEntry : LogEntryBase
    {
        public Occurrence Occurrence { get; set; }
    }
}
