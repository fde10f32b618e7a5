using Infrastructure;
using Infrastructure.ORM;

namespace Domain
{
    /// <summary>Maps the change history rows of System items (log_system).</summary>
    public class SystemLogEntryMapper : DbItemMapper<SystemLogEntry>
    {
        public SystemLogEntryMapper()
            : base(new SystemLogEntryMapperBuilder())
        {
        }

        private sealed class SystemLogEntryMapperBuilder : LogEntryMapperBuilderBase<SystemLogEntry>
        {
            public SystemLogEntryMapperBuilder()
                : base("log_system")
            {
            }

            protected override void BuildLoggedItem()
            {
                BelongsTo<System>("system_id").BindTo(x => x.System).AsReadOnly();
            }
        }
    }
}
