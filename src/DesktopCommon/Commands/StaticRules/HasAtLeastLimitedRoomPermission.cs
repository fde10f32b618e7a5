using Domain;

namespace Desktop.Common.Commands.StaticRules
{
    /// <summary>The user has at least limited rights on rooms.</summary>
    public sealed class HasAtLeastLimitedRoomPermission : PermissionLevelCheck
    {
        public HasAtLeastLimitedRoomPermission(IUserPermission userPermission)
            : base(userPermission, user => user.RoomRights, level => level.HasLimitedPermission())
        {
        }
    }
}
