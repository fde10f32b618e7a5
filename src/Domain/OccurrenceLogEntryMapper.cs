using Infrastructure;
using Infrastructure.ORM;

namespace Domain
{
    /// <summary>Maps the change history rows of Occurrence items (log_occurrence).</summary>
    public class OccurrenceLogEntryMapper : DbItemMapper<OccurrenceLogEntry>
    {
        public OccurrenceLogEntryMapper()
            : base(new OccurrenceLogEntryMapperBuilder())
        {
        }

        private sealed class OccurrenceLogEntryMapperBuilder : LogEntryMapperBuilderBase<OccurrenceLogEntry>
        {
            public OccurrenceLogEntryMapperBuilder()
                : base("log_occurrence")
            {
            }

            protected override void BuildLoggedItem()
            {
                BelongsTo<Occurrence>("occurrence_id").BindTo(x => x.Occurrence).AsReadOnly();
            }
        }
    }
}
