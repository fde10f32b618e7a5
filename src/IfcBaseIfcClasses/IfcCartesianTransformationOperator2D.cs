/*
 * Adds no members; the 2D operator uses the scale, axes and origin it inherits.
 */
namespace Ifc.Base.IfcClasses
{
    public class IfcCartesianTransformationOperator2D : IfcCartesianTransformationOperator
    {
        #region Fields"
        #endregion

        #region Inverse References"
        #endregion

        #region Loading Data"

        #endregion
    }
}
