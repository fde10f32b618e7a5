using Infrastructure;
using Infrastructure.ORM;

namespace Domain
{
    /// <summary>Maps the change history rows of RoomTemplate items (log_standard_room).</summary>
    public class RoomTemplateLogEntryMapper : DbItemMapper<RoomTemplateLogEntry>
    {
        public RoomTemplateLogEntryMapper()
            : base(new RoomTemplateLogEntryMapperBuilder())
        {
        }

        private sealed class RoomTemplateLogEntryMapperBuilder : LogEntryMapperBuilderBase<RoomTemplateLogEntry>
        {
            public RoomTemplateLogEntryMapperBuilder()
                : base("log_standard_room")
            {
            }

            protected override void BuildLoggedItem()
            {
                BelongsTo<RoomTemplate>("standard_room").BindTo(x => x.RoomTemplate).AsReadOnly();
            }
        }
    }
}
