
namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// IFC 4.3 select type: IfcDocumentInformation, IfcDocumentReference. Each member implements this interface, so a
    /// select-typed attribute holds any of them.
    /// The code stores it as a link to another instance, so it is an IInstance.
    /// </summary>
    public interface IfcDocumentSelect : IInstance
    {
    }
}
