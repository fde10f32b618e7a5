/*
 * Abstract base for reinforcing elements. It adds a SteelGrade label, read from the inherited
 * attribute map as a string, that subclasses such as IfcReinforcingBar inherit.
 */
namespace Ifc.Base.IfcClasses
{
    public abstract class IfcReinforcingElement : IfcElementComponent
    {
        public IfcLabel SteelGrade {
            get
            {
                return (IfcLabel)(string)Attributes["SteelGrade"];
            }
            set
            {
                this.SetAttribute<string>("SteelGrade", (string)value);
            }
        }
    }
}
