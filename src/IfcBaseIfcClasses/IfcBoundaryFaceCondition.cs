/*
 * Stores three per-area translational stiffness values for a face boundary condition, along X, Y
 * and Z. Each raw object passes to and from Attributes unconverted, so the caller handles whatever
 * type was stored.
 */
namespace Ifc.Base.IfcClasses
{
    public class IfcBoundaryFaceCondition : IfcBoundaryCondition 
    {
        /// <summary>
        /// Unlike the edge and node conditions, this class holds no rotational stiffness.
        /// </summary>
        public object TranslationalStiffnessByAreaX
        {
            get
            {
                return Attributes["TranslationalStiffnessByAreaX"];
            }
            set
            {
                SetAttribute("TranslationalStiffnessByAreaX", value);
            }
        }

        public object TranslationalStiffnessByAreaY
        {
            get
            {
                return Attributes["TranslationalStiffnessByAreaY"];
            }
            set
            {
                SetAttribute("TranslationalStiffnessByAreaY", value);
            }
        }

        public object TranslationalStiffnessByAreaZ
        {
            get
            {
                return Attributes["TranslationalStiffnessByAreaZ"];
            }
            set
            {
                SetAttribute("TranslationalStiffnessByAreaZ", value);
            }
        }
    }
}
