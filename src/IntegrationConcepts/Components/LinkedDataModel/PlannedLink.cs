using System.Collections.Generic;
using System.Linq;
using Integration.Concepts.Components.Concepts;
using Integration.Concepts.Components.DataModel;

namespace Integration.Concepts.Components.LinkedDataModel
{
    /// <summary>
    /// The planned side of a linked occurrence: the planned occurrence with its article, room and
    /// systems, each paired with the modelled item it is linked to. A new link holds no occurrence
    /// and no systems.
    /// </summary>
    public class PlannedLink
    {
        public IPlannedOccurrence Occurrence { get; set; } = new PlannedOccurrenceInfo { Id = PlannedOccurrenceId.Empty, Status = RequestStatus.Unknown };

        public LinkedArticle Article { get; set; } = new LinkedArticle();

        public LinkedRoomAndSpace Room { get; set; } = new LinkedRoomAndSpace();

        public IEnumerable<LinkedSystem> Systems { get; set; } = Enumerable.Empty<LinkedSystem>();

        public bool OccurrenceIsEmpty()
        {
            return Occurrence == null || Occurrence.IsEmpty();
        }
    }
}
