/*
 * Adds a warping stiffness to the six inherited node stiffness values, held as an untyped object
 * in Attributes like the others.
 */
namespace Ifc.Base.IfcClasses
{
    public class IfcBoundaryNodeConditionWarping : IfcBoundaryNodeCondition 
    {
        public object WarpingStiffness
        {
            get
            {
                return Attributes["WarpingStiffness"];
            }
            set
            {
                SetAttribute("WarpingStiffness", value);
            }
        }
    }
}
