using System.Collections.Generic;

namespace Domain
{
    /// <summary>
    /// What the signed-in user may do: a permission level per module, the admin flag, single
    /// permissions and the flags a restricted data-sheet user may edit.
    /// </summary>
    public interface IUserPermission
    {
        bool IsAdmin { get; }

        bool IsAddonAdmin { get; }

        PermissionLevel RoomRights { get; }

        PermissionLevel EquipmentRights { get; }

        PermissionLevel SystemRights { get; }

        PermissionLevel TenderRights { get; }

        PermissionLevel ConsignationRights { get; }

        PermissionLevel TdbRights { get; }

        PermissionLevel ModelStoreRights { get; }

        /// <summary>Whether only the flags in RdsFlags of a room data sheet may be edited.</summary>
        bool IsRDSFlagRestricted { get; }

        IList<string> RdsFlags { get; }

        IList<string> ArticleSpecificationFlags { get; }

        bool Has(Permission permission);
    }

    public static class UserPermissionExtensions
    {
        public static bool HasNot(this IUserPermission user, Permission permission)
        {
            return !user.Has(permission);
        }
    }
}
