/*
 * Pairs a planned room with a modelled room and an optional modelled space, so that either kind of
 * modelled element can stand for the planned room. Unlike the single-sided pairs, presence here
 * ignores Unknown status, and the modelled side is present if the room or the space is non-empty.
 */
using Integration.Concepts.Components.Concepts;
using Integration.Concepts.Components.DataModel;

namespace Integration.Concepts.Components.LinkedDataModel
{
    /// <summary>
    /// ModelledSpace has no default and stays null until assigned; IsUnknown and IsModelled
    /// treat a null space as empty.
    /// </summary>
    public class LinkedRoomAndSpace
    {
        public LinkedRoomAndSpace()
        {
            ModelledRoom = new ModelledRoomInfo()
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


        public IModelledRoom ModelledRoom { get; set; }
        public IModelledSpace ModelledSpace { get; set; }
        public IPlannedRoom Planned { get; set; }

        public bool IsUnknown()
        {
            // Any one of the three sides being unknown makes the whole pair unknown.
            return ModelledRoom.IsUnknown()||ModelledSpace?.IsUnknown() == true || Planned.IsUnknown();
        }

        public bool IsPlanned()
        {
            // Only emptiness is tested, so a planned room with Unknown status still counts as
            // planned.
            return !Planned.IsEmpty();
        }

        public bool IsModelled()
        {
            // Either modelled element is enough. With an empty room and a null space, both parts
            // are false and the result is false.
            return !ModelledRoom.IsEmpty()||ModelledSpace?.IsEmpty() == false;
        }

        public bool IsLinked()
        {
            return IsPlanned() && IsModelled();
        }
    }
}
