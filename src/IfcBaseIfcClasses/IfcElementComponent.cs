/*
 * Abstract, memberless element subclass, usable only as a base class.
 */
namespace Ifc.Base.IfcClasses {
    public abstract class IfcElementComponent : IfcElement {
    }
}
