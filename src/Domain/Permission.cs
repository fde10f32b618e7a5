namespace Domain
{
    /// <summary>Single permissions a user is checked for with IUserPermission.Has.</summary>
    public enum Permission
    {
        IsAdmin,
        ItemWrite,
        ItemCanSeePrice,
        RoomWrite,
        TdbRead,
        TenderRead,
        ConsignationRead,
    }
}
