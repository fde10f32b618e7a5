namespace Ifc.Base.IfcClasses
{
    using System.Linq;

    /// <summary>
    /// Entity IfcFacility
    /// </summary>
    /// <remarks>
    ///  Definition from IAI: The facility is the entity, where the aggregation and composition are defined to be unidirectional for all individual spatial structure element.  Although being a spatial structure element by inheritance, the IfcFacility is not related to any other spatial structure elements. It does not inherit the attributes and operations of 'IfcProduct' since it does not have a geometric representation in the project.
    /// </remarks>
    public partial class IfcFacility : IfcSpatialStructureElement
    {




        /// <summary>
        /// Adds no attributes of its own to IfcSpatialStructureElement.
        /// </summary>
        public IfcFacility()
            : base()
        {
        }
    }
}
