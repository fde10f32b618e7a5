/*
 * Pairs a modelled system with a planned system. MatchInScope skips a side when it is null.
 */
using Integration.Concepts.Components.DataModel;

namespace Integration.Concepts.Components.Matching
{
    public sealed class SystemModelledVsPlanned
    {
        public IModelledSystem Modelled { get; set; }
        public IPlannedSystem Planned { get; set; }
    }
}
