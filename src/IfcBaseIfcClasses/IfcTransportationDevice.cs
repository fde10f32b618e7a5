/*
 * Abstract IfcElement subclass with no members of its own; IfcTransportElement derives from it.
 */
using Ifc;
using Ifc.Base.IfcClasses;

namespace Ifc.Base.IfcClasses
{
    public abstract class IfcTransportationDevice : IfcElement
    {
    }

}
