namespace Ifc.Base.IfcClasses
{
    using System;
    using System.Linq;
    using System.Data;

    /// <summary>
    /// Entity IfcFacetedBrepWithVoids
    /// </summary>
    /// <remarks>
    ///  Definition from IAI: An IfcFacetedBrepWithVoids is similar to an IfcFacetedBrep but is composed of several IfcClosedShells and thus incorporates at least one void. Overall only one exterior IfcClosedShell is allowed. Void topology should not intersect with the exterior IfcClosedShell.
    /// </remarks>
    public partial class IfcFacetedBrepWithVoids : IfcFacetedBrep
    {

        /// <summary>
        /// Handle to the aggregate of inner void shells. The outer shell comes from the base class.
        /// </summary>
        private Aggregate<IfcClosedShell> aggVoids = null;

        /// <summary>
        /// Instance attribute getter/setter IfcFacetedBrepWithVoids.Voids : Aggregate of IfcClosedShell. This instance attribute is mandatory (1..unlimited) set.
        /// 
        /// IAI Description: The b-rep obejct, that define a void volume within the enclosing volume.
        /// </summary>
        public Aggregate<IfcClosedShell> Voids
        {
            // Lazy load. Null means the Voids column was missing or null.
            get
            {
                EnsureLoaded();
                if (aggVoids == null) return null;
                else return ObjectStore.Get<Aggregate<IfcClosedShell>>(aggVoids);
            }
            // The store write happens before the handle cache is updated.
            set
            {
                ObjectStore.SetAggregateAttribute<IfcClosedShell>(this, "Voids", value);
                aggVoids = value;
            }
        }

        /// <summary>
        /// Base columns, including the outer shell, are read before Voids.
        /// </summary>
        protected override void LoadValues(DataRow row)
        {
            base.LoadValues (row);
            DataColumnCollection cols = row.Table.Columns;
            long? attr_aggVoids = null;
            if (cols.Contains("Voids") == true)
            {
                attr_aggVoids = row.Field<long?>("Voids");
            }

            // The handle is created now, and the void shells are read on access.
            if (attr_aggVoids != null) aggVoids = ObjectStore.Get<Aggregate<IfcClosedShell>>((long)attr_aggVoids, false, null);
        }

        public IfcFacetedBrepWithVoids()
            : base()
        {
        }
    }
}
