/*
 * Creates, saves and deletes room groups and room group types, each save or delete returning a
 * bool. It also reads the GetIfcClassications strings, the areas of room groups for a group type
 * id, and the rooms in each room group of a type.
 */
namespace Domain.Services.Rooms
{
    using global::System.Collections.Generic;

    public interface IRoomGroupService
    {
        RoomGroup Create(string name, RoomGroupType roomGroupParent);
        bool Save(RoomGroup roomGroup);
        bool Delete(RoomGroup roomGroup);

        RoomGroupType CreateGroupType(string name);
        bool Save(RoomGroupType roomGroupType);
        bool Delete(RoomGroupType roomGroupType);

        IEnumerable<string> GetIfcClassications();
        IEnumerable<RoomGroupAreas> GetRoomGroupAreas(int roomGroupTypeId);
        IEnumerable<RoomsInRoomGroup> GetRoomsInRoomGroups(RoomGroupType roomGroupType);
    }
}
