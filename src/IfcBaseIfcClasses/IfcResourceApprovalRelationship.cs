/*
 * Links an approval to a collection of resource objects, both held as resolved objects rather than
 * keys. After the base loader runs, LoadValues fetches the collection and the approval from
 * ObjectStore immediately. The getters call EnsureLoaded and pass those objects through
 * ObjectStore.Get again. The setters write through ObjectStore and then cache the assigned value.
 */
using System;
using System.Data;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
	/// Object accumulating multi instance relationships that are needed to define approval / disapproval of IfcResource
	/// </summary>
    public class IfcResourceApprovalRelationship : IfcResourceLevelRelationship
    {
        private Ifc.Base.Aggregate<Ifc.Base.IfcClasses.IfcResourceObjectSelect> aggRelatedResourceObjects;
        /// <summary>
        /// Unlike the Unknown-key references in related classes, this field holds the approval
        /// object, so its store lookup in LoadValues happens at load time.
        /// </summary>
        private Ifc.Base.IfcClasses.IfcApproval refRelatingApproval;

        public Ifc.Base.Aggregate<Ifc.Base.IfcClasses.IfcResourceObjectSelect> RelatedResourceObjects
        {
            get
            {
                EnsureLoaded();
                if (aggRelatedResourceObjects == null) { return null; }
                return ObjectStore.Get<Ifc.Base.Aggregate<Ifc.Base.IfcClasses.IfcResourceObjectSelect>>(aggRelatedResourceObjects);
            }
            set
            {
                // The aggregate is passed to the store first and then cached unchanged; the getter
                // returns whatever ObjectStore.Get gives back for it.
                ObjectStore.SetAggregateAttribute<Ifc.Base.IfcClasses.IfcResourceObjectSelect>(this, "RelatedResourceObjects", value);
                this.aggRelatedResourceObjects = value;
            }
        }
        public Ifc.Base.IfcClasses.IfcApproval RelatingApproval
        {
            get
            {
                EnsureLoaded();
                if (refRelatingApproval == null)
                {
                    return null;
                }
                return ObjectStore.Get<Ifc.Base.IfcClasses.IfcApproval>(refRelatingApproval);
            }
            set
            {
                // The returned key is not kept; the assigned approval itself becomes the field
                // value.
                ObjectStore.SetInstanceAttribute<Ifc.Base.IfcClasses.IfcApproval>(this, "RelatingApproval", value);
                this.refRelatingApproval = value;
            }
        }

        #region Load functions

        protected override void LoadValues(System.Data.DataRow row)
        {
            base.LoadValues(row);
            DataColumnCollection columns = row.Table.Columns;
            if (columns.Contains("RelatedResourceObjects"))
            {
                long? value = row.Field<long?>("RelatedResourceObjects");
                if (value.HasValue)
                    aggRelatedResourceObjects = ObjectStore.Get<Ifc.Base.Aggregate<Ifc.Base.IfcClasses.IfcResourceObjectSelect>>(value.Value);
            }
            if (columns.Contains("RelatingApproval"))
            {
                long? value = row.Field<long?>("RelatingApproval");
                if (value.HasValue)
                    refRelatingApproval = ObjectStore.Get<Ifc.Base.IfcClasses.IfcApproval>(value.Value);
            }
        }

        #endregion
    }
}
