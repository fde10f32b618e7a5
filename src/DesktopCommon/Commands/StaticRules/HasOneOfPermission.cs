using System.Collections.Generic;
using System.Linq;

namespace Desktop.Common.Commands.StaticRules
{
    /// <summary>Met when any one of the given checks is met.</summary>
    public sealed class HasOneOfPermission : IStaticPermissionCheck
    {
        private readonly IReadOnlyList<IStaticPermissionCheck> checks;

        public HasOneOfPermission(IEnumerable<IStaticPermissionCheck> checks)
        {
            this.checks = checks.ToList();
        }

        public HasOneOfPermission(params IStaticPermissionCheck[] checks)
            : this((IEnumerable<IStaticPermissionCheck>)checks)
        {
        }

        public bool IsFulfilled() => checks.Any(check => check.IsFulfilled());
    }
}
