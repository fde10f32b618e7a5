using Infrastructure;
using Infrastructure.ORM;

namespace Domain
{
    /// <summary>Maps the change history rows of Room items (log_room).</summary>
    public class RoomLogEntryMapper : DbItemMapper<RoomLogEntry>
    {
        public RoomLogEntryMapper()
            : base(new RoomLogEntryMapperBuilder())
        {
        }

        private sealed class RoomLogEntryMapperBuilder : LogEntryMapperBuilderBase<RoomLogEntry>
        {
            public RoomLogEntryMapperBuilder()
                : base("log_room")
            {
            }

            protected override void BuildLoggedItem()
            {
                BelongsTo<Room>("room").BindTo(x => x.Room).AsReadOnly();
            }
        }
    }
}
