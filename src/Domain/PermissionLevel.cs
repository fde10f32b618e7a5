namespace Domain
{
    /// <summary>
    /// A user's rights in one module; a lower value grants more (the legacy code compares the
    /// numbers). Several names stand for the same level.
    /// </summary>
    public enum PermissionLevel
    {
        FullAccess = 1,
        Full = FullAccess,
        FULL_ACCESS = FullAccess,

        Write = 2,
        ReadWrite = Write,
        READ_WRITE = Write,
        Edit = Write,
        permWrite = Write,
        PL_MODIFY = Write,

        Limited = 3,
        RESTRICTED_ACCESS = Limited,

        Read = 4,
        READ = Read,

        None = 5,
    }

    public static class PermissionLevelExtensions
    {
        public static bool HasWritePermission(this PermissionLevel level)
        {
            return level >= PermissionLevel.FullAccess && level <= PermissionLevel.Write;
        }

        public static bool HasLimitedPermission(this PermissionLevel level)
        {
            return level >= PermissionLevel.FullAccess && level <= PermissionLevel.Limited;
        }

        public static bool HasReadPermission(this PermissionLevel level)
        {
            return level >= PermissionLevel.FullAccess && level <= PermissionLevel.Read;
        }
    }
}
