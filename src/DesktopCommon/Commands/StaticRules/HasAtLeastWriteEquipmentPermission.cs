using Domain;

namespace Desktop.Common.Commands.StaticRules
{
    /// <summary>The user may at least write equipment.</summary>
    public sealed class HasAtLeastWriteEquipmentPermission : PermissionLevelCheck
    {
        public HasAtLeastWriteEquipmentPermission(IUserPermission userPermission)
            : base(userPermission, user => user.EquipmentRights, level => level.HasWritePermission())
        {
        }
    }
}
