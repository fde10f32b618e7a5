/*
 * Holds one modelled system together with the planned system paired with it.
 */
using Infrastructure.Framework.UserPrivileges;
using Infrastructure.Repository;
using Infrastructure.Syntax;
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components.Matching
{
    public sealed class SystemModelledVsPlanned
    {
        public IModelledSystem Modelled { get; set; }
        public IPlannedSystem Planned { get; set; }
    }
}
