using System.Collections.Generic;
using Integration.Concepts.Model;

namespace Integration.Concepts.ExternalDataSources.Systems
{
    /// <summary>
    /// A system in an external application.
    /// </summary>
    public interface IExternalSystem : IExternalItem
    {
        /// <summary>The ids of the objects the system groups.</summary>
        IEnumerable<string> GetRelatedObjectsGlobalIds();
    }
}
