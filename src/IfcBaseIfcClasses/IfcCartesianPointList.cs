/*
 * Abstract base of the 2D and 3D point lists; it adds no members of its own.
 */
namespace Ifc.Base.IfcClasses
{
    public abstract class IfcCartesianPointList : IfcGeometricRepresentationItem
    {
        #region Fields"
        #endregion

        #region Inverse References"
        #endregion

        #region Loading Data"

        #endregion
    }
}
