/*
 * Abstract IfcElementType subclass with no members of its own; IfcTransportElementType derives
 * from it.
 */
using Ifc;
using Ifc.Base.IfcClasses;

namespace Ifc.Base.IfcClasses
{
    public abstract class IfcTransportationDeviceType : IfcElementType
    {
    }

}
