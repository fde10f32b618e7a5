namespace Ifc.Base.IfcClasses
{
    using System.Linq;

    /// <summary>
    /// Entity IfcExternalSpatialStructureElement
    /// </summary>
    /// <remarks>
    ///  Definition from IAI: An external spatial element represent (an occurrence of) information about a spatial structure element that is not part of the building physically, but is within its boundaries. They tend for instance describe the "outside" environment, such as a nearby park, that neighborhood setting is an information that may be provided by the architect to the engineers responsible for mechanical, electrical and plumbing (MEP) services to enable these services to evaluate the usage of environmental alternatives. It is recommended to include such external spatial elements into the overall building spatial structure, as the parking lot is a clear extension of a building or the building site (on the same level).
    /// 
    ///  NOTE The external spatial element aggregation is a decomposition similar to IfcSpatialStructureElement
    /// </remarks>
    public abstract partial class IfcExternalSpatialStructureElement : IfcSpatialElement
    {




        /// <summary>
        /// An abstract layer with no attributes. It exists so that external spatial elements share
        /// one base in the type hierarchy.
        /// </summary>
        protected IfcExternalSpatialStructureElement()
            : base()
        {
        }
    }
}
