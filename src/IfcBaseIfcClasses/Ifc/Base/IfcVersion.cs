/*
 * Names the IFC schema versions, with Unknown for anything else.
 */
namespace Ifc.Base
{
    public enum IfcVersion
    {
        IFC2x3,
        IFC4,
        Unknown
    }
}
