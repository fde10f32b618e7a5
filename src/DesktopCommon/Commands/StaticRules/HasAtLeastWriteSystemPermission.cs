using Domain;

namespace Desktop.Common.Commands.StaticRules
{
    /// <summary>The user may at least write systems.</summary>
    public sealed class HasAtLeastWriteSystemPermission : PermissionLevelCheck
    {
        public HasAtLeastWriteSystemPermission(IUserPermission userPermission)
            : base(userPermission, user => user.SystemRights, level => level.HasWritePermission())
        {
        }
    }
}
