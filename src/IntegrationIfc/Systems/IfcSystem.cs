using System.Collections.Generic;
using System.Linq;
using Ifc.Base.IfcClasses;
using Integration.Concepts.ExternalDataSources.Systems;
using Integration.Ifc.Model;

namespace Integration.Ifc.Systems
{
    /// <summary>
    /// A system of the IFC model as an external system; the objects it groups are its members.
    /// </summary>
    public class IfcSystem : IfcExternalObject, IExternalSystem
    {
        private readonly global::Ifc.Base.IfcClasses.IfcSystem system;

        public IfcSystem(global::Ifc.Base.IfcClasses.IfcSystem system)
            : base(system)
        {
            this.system = system;
        }

        public IEnumerable<string> GetRelatedObjectsGlobalIds()
        {
            return RelatedObjects().Select(o => (string)o.GlobalId).ToList();
        }

        /// <summary>The GlobalIds of the spaces its members are contained in, each once.</summary>
        public IEnumerable<string> GetRelatedComponentsContainedInRoomGlobalIds()
        {
            return RelatedObjects().OfType<IfcElement>()
                .SelectMany(e => e.ContainedInStructure ?? Enumerable.Empty<IfcRelContainedInSpatialStructure>())
                .Select(r => r.RelatingStructure)
                .OfType<IfcSpace>()
                .Select(s => (string)s.GlobalId)
                .Distinct()
                .ToList();
        }

        private IEnumerable<IfcObjectDefinition> RelatedObjects()
        {
            return (system.IsGroupedBy ?? Enumerable.Empty<IfcRelAssignsToGroup>()).SelectMany(r => r.RelatedObjects ?? Enumerable.Empty<IfcObjectDefinition>());
        }
    }
}
