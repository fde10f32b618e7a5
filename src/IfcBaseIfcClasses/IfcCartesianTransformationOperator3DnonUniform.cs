/*
 * Adds second and third scale factors to the 3D operator, each stored as a nullable double
 * attribute and converted to IfcReal on every get and set, alongside the inherited Scale.
 */
namespace Ifc.Base.IfcClasses
{
    public class IfcCartesianTransformationOperator3DnonUniform : IfcCartesianTransformationOperator3D
    {
        #region Fields"
        #endregion

        public IfcReal Scale2
        {
            get { return (IfcReal)(double?)Attributes["Scale2"]; }
            set { this.SetAttribute("Scale2", (double?)value); }
        }

        public IfcReal Scale3
        {
            get { return (IfcReal)(double?)Attributes["Scale3"]; }
            set { this.SetAttribute("Scale3", (double?)value); }
        }

        #region Inverse References"
        #endregion

        #region Loading Data"

        #endregion
    }
}
