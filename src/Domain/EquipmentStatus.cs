namespace Domain
{
    /// <summary>
    /// Whether and how a room has an equipment list of a kind: the type column of
    /// room_equipment_type, 0 when the room has no such list.
    /// </summary>
    public enum EquipmentStatus
    {
        NoEquipmentList = 0,
        Unique = 1,
        FromTemplate = 2,
    }
}
