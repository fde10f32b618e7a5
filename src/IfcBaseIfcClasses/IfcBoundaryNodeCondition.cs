/*
 * Stores six stiffness values for a node boundary condition, translational and rotational, along
 * X, Y and Z, each as an untyped object in Attributes. Getters return the stored object as is and
 * setters store what they are given, so no conversion or type check happens in either direction.
 * IfcBoundaryNodeConditionWarping inherits all six and adds a seventh.
 */
namespace Ifc.Base.IfcClasses
{
    public class IfcBoundaryNodeCondition : IfcBoundaryCondition 
    {
        /// <summary>
        /// Each key string matches its property name; a change to one must be mirrored in the other
        /// so that both keep reading the same entry.
        /// </summary>
        public object TranslationalStiffnessX
        {
            get
            {
                return Attributes["TranslationalStiffnessX"];
            }
            set
            {
                SetAttribute("TranslationalStiffnessX", value);
            }
        }

        public object TranslationalStiffnessY
        {
            get
            {
                return Attributes["TranslationalStiffnessY"];
            }
            set
            {
                SetAttribute("TranslationalStiffnessY", value);
            }
        }

        public object TranslationalStiffnessZ
        {
            get
            {
                return Attributes["TranslationalStiffnessZ"];
            }
            set
            {
                SetAttribute("TranslationalStiffnessZ", value);
            }
        }

        public object RotationalStiffnessX
        {
            get
            {
                return Attributes["RotationalStiffnessX"];
            }
            set
            {
                SetAttribute("RotationalStiffnessX", value);
            }
        }

        public object RotationalStiffnessY
        {
            get
            {
                return Attributes["RotationalStiffnessY"];
            }
            set
            {
                SetAttribute("RotationalStiffnessY", value);
            }
        }

        public object RotationalStiffnessZ
        {
            get
            {
                return Attributes["RotationalStiffnessZ"];
            }
            set
            {
                SetAttribute("RotationalStiffnessZ", value);
            }
        }
    }
}
