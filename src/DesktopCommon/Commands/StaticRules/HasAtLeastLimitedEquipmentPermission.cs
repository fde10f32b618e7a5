using Domain;

namespace Desktop.Common.Commands.StaticRules
{
    /// <summary>The user has at least limited rights on equipment.</summary>
    public sealed class HasAtLeastLimitedEquipmentPermission : PermissionLevelCheck
    {
        public HasAtLeastLimitedEquipmentPermission(IUserPermission userPermission)
            : base(userPermission, user => user.EquipmentRights, level => level.HasLimitedPermission())
        {
        }
    }
}
