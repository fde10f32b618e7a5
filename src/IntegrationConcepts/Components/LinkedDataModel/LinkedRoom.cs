/*
 * Pairs a modelled room with a planned room and answers whether the pair is unknown, whether each
 * side is present, and whether both are. Both sides start with an empty id and Unknown status
 * rather than null, so the checks never meet a null side unless a caller assigns one.
 */
using Integration.Concepts.Components.Concepts;
using Integration.Concepts.Components.DataModel;

namespace Integration.Concepts.Components.LinkedDataModel
{
    public class LinkedRoom
    {
        public LinkedRoom()
        {
            Modelled = new ModelledRoomInfo()
            {
                Id = ModelledRoomId.Empty,
                Status = RequestStatus.Unknown
            };
            Planned = new PlannedRoomInfo()
            {
                Id = PlannedRoomId.Empty,
                Status = RequestStatus.Unknown
            };
        }

        public IModelledRoom Modelled { get; set; }
        public IPlannedRoom Planned { get; set; }

        public bool IsUnknown()
        {
            return Modelled.IsUnknown() || Planned.IsUnknown();
        }

        public bool IsPlanned()
        {
            // Empty or unknown both count as not planned, so a newly constructed instance answers
            // false here.
            return !Planned.IsEmpty() && !Planned.IsUnknown();
        }

        public bool IsModelled()
        {
            return !Modelled.IsEmpty() && !Modelled.IsUnknown();
        }

        public bool IsLinked()
        {
            return IsPlanned() && IsModelled();
        }
    }
}
