namespace Domain
{
    /// <summary>An item that tells whether a user may read it and whether it is read-only for him.</summary>
    public interface IPermissionCheck
    {
        bool HasReadPermission(IUserPermission user);

        bool IsReadOnly(IUserPermission user);
    }
}
