/*
 * Gives every boundary condition subtype a Name label, stored in Attributes and cast through
 * string in both directions.
 */
namespace Ifc.Base.IfcClasses
{
    public abstract class IfcBoundaryCondition : Instance 
    {
        public IfcLabel Name
        {
            get
            {
                return (IfcLabel)(string)Attributes["Name"];
            }
            set
            {
                SetAttribute("Name", (string)value);
            }
        }
    }
}
