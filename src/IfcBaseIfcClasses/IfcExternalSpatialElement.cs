namespace Ifc.Base.IfcClasses
{
    using System;
    using System.Linq;
    using System.Data;

    /// <summary>
    /// Entity IfcExternalSpatialElement
    /// </summary>
    /// <remarks>
    ///  Definition from IAI: An external spatial element represent (an occurrence of) information about a spatial structure element that is not part of the building physically, but is within its boundaries. They tend for instance describe the "outside" environment, such as a nearby park, that neighborhood setting is an information that may be provided by the architect to the engineers responsible for mechanical, electrical and plumbing (MEP) services to enable these services to evaluate the usage of environmental alternatives. It is recommended to include such external spatial elements into the overall building spatial structure, as the parking lot is a clear extension of a building or the building site (on the same level).
    /// 
    ///  NOTE 1 The external spatial element aggregation is a decomposition similar to IfcSpatialStructureElement
    /// 
    ///  NOTE 2 The external spatial elements can be contained within the same tree as the normal spatial structure element,  if applicable, or captured separately in an additional tree. In the latter case, the parent of the definition is set to the site.
    /// 
    ///  NOTE 3 The usage of element specific attribution for the the third level property sets (Pset) reduces interoperability. An agreed core of recognized attributes is planned for coming releases.
    /// </remarks>
    public partial class IfcExternalSpatialElement : IfcExternalSpatialStructureElement, IfcSpaceBoundarySelect
    {

        /// <summary>
        /// An inverse aggregate that only LoadValues fills. There is no setter.
        /// </summary>
        private Aggregate<IfcRelSpaceBoundary> invAggBoundedBy;

        /// <summary>
        /// Instance attribute getter/setter IfcExternalSpatialElement.PredefinedType : IfcExternalSpatialElementTypeEnum. This instance attribute is optional (0..1).
        /// 
        /// IAI Description: Identifies the predefined types of an external spatial element from which the type required may be set.
        /// </summary>
        public IfcExternalSpatialElementTypeEnum? PredefinedType
        {
            // This getter is nullable, unlike the mandatory enum getters: a missing, empty or
            // unknown name gives null instead of a default member.
            get
            {
                object attr = Attributes["PredefinedType"];
                
                // The name must match a member exactly, because IsDefined is case-sensitive.
                if (attr is string && !string.IsNullOrEmpty((string)attr) && Enum.IsDefined(typeof(IfcExternalSpatialElementTypeEnum), attr))
                {
                    return (IfcExternalSpatialElementTypeEnum)Enum.Parse(typeof(IfcExternalSpatialElementTypeEnum), (string)attr);
                }
                if (attr is IfcExternalSpatialElementTypeEnum)
                {
                    return (IfcExternalSpatialElementTypeEnum)attr;
                }

                // Null means "not given", which matches the optional (0..1) cardinality.
                return null;
            }

            // Assigning null stores a null PredefinedType, which reads back as null.
            set
            {
                this.SetAttribute<IfcExternalSpatialElementTypeEnum?>("PredefinedType", value);
            }
        }

        /// <summary>
        /// reverse instance attribute getter IfcExternalSpatialElement.BoundedBy of type IfcRelSpaceBoundary.RelatingSpace.
        /// 
        /// Entity: IfcExternalSpatialElement
        ///  Definition from IAI: A space bounded by spatial elements is a special case of an implied space boundary. In concept both represent the entire perimeter of the related space. Spaces may have two space boundaries relations, one implicit  one where the boundary is implied by the spatial structure ,  while the IfcRelSpaceBoundary instances can be explicitly reference. This, only, applies for instance  to spaces representing mostly horizontal boundaries (e.g. spaces above suspended ceilings are bounded by the structural  floor at the bottom, the structural roof at the top, and the vertical fire walls).
        /// 
        ///  NOTE 1 The interrelation is included in the subset of IfcExternalSpatialElement, as it allows cross linking between different external spatial elements for enclosure definitions and other aggregation purposes.
        /// 
        ///  NOTE 2 More details for usage are given under IfcRelSpaceBoundary and IfcSpace.
        /// 
        /// IAI Description: The space boundaries adjacent to a space, and the element occurrences that define the gross perimeter of the spatial element.
        /// </summary>
        public Aggregate<IfcRelSpaceBoundary> BoundedBy
        {
            // Returns null when the BoundedBy column was absent or null. Otherwise it returns the
            // aggregate from the store.
            get
            {
                EnsureLoaded();
                if (invAggBoundedBy == null) return null;
                else return ObjectStore.Get<Aggregate<IfcRelSpaceBoundary>>(invAggBoundedBy);
            }
        }

        /// <summary>
        /// Base columns are read before BoundedBy, keeping the load order parent-first.
        /// </summary>
        protected override void LoadValues(DataRow row)
        {
            base.LoadValues (row);
            DataColumnCollection cols = row.Table.Columns;
            long? attr_invAggBoundedBy = null;
            if (cols.Contains("BoundedBy") == true)
            {
                attr_invAggBoundedBy = row.Field<long?>("BoundedBy");
            }

            // The handle is resolved from the id now. The boundary relations themselves are not
            // loaded yet.
            if (attr_invAggBoundedBy != null) invAggBoundedBy = ObjectStore.Get<Aggregate<IfcRelSpaceBoundary>>((long)attr_invAggBoundedBy, false, null);
        }

        public IfcExternalSpatialElement()
            : base()
        {
        }
    }
}
