namespace Ifc.Base.IfcClasses
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Data;

    /// <summary>
    /// Entity IfcExternalReferenceRelationship
    /// </summary>
    /// <remarks>
    ///  Provides an association to resource level elements where the same external reference information should be applying,  i.e. all element related to that association have the same information. Instead of the specific link,  the GlobalId of the element is used for cross reference.  NOTE The IfcObjectReference is not addressed in the IFC4 model. The rules for cross-referring the external reference are deliberately not managed by this resource level relationship, since they include different references to various numeric data representations in the  models.  The usage of the IfcExternalReferenceRelationship is inherited by the declared types wherever applicable.  The IfcExternalReferenceRelationship is exclusively applied as an inline construct from the label attributed IfcExternalReference, and not conversely.
    /// </remarks>
    public partial class IfcExternalReferenceRelationship : IfcResourceLevelRelationship
    {

        /// <summary>
        /// Stores only the row id, wrapped in Unknown, because RelatingReference is abstract and
        /// the concrete subtype is decided when ObjectStore.Get resolves it.
        /// </summary>
        private Unknown refRelatingReference = null;

        /// <summary>
        /// Items are of a select type, so the elements of one aggregate may be of different entity
        /// types.
        /// </summary>
        private Aggregate<IfcResourceObjectSelect> aggRelatedResourceObjects = null;

        /// <summary>
        /// Instance attribute getter/setter IfcExternalReferenceRelationship.RelatingReference : IfcExternalReference. This instance attribute is mandatory (1..1).
        /// 
        /// IAI Description: Reference to an external resource, which is hierarchically combined with resource level items and related objects.
        /// </summary>
        public IfcExternalReference RelatingReference
        {
            // EnsureLoaded must come before the null test. Otherwise an unloaded instance would
            // always report null.
            get
            {
                EnsureLoaded();
                if (refRelatingReference == null) return null;
                else return ObjectStore.Get<IfcExternalReference>(refRelatingReference);
            }

            // SetInstanceAttribute returns the stored id. Only that id is kept, not the passed
            // object, so a later get goes back through the store.
            set
            {
                long val = ObjectStore.SetInstanceAttribute<IfcExternalReference>(this, "RelatingReference", value);
                refRelatingReference = new Unknown(val);
            }
        }

        /// <summary>
        /// Instance attribute getter/setter IfcExternalReferenceRelationship.RelatedResourceObjects : Aggregate of IfcResourceObjectSelect. This instance attribute is mandatory (1..unlimited) set.
        /// 
        /// IAI Description: List of external reference information represented by resource level items that are related to each other using the same external reference.
        /// </summary>
        public Aggregate<IfcResourceObjectSelect> RelatedResourceObjects
        {
            get
            {
                EnsureLoaded();
                if (aggRelatedResourceObjects == null) return null;
                else return ObjectStore.Get<Aggregate<IfcResourceObjectSelect>>(aggRelatedResourceObjects);
            }
            set
            {
                ObjectStore.SetAggregateAttribute<IfcResourceObjectSelect>(this, "RelatedResourceObjects", value);
                aggRelatedResourceObjects = value;
            }
        }

        /// <summary>
        /// The base class reads its own columns first, then each reference is read only if its
        /// column exists.
        /// </summary>
        protected override void LoadValues(DataRow row)
        {
            base.LoadValues (row);
            DataColumnCollection cols = row.Table.Columns;
            long? attr_refRelatingReference = null;
            if (cols.Contains("RelatingReference") == true)
            {
                attr_refRelatingReference = row.Field<long?>("RelatingReference");
            }

            // Unknown defers resolving the type until first access, so loading does not touch the
            // referenced row.
            if (attr_refRelatingReference != null) refRelatingReference = new Unknown((long)attr_refRelatingReference);

            long? attr_aggRelatedResourceObjects = null;
            if (cols.Contains("RelatedResourceObjects") == true)
            {
                attr_aggRelatedResourceObjects = row.Field<long?>("RelatedResourceObjects");
            }

            // The aggregate id becomes a handle. Its members are loaded only when
            // RelatedResourceObjects is read.
            if (attr_aggRelatedResourceObjects != null) aggRelatedResourceObjects = ObjectStore.Get<Aggregate<IfcResourceObjectSelect>>((long)attr_aggRelatedResourceObjects, false, null);
        }

        public IfcExternalReferenceRelationship()
            : base()
        {
        }
    }
}
