namespace Domain
{
    /// <summary>A change history row of one System.</summary>
    public class SystemLogEntry : LogEntryBase
    {
        public System System { get; set; }
    }
}
