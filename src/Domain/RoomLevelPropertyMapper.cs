using Infrastructure.ORM.Property.Mapper;

namespace Domain
{
    /// <summary>
    /// The property mapper of the room levels (the function structure). It offers all their
    /// database attributes; its placement key names the function programme's flags shown on
    /// room levels.
    /// </summary>
    public class RoomLevelPropertyMapper : ItemPropertyMapper<RoomLevel>
    {
        /// <summary>
        /// The placement of function programme flags shown on every room level; a flag shown only
        /// on the levels of one depth has this key followed by "_" and the depth.
        /// </summary>
        public const string DynGuiPlacementKey = "room_level";

        public RoomLevelPropertyMapper(IItemPropertyMapperFactory mapperFactory)
            : base(mapperFactory)
        {
        }
    }
}
