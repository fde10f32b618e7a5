/*
 * Pairs a modelled space with a planned room and answers whether the pair is unknown, whether each
 * side is present, and whether both are. Both sides start with an empty id and Unknown status, so
 * a side counts as present only after a caller assigns one that is neither empty nor unknown.
 */
using Integration.Concepts.Components.Concepts;
using Integration.Concepts.Components.DataModel;

namespace Integration.Concepts.Components.LinkedDataModel
{
    public class LinkedSpace
    {
        public LinkedSpace()
        {
            Modelled = new ModelledSpaceInfo()
            {
                Id = ModelledSpaceId.Empty,
                Status = RequestStatus.Unknown
            };
            Planned = new PlannedRoomInfo()
            {
                Id = PlannedRoomId.Empty,
                Status = RequestStatus.Unknown
            };
        }


        public IModelledSpace Modelled { get; set; }
        public IPlannedRoom Planned { get; set; }

        public bool IsUnknown()
        {
            return Modelled.IsUnknown() || Planned.IsUnknown();
        }

        public bool IsPlanned()
        {
            // This is the planned room side, because a space is matched against a planned room.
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
