namespace Desktop.Common.Events
{
    /// <summary>
    /// The tab a room dialog opens on.
    /// </summary>
    public enum RoomDialogTabType
    {
        GeneralInformation,
        EquipmentList,
        EquipmentTypeList,
    }
}
