using Integration.Concepts.Model;

namespace Integration.Ifc.Model
{
    /// <summary>
    /// An object of the connected IFC model as an external item; its Id is the object's GlobalId.
    /// </summary>
    public interface IExternalIfcItem : IExternalItem
    {
    }
}
