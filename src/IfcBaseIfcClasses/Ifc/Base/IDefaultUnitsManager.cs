/*
 * Declares a lookup that returns the default IfcUnit for a unit type.
 */
using Ifc.Base.IfcClasses;

namespace Ifc.Base
{
    public interface IDefaultUnitsManager
    {
        IfcUnit GetFor(IfcUnitEnum unitType);
    }
}
