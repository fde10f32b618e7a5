/*
 * Links a constraint to a collection of resource objects. The constraint is held as an Unknown key
 * and resolved through ObjectStore on each read. The collection is fetched from ObjectStore during
 * LoadValues and cached. Both getters call EnsureLoaded and return null when their field is unset.
 * Both properties can be assigned, and each setter writes through ObjectStore before updating its
 * field.
 */
using System;
using System.Data;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
	/// Object accumulating multi instance relationships that are needed to define constraints applicable to one or more resources, such as the cost value being constrained to lie between values a and b. A resource does not have to be provided in relation to the associating constraint.
	/// </summary>
    public class IfcResourceConstraintRelationship : IfcResourceLevelRelationship
    {
        private Unknown refRelatingConstraint;
        private Ifc.Base.Aggregate<Ifc.Base.IfcClasses.IfcResourceObjectSelect> aggRelatedResourceObjects;

        public Ifc.Base.IfcClasses.IfcConstraint RelatingConstraint
        {
            get
            {
                EnsureLoaded();
                if (refRelatingConstraint == null)
                {
                    return null;
                }
                return ObjectStore.Get<Ifc.Base.IfcClasses.IfcConstraint>(refRelatingConstraint);
            }
            set
            {
                // The store returns the attribute key, and only that key is wrapped and kept, so
                // the constraint is looked up again on every read.
                long key = ObjectStore.SetInstanceAttribute<Ifc.Base.IfcClasses.IfcConstraint>(this, "RelatingConstraint", value);
                refRelatingConstraint = new Unknown(key);
            }
        }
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
                // The aggregate itself is cached, unlike the constraint, which is kept by key.
                ObjectStore.SetAggregateAttribute<Ifc.Base.IfcClasses.IfcResourceObjectSelect>(this, "RelatedResourceObjects", value);
                this.aggRelatedResourceObjects = value;
            }
        }

        #region Load functions

        protected override void LoadValues(System.Data.DataRow row)
        {
            base.LoadValues(row);
            DataColumnCollection columns = row.Table.Columns;
            // Base columns load first. A RelatingConstraint value of 12 becomes new Unknown(12),
            // while a DBNull or missing column leaves the current field as it is.
            if (columns.Contains("RelatingConstraint"))
            {
                long? value = row.Field<long?>("RelatingConstraint");
                if (value.HasValue)
                    refRelatingConstraint = new Unknown(value.Value);
            }
            if (columns.Contains("RelatedResourceObjects"))
            {
                long? value = row.Field<long?>("RelatedResourceObjects");
                if (value.HasValue)
                    aggRelatedResourceObjects = ObjectStore.Get<Ifc.Base.Aggregate<Ifc.Base.IfcClasses.IfcResourceObjectSelect>>(value.Value);
            }
        }

        #endregion
    }
}
