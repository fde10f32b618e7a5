using System.Linq;
using System.Security.Principal;

namespace Frontend.Infrastructure
{
    public sealed class WindowsUserIdentity : IIdentity
    {
        public bool CanClaimAdministratorPrivilege()
        {
            using (var identity = WindowsIdentity.GetCurrent())
            {
                // An elevated administrator holds the role; a non-elevated one (UAC) still carries
                // the Administrators group in its token's groups.
                var administrators = new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null);
                return new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator)
                       || (identity.Groups?.Any(group => group.Equals(administrators)) ?? false);
            }
        }
    }
}
