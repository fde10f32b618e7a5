using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Graph.Model;

namespace Torvoza.Galtenix.Graph.ViewModel
{
    /// <summary>
    /// One requirement in a room's list, shown by its other end (a room level or a room).
    /// </summary>
    internal class RequirementListItemViewModel
    {
        public RequirementListItemViewModel(Requirement requirement, RoomLevel otherLevel)
        {
            Requirement = requirement;
            OtherMemberLabel = otherLevel.Label;
        }

        public RequirementListItemViewModel(Requirement requirement, Room otherRoom)
        {
            Requirement = requirement;
            OtherMemberLabel = otherRoom.Label;
        }

        public Requirement Requirement { get; }

        public string OtherMemberLabel { get; }
    }
}
