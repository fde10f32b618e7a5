using Domain;

namespace Desktop.Common.Commands.StaticRules
{
    /// <summary>The user may at least write rooms.</summary>
    public sealed class HasAtLeastWriteRoomPermission : PermissionLevelCheck
    {
        public HasAtLeastWriteRoomPermission(IUserPermission userPermission)
            : base(userPermission, user => user.RoomRights, level => level.HasWritePermission())
        {
        }
    }
}
