/*
 * Exposes a spiral's clothoid constant, stored as a nullable double under the ClothoidConstant
 * attribute key.
 */
namespace Ifc.Base.IfcClasses
{
    public class IfcClothoid : IfcSpiral
    {
        public IfcLengthMeasure ClothoidConstant
        {
            get { return (IfcLengthMeasure)((double?)Attributes["ClothoidConstant"]); }
            set { SetAttribute("ClothoidConstant", (double?)value); }
        }
    }

}
