using Infrastructure.Framework.UserPrivileges;
using Infrastructure.Repository;
using Infrastructure.Syntax;
using Integration.Components.Concepts;

namespace Integration.Components.Matching
{
    /// <summary>
    /// Pairs one modelled system with the planned system linked to it.
    /// </summary>
    public sealed class SystemModelledVsPlanned
    {
        public IModelledSystem Modelled { get; set; }
        public IPlannedSystem Planned { get; set; }
    }
}
