namespace Ifc.Base.IfcClasses
{
    using System.Data;

    /// <summary>
    /// <para>Used to relate an organization to another organization.</para>
    /// </summary>
    public class IfcOrganizationRelationship : IfcResourceLevelRelationship
    {
        /// <summary>
        /// The cached reference is replaced on every set. A null value clears it, and the getter
        /// then returns null.
        /// </summary>
        private IfcOrganization refRelatingOrganization = null;
        /// <summary>
        /// <para>The organization that assumes the role of the RelatingOrganization for the IfcOrganizationRelationship. It is usually expected that the RelatingOrganization is a broader organization relative to the RelatedOrganizations.  For instance, when an enterprise is being related to its subsidiaries, then the RelatingOrganization is typically the enterprise, and the RelatedOrganizations the subsidiaries.</para>
        /// </summary>
        public IfcOrganization RelatingOrganization
        {
            get
            {
                this.EnsureLoaded();
                if (this.refRelatingOrganization == null) return null;
                return ObjectStore.Get<IfcOrganization> (this.refRelatingOrganization);
            }

            set
            {
                // The store is updated before the local field, so a failed store write leaves the
                // cached reference unchanged.
                ObjectStore.SetInstanceAttribute<IfcOrganization>(this, "RelatingOrganization", value);
                this.refRelatingOrganization = value;
            }
        }

        private Aggregate<IfcOrganization> aggRelatedOrganizations = null;
        /// <summary>
        /// <para>The organizations that assume the role of <em>RelatedOrganizations</em> in the IfcOrganizationRelationship. It is usually expected that the RelatingOrganization is a broader organization relative to the RelatedOrganizations.  For instance, when an enterprise is being related to its subsidiaries, then the RelatingOrganization is typically the enterprise, and the RelatedOrganizations the subsidiaries.</para>
        /// </summary>
        public Aggregate<IfcOrganization> RelatedOrganizations
        {
            get
            {
                this.EnsureLoaded();
                if (this.aggRelatedOrganizations == null) return null;
                return ObjectStore.Get<Aggregate<IfcOrganization>> (this.aggRelatedOrganizations);
            }

            set
            {
                ObjectStore.SetAggregateAttribute<IfcOrganization>(this, "RelatedOrganizations", value);
                this.aggRelatedOrganizations = value;
            }
        }

        protected override void LoadValues(DataRow row)
        {
            // The base class loads its own columns first. The reference fields below are then
            // filled from the same row.
            base.LoadValues(row);

            DataColumnCollection cols = row.Table.Columns;

            long? refValue;

            refValue = null;
            // The column may be missing from the table. In that case the reference stays null
            // instead of throwing on the lookup.
            if (cols.Contains("RelatingOrganization"))
            {
                refValue = row.Field<long?>("RelatingOrganization");
            }
            if (refValue.HasValue)
            {
                this.refRelatingOrganization = ObjectStore.Get<IfcOrganization>(refValue.Value);
            }

            refValue = null;
            // The same optional-column rule applies to the aggregate reference. A null cell leaves
            // the aggregate unset.
            if (cols.Contains("RelatedOrganizations"))
            {
                refValue = row.Field<long?>("RelatedOrganizations");
            }
            if (refValue.HasValue)
            {
                this.aggRelatedOrganizations = ObjectStore.Get<Aggregate<IfcOrganization>>(refValue.Value);
            }
        }
    }
}
