using Ifc.Base.IfcClasses;
using Integration.Concepts.ExternalDataSources.Occurrences;
using Integration.Ifc.Model;

namespace Integration.Ifc.Occurrences
{
    /// <summary>
    /// An element (or other object) of the IFC model as an external instance, and as an external
    /// occurrence of the IFC data source.
    /// </summary>
    public class IfcInstance : IfcExternalObject, IExternalInstance, IExternalOccurrence
    {
        public IfcInstance(IfcObjectDefinition ifcObject)
            : base(ifcObject)
        {
        }
    }
}
