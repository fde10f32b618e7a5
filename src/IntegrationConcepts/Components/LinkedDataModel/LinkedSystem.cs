/*
 * Pairs a modelled system with a planned system and answers whether the pair is unknown, whether
 * each side exists, and whether both do. Both sides start with an empty id and Unknown status
 * instead of null, so the checks can call into them directly.
 */
using Integration.Concepts.Components.Concepts;
using Integration.Concepts.Components.DataModel;

namespace Integration.Concepts.Components.LinkedDataModel
{
    public class LinkedSystem
    {
        public LinkedSystem()
        {
            Modelled = new ModelledSystemInfo()
            {
                Id = ModelledSystemId.Empty,
                Status = RequestStatus.Unknown
            };
            Planned = new PlannedSystemInfo()
            {
                Id = PlannedSystemId.Empty,
                Status = RequestStatus.Unknown
            };
        }

        public IModelledSystem Modelled { get; set; }
        public IPlannedSystem Planned { get; set; }

        public bool IsUnknown()
        {
            return Modelled.IsUnknown() || Planned.IsUnknown();
        }

        public bool HasPlanned()
        {
            return !Planned.IsEmpty() && !Planned.IsUnknown();
        }

        public bool HasModelled()
        {
            return !Modelled.IsEmpty() && !Modelled.IsUnknown();
        }

        public bool IsLinked()
        {
            // Linked requires both sides to be non-empty and not unknown.
            return HasPlanned() && HasModelled();
        }
    }
}
