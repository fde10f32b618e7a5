namespace Ifc.Base.IfcClasses
{
    using System;
    using System.Linq;
    using System.Data;

    /// <summary>
    /// Entity IfcExternalReference
    /// </summary>
    /// <remarks>
    ///  Information not necessarily represented in digital form within the model, but  kept in a document or other systems, which can also be used for cross reference  to other systems. If represented in digital form, its content is not part of the model data. Among the intention for this entity is the attachment of additional descriptive information to the  actual model.  NOTE Location information could be attached via this construct, but more direct by using the IfcGridType, which makes sense especially if its records are handled separated.  NOTE Cost schedule information could be attached via this construct, but more direct by using the IfcCostSchedule entity, which makes sense if multiple entries are made directly within IFC. The attachment of external information via resource level relationships has deliberately been used, as from the IfcCostSchedule it could be attached to a number of resources managed through the IfcCostValue.
    /// </remarks>
    public abstract partial class IfcExternalReference : Instance, IfcLightDistributionDataSourceSelect, IfcObjectReferenceSelect, IfcResourceObjectSelect
    {

        /// <summary>
        /// This is an inverse link. It has no setter and is filled only from the
        /// ExternalReferenceForResources column.
        /// </summary>
        private Aggregate<IfcExternalReferenceRelationship> invAggExternalReferenceForResources;

        /// <summary>
        /// Instance attribute getter/setter IfcExternalReference.Location : IfcURIReference. This instance attribute is optional (0..1).
        /// 
        /// IAI Description: The value assigned to this attribute is a Uniform Resource Locator (URL), according to IETF RFC 1738, which points to some physical resource. The URL scheme included in the URL is used to determine the protocol the application should use to retrieve the related resource.
        /// </summary>
        public IfcURIReference Location
        {
            get
            {
                // A null attribute reads as a null cast result. Only a string value can be stored
                // here.
                return (IfcURIReference)(string)Attributes["Location"];
            }

            set
            {
                this.SetAttribute<string>("Location", (string)value);
            }
        }

        /// <summary>
        /// Instance attribute getter/setter IfcExternalReference.Identification : IfcIdentifier. This instance attribute is optional (0..1).
        /// 
        /// IAI Description: An Identification is an optional key identification by an external source allowing reference to other numbering systems, like book numbers, link numbers to classification systems or to databases. The key can refer to any numbering system, however.
        /// </summary>
        public IfcIdentifier Identification
        {
            get
            {
                return (IfcIdentifier)(string)Attributes["Identification"];
            }

            set
            {
                this.SetAttribute<string>("Identification", (string)value);
            }
        }

        /// <summary>
        /// Instance attribute getter/setter IfcExternalReference.Name : IfcLabel. This instance attribute is optional (0..1).
        /// 
        /// IAI Description: Name by which the external refernece is known.
        /// </summary>
        public IfcLabel Name
        {
            get
            {
                return (IfcLabel)(string)Attributes["Name"];
            }

            set
            {
                this.SetAttribute<string>("Name", (string)value);
            }
        }

        /// <summary>
        /// reverse instance attribute getter IfcExternalReference.ExternalReferenceForResources of type IfcExternalReferenceRelationship.RelatingReference.
        /// 
        /// IAI Description: Associations to other resource level elements that share the same reference information.
        /// </summary>
        public Aggregate<IfcExternalReferenceRelationship> ExternalReferenceForResources
        {
            // EnsureLoaded fills the inverse field lazily. A null result means no such column or
            // no related relationships were recorded.
            get
            {
                EnsureLoaded();
                if (invAggExternalReferenceForResources == null) return null;
                else return ObjectStore.Get<Aggregate<IfcExternalReferenceRelationship>>(invAggExternalReferenceForResources);
            }
        }

        /// <summary>
        /// Only the inverse column is read here. Location, Identification and Name are read on
        /// demand through Attributes instead.
        /// </summary>
        protected override void LoadValues(DataRow row)
        {
            DataColumnCollection cols = row.Table.Columns;
            long? attr_invAggExternalReferenceForResources = null;
            // A missing column leaves the inverse field null rather than throwing.
            if (cols.Contains("ExternalReferenceForResources") == true)
            {
                attr_invAggExternalReferenceForResources = row.Field<long?>("ExternalReferenceForResources");
            }

            // The id is resolved into an aggregate handle now, and the contents are fetched on
            // access.
            if (attr_invAggExternalReferenceForResources != null) invAggExternalReferenceForResources = ObjectStore.Get<Aggregate<IfcExternalReferenceRelationship>>((long)attr_invAggExternalReferenceForResources, false, null);
        }

        protected IfcExternalReference()
            : base()
        {
        }
    }
}
