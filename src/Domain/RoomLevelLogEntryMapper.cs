using Infrastructure;
using Infrastructure.ORM;

namespace Domain
{
    /// <summary>Maps the change history rows of RoomLevel items (log_room_function_structure).</summary>
    public class RoomLevelLogEntryMapper : DbItemMapper<RoomLevelLogEntry>
    {
        public RoomLevelLogEntryMapper()
            : base(new RoomLevelLogEntryMapperBuilder())
        {
        }

        private sealed class RoomLevelLogEntryMapperBuilder : LogEntryMapperBuilderBase<RoomLevelLogEntry>
        {
            public RoomLevelLogEntryMapperBuilder()
                : base("log_room_function_structure")
            {
            }

            protected override void BuildLoggedItem()
            {
                BelongsTo<RoomLevel>("room_function_structure").BindTo(x => x.RoomLevel).AsReadOnly();
            }
        }
    }
}
