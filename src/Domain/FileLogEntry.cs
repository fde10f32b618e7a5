namespace Domain
{
    /// <summary>A change history row of one FileMeta.</summary>
    public class FileLogEntry : LogEntryBase
    {
        public FileMeta File { get; set; }

        /// <summary>The revision of the file the change was made on.</summary>
        public int FileRevision { get; set; }
    }
}
