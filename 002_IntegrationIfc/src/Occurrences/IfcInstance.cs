using Ifc.Base.IfcClasses;
using Integration.Concepts.ExternalDataSources.Occurrences;
using Integration.Ifc.Model;

namespace Integration.Ifc.Occurrences
{
    /// <summary>
    /// An element (or other object) of the IFC model as an external instance.
    /// </summary>
    public class IfcInstance : IfcExternalObject, IExternalInstance
    {
        public IfcInstance(IfcObjectDefinition ifcObject)
            : base(ifcObject)
        {
        }
    }
}
