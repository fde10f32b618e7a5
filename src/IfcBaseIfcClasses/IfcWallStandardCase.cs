namespace Ifc.Base.IfcClasses
{
    using System.Data.SqlTypes;

    using Ifc.Base;

    #region Explicit Implementation

    /// <summary>
    /// Defines IfcWallStandardCase.
    /// </summary>
    public class IfcWallStandardCase : IfcWall
    {
        #region Fields / Attributes

        #endregion

        #region Properties / Inverses

        #endregion

        #region Methods

        #endregion

    }

    #endregion
}
