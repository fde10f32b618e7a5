namespace Ifc.Base.IfcClasses
{
    using System.Data.SqlTypes;

    using Ifc.Base;

    #region Explicit Implementation

    /// <summary>
    /// Defines IfcVertex.
    /// </summary>
    public class IfcVertex : IfcTopologicalRepresentationItem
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
