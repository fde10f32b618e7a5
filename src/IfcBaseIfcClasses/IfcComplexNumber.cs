/*
 * Aggregate of nullable doubles; its constructor only calls the base one.
 */
namespace Ifc.Base.IfcClasses
{
    public class IfcComplexNumber : Aggregate<System.Nullable<System.Double>>
    {
        public IfcComplexNumber() : 
                base() {
        }
    }

}
