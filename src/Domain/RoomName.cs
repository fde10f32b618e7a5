using Infrastructure.ORM;

namespace Domain
{
    /// <summary>A room name of the project's list of room names (table room_name).</summary>
    public class RoomName : DbParametricItem
    {
    }
}
