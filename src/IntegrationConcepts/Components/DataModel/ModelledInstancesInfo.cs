using System.Collections.Generic;
using System.Linq;
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components.DataModel
{
    /// <summary>
    /// The modelled instances related to one item, with the status of the lookup.
    /// </summary>
    public class ModelledInstancesInfo
    {
        public IEnumerable<ModelledInstanceInfo> Instances { get; set; } = Enumerable.Empty<ModelledInstanceInfo>();

        public RequestStatus Status { get; set; }
    }
}
