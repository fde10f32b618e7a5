using Domain;

namespace Desktop.Common.Commands.StaticRules
{
    /// <summary>The user may write items (articles).</summary>
    public sealed class HasAtLeastWriteItemPermission : IStaticPermissionCheck
    {
        private readonly IUserPermission userPermission;

        public HasAtLeastWriteItemPermission(IUserPermission userPermission)
        {
            this.userPermission = userPermission;
        }

        public bool IsFulfilled() => userPermission != null && userPermission.Has(Permission.ItemWrite);
    }
}
