/*
 * Adds no members of its own; its attributes and loading all come from IfcElementType.
 */
namespace Ifc.Base.IfcClasses
{
    public class IfcBuiltElementType : IfcElementType
    {
        #region Fields"
        #endregion

        #region Inverse References"
        #endregion

        #region Loading Data"

        #endregion
    }
}
