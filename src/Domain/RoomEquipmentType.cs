namespace Domain
{
    /// <summary>An equipment list of a room: the room and the kind of list (table room_equipment_type).</summary>
    public class RoomEquipmentType
    {
        public RoomEquipmentType(Room room, EquipmentListType equipmentListType)
        {
            Room = room;
            EquipmentListType = equipmentListType;
        }

        public Room Room { get; }

        public EquipmentListType EquipmentListType { get; }
    }
}
