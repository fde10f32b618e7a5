using Domain;

namespace Desktop.Common.Commands.StaticRules
{
    /// <summary>The user may at least read items (the articles of the technical database).</summary>
    public sealed class HasAtLeastReadItemPermission : PermissionLevelCheck
    {
        public HasAtLeastReadItemPermission(IUserPermission userPermission)
            : base(userPermission, user => user.TdbRights, level => level.HasReadPermission())
        {
        }
    }
}
