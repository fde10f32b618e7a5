namespace Domain
{
    using Infrastructure.ORM;

    /// <summary>
    /// Log entry base mapper.
    /// </summary>
    public static class LogEntryBaseMapper
    {
        /// <summary>
        /// Identifier of the action field in log entries.
        /// </summary>
        public const string ActionFieldStringId = "action_field";
    }
}
