/*
 * Abstract base for relationships; adds nothing beyond chaining to IfcRoot.
 */
using Ifc.Base;

namespace Ifc.Base.IfcClasses
{
    public abstract class IfcRelationship : IfcRoot
    {
        protected IfcRelationship() : base() { }
    }
}
