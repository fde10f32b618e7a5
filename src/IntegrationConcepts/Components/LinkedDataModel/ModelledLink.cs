using System.Collections.Generic;
using System.Linq;
using Integration.Concepts.Components.Concepts;
using Integration.Concepts.Components.DataModel;

namespace Integration.Concepts.Components.LinkedDataModel
{
    /// <summary>
    /// The modelled side of a linked occurrence: the modelled instance with its article, room,
    /// space and systems, each paired with the planned item it is linked to. A new link holds no
    /// instance and no systems.
    /// </summary>
    public class ModelledLink
    {
        public IModelledInstance Instance { get; set; } = new ModelledInstanceInfo { Id = ModelledInstanceId.Empty, Status = RequestStatus.Unknown };

        public LinkedArticle Article { get; set; } = new LinkedArticle();

        public LinkedRoom Room { get; set; } = new LinkedRoom();

        public LinkedSpace Space { get; set; } = new LinkedSpace();

        public IEnumerable<LinkedSystem> Systems { get; set; } = Enumerable.Empty<LinkedSystem>();

        public bool InstanceIsEmpty()
        {
            return Instance == null || Instance.IsEmpty();
        }
    }
}
