using Infrastructure.ORM;

namespace Domain
{
    /// <summary>The name drawn for a room name and description (table room_drawing_name).</summary>
    public class RoomDrawingName : DbParametricItem
    {
    }
}
