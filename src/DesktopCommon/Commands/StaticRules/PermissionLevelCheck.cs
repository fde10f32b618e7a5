using System;
using Domain;

namespace Desktop.Common.Commands.StaticRules
{
    /// <summary>A check of one of the user's permission levels (rooms, equipment, systems).</summary>
    public abstract class PermissionLevelCheck : IStaticPermissionCheck
    {
        private readonly Func<IUserPermission, PermissionLevel> level;
        private readonly Func<PermissionLevel, bool> isEnough;

        protected PermissionLevelCheck(IUserPermission userPermission, Func<IUserPermission, PermissionLevel> level, Func<PermissionLevel, bool> isEnough)
        {
            UserPermission = userPermission;
            this.level = level;
            this.isEnough = isEnough;
        }

        protected IUserPermission UserPermission { get; }

        public bool IsFulfilled() => UserPermission != null && isEnough(level(UserPermission));
    }
}
