/*
 * Adds a second scale factor, Scale2, stored as a nullable double alongside the inherited Scale
 * attribute.
 */
namespace Ifc.Base.IfcClasses
{
    public class IfcCartesianTransformationOperator2DnonUniform : IfcCartesianTransformationOperator2D
    {
        #region Fields"
        #endregion

        public IfcReal Scale2
        {
            get { return (IfcReal)(double?)Attributes["Scale2"]; }
            set { this.SetAttribute("Scale2", (double?)value); }
        }

        #region Inverse References"
        #endregion

        #region Loading Data"

        #endregion
    }
}
