/*
 * Adds no members of its own; its attributes and loading all come from IfcElement.
 */
namespace Ifc.Base.IfcClasses
{
    public class IfcBuiltElement : IfcElement
    {
        #region Fields"
        #endregion

        #region Inverse References"
        #endregion

        #region Loading Data"

        #endregion
    }
}
