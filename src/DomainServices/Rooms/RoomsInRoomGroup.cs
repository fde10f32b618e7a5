using System.Collections.Generic;

namespace Domain.Services.Rooms
{
    /// <summary>The rooms that belong to one room group.</summary>
    public class RoomsInRoomGroup
    {
        private readonly List<Room> rooms = new List<Room>();

        public RoomsInRoomGroup(int roomGroupId)
        {
            RoomGroupId = roomGroupId;
        }

        public int RoomGroupId { get; }

        public IReadOnlyList<Room> Rooms => rooms;

        public void AddRoom(Room room)
        {
            rooms.Add(room);
        }
    }
}
