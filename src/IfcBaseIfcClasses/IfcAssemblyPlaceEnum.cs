/*
 * Lists where an assembly is put together: factory, site, or not defined.
 */
namespace Ifc.Base.IfcClasses
{
    public enum IfcAssemblyPlaceEnum
    {
        FACTORY, SITE, NOTDEFINED
    }
}
