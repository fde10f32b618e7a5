using Domain;

namespace Desktop.Common.Commands.StaticRules
{
    /// <summary>The user may at least read rooms.</summary>
    public sealed class HasAtLeastReadRoomPermission : PermissionLevelCheck
    {
        public HasAtLeastReadRoomPermission(IUserPermission userPermission)
            : base(userPermission, user => user.RoomRights, level => level.HasReadPermission())
        {
        }
    }
}
