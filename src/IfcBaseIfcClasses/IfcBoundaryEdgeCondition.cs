/*
 * Stores six per-length stiffness values for an edge boundary condition, three translational and
 * three rotational, along X, Y and Z. Each property passes the raw object to and from Attributes
 * with no cast. Whatever type was stored is what callers get back, and they must inspect it
 * themselves.
 */
namespace Ifc.Base.IfcClasses
{
    public class IfcBoundaryEdgeCondition : IfcBoundaryCondition 
    {
        /// <summary>
        /// The value is not converted, so a caller may receive whatever type was stored under this
        /// key.
        /// </summary>
        public object TranslationalStiffnessByLengthX
        {
            get
            {
                return Attributes["TranslationalStiffnessByLengthX"];
            }
            set
            {
                // No type is checked on write; the value is stored exactly as given.
                SetAttribute("TranslationalStiffnessByLengthX", value);
            }
        }

        public object TranslationalStiffnessByLengthY
        {
            get
            {
                return Attributes["TranslationalStiffnessByLengthY"];
            }
            set
            {
                SetAttribute("TranslationalStiffnessByLengthY", value);
            }
        }

        public object TranslationalStiffnessByLengthZ
        {
            get
            {
                return Attributes["TranslationalStiffnessByLengthZ"];
            }
            set
            {
                SetAttribute("TranslationalStiffnessByLengthZ", value);
            }
        }

        public object RotationalStiffnessByLengthX
        {
            get
            {
                return Attributes["RotationalStiffnessByLengthX"];
            }
            set
            {
                SetAttribute("RotationalStiffnessByLengthX", value);
            }
        }

        public object RotationalStiffnessByLengthY
        {
            get
            {
                return Attributes["RotationalStiffnessByLengthY"];
            }
            set
            {
                SetAttribute("RotationalStiffnessByLengthY", value);
            }
        }

        public object RotationalStiffnessByLengthZ
        {
            get
            {
                return Attributes["RotationalStiffnessByLengthZ"];
            }
            set
            {
                SetAttribute("RotationalStiffnessByLengthZ", value);
            }
        }
    }
}
