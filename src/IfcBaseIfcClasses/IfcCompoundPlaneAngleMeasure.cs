/*
 * Aggregate of nullable ints, adding only a parameterless constructor.
 */
namespace Ifc.Base.IfcClasses
{
    public class IfcCompoundPlaneAngleMeasure : Aggregate<System.Nullable<System.Int32>>
    {
        public IfcCompoundPlaneAngleMeasure() : 
                base() {
        }
    }

}
