/*
 * Maps an organization record onto a lazily loaded object. Plain text attributes are read from and
 * written to the Attributes store by name. Role, address and relationship collections are kept as
 * private fields that LoadValues fills from a DataRow by resolving stored ids through ObjectStore.
 * Each collection getter calls EnsureLoaded before touching its field, then returns ObjectStore's
 * object for the cached value. Roles and Addresses can be written, which updates ObjectStore and
 * then the field; IsRelatedBy, Relates and Engages have no setter, so LoadValues is the only shown
 * code that assigns them.
 */
namespace Ifc.Base.IfcClasses
{
    using System.Data;

    /// <summary>
    /// <para>A named and structured grouping with a corporate identity.</para>
    /// </summary>
    public class IfcOrganization : Instance, IfcActorSelect, ISelectClass, IInstance, IfcObjectReferenceSelect, IfcResourceObjectSelect
    {
        /// <summary>
        /// Stays null until LoadValues finds a Roles id or the setter runs; while it is null the
        /// Roles getter returns null without asking ObjectStore.
        /// </summary>
        private Aggregate<IfcActorRole> aggRoles = null;
        /// <summary>
        /// <para>Identification of the organization.</para>
        /// </summary>
        public IfcIdentifier Identification
        {
            get
            {
                // The stored object must be a string or null; any other type makes the string cast
                // throw InvalidCastException before the IfcIdentifier conversion runs.
                return (IfcIdentifier)(string)this.Attributes["Identification"];
            }
            set
            {
                this.SetAttribute<string>("Identification", (string)value);
            }
        }

        /// <summary>
        /// <para>Name of the organization.</para>
        /// </summary>
        public IfcLabel Name
        {
            get
            {
                return (IfcLabel)(string)this.Attributes["Name"];
            }
            set
            {
                this.SetAttribute<string>("Name", (string)value);
            }
        }

        /// <summary>
        /// <para>Description of the organization.</para>
        /// </summary>
        public IfcText Description
        {
            get
            {
                return (IfcText)(string)this.Attributes["Description"];
            }
            set
            {
                this.SetAttribute<string>("Description", (string)value);
            }
        }

        /// <summary>
        /// <para>Roles associated with the organization.</para>
        /// </summary>
        public Aggregate<IfcActorRole> Roles
        {
            get
            {
                // Called before the null test, so the test sees whatever state EnsureLoaded leaves
                // the field in rather than its state at the time of the call.
                this.EnsureLoaded();
                if (this.aggRoles == null) return null;
                return ObjectStore.Get<Aggregate<IfcActorRole>> (this.aggRoles);
            }

            set
            {
                // ObjectStore is updated before the field; if this call throws, aggRoles keeps its
                // previous value.
                ObjectStore.SetAggregateAttribute<IfcActorRole>(this, "Roles", value);
                this.aggRoles = value;
            }
        }

        private Aggregate<IfcAddress> aggAddresses = null;
        /// <summary>
        /// <para>Addresses associated with the organization.</para>
        /// </summary>
        public Aggregate<IfcAddress> Addresses
        {
            get
            {
                this.EnsureLoaded();
                if (this.aggAddresses == null) return null;
                return ObjectStore.Get<Aggregate<IfcAddress>> (this.aggAddresses);
            }

            set
            {
                ObjectStore.SetAggregateAttribute<IfcAddress>(this, "Addresses", value);
                this.aggAddresses = value;
            }
        }

        /// <summary>
        /// Read-only inverse collection: with no setter, only LoadValues assigns it.
        /// </summary>
        private Aggregate<IfcOrganizationRelationship> invAggIsRelatedBy = null;
        /// <summary>
        /// <para>This organization is a child in a set of organization relationships.</para>
        /// </summary>
        public Aggregate<IfcOrganizationRelationship> IsRelatedBy
        {
            get
            {
                this.EnsureLoaded();
                if (this.invAggIsRelatedBy == null) return null;
                return ObjectStore.Get<Aggregate<IfcOrganizationRelationship>> (this.invAggIsRelatedBy);
            }
        }

        private Aggregate<IfcOrganizationRelationship> invAggRelates = null;
        /// <summary>
        /// <para>This organization is a parent in a set of organization relationships.</para>
        /// </summary>
        public Aggregate<IfcOrganizationRelationship> Relates
        {
            get
            {
                this.EnsureLoaded();
                if (this.invAggRelates == null) return null;
                return ObjectStore.Get<Aggregate<IfcOrganizationRelationship>> (this.invAggRelates);
            }
        }

        private Aggregate<IfcPersonAndOrganization> invAggEngages = null;
        /// <summary>
        /// <para>Person and organization associated with the organization.</para>
        /// </summary>
        public Aggregate<IfcPersonAndOrganization> Engages
        {
            get
            {
                this.EnsureLoaded();
                if (this.invAggEngages == null) return null;
                return ObjectStore.Get<Aggregate<IfcPersonAndOrganization>> (this.invAggEngages);
            }
        }

        /// <summary>
        /// Fills the five collection fields from one row. Each column is optional. When the column
        /// is absent the lookup is skipped, and when it holds DBNull, Field&lt;long?&gt; yields
        /// null; in both cases the field keeps its current value instead of being cleared. Example:
        /// a row whose Roles column holds 42 sets aggRoles to
        /// ObjectStore.Get&lt;Aggregate&lt;IfcActorRole&gt;&gt;(42).
        /// </summary>
        protected override void LoadValues(DataRow row)
        {
            DataColumnCollection cols = row.Table.Columns;

            long? refValue;

            // Reset for each column so an id read for one attribute is never reused for the next
            // when that column is missing.
            refValue = null;
            // Checking Contains first avoids the ArgumentException that DataRow throws for an
            // unknown column name.
            if (cols.Contains("Roles"))
            {
                refValue = row.Field<long?>("Roles");
            }
            if (refValue.HasValue)
            {
                this.aggRoles = ObjectStore.Get<Aggregate<IfcActorRole>>(refValue.Value);
            }

            refValue = null;
            if (cols.Contains("Addresses"))
            {
                refValue = row.Field<long?>("Addresses");
            }
            if (refValue.HasValue)
            {
                this.aggAddresses = ObjectStore.Get<Aggregate<IfcAddress>>(refValue.Value);
            }

            refValue = null;
            if (cols.Contains("IsRelatedBy"))
            {
                refValue = row.Field<long?>("IsRelatedBy");
            }
            if (refValue.HasValue)
            {
                this.invAggIsRelatedBy = ObjectStore.Get<Aggregate<IfcOrganizationRelationship>>(refValue.Value);
            }

            refValue = null;
            if (cols.Contains("Relates"))
            {
                refValue = row.Field<long?>("Relates");
            }
            if (refValue.HasValue)
            {
                this.invAggRelates = ObjectStore.Get<Aggregate<IfcOrganizationRelationship>>(refValue.Value);
            }

            refValue = null;
            if (cols.Contains("Engages"))
            {
                refValue = row.Field<long?>("Engages");
            }
            if (refValue.HasValue)
            {
                this.invAggEngages = ObjectStore.Get<Aggregate<IfcPersonAndOrganization>>(refValue.Value);
            }
        }
    }
}
