namespace Ifc.Base.IfcClasses
{
    using System.Data;

    /// <summary>
    /// <para>Definition of a particular group of profile definitions,which are well-defined in terms of a standard text book or design code. Such profile types are for example: steel profiles, timber profiles, precast concrete cross sections. Parameterized profiles may all be described by a parametric cross section definition table or can be equipped with a procedure based description of the constraints. The <em>IfcParameterizedProfileDef</em> introduces an <em>IfcAxis2Placement2D</em>, the local coordinate system, into which the profile's defining parameters (such as those given in the <em>IfcDirection</em> or <em>IfcParameterValue</em> data types) are expressed.</para>
    /// </summary>
    public abstract class IfcParameterizedProfileDef : IfcProfileDef
    {
        /// <summary>
        /// Position is the 2D placement in which the profile parameters are expressed. It stays
        /// null when the row has no Position column or value.
        /// </summary>
        private IfcAxis2Placement2D refPosition = null;
        public IfcAxis2Placement2D Position
        {
            get
            {
                this.EnsureLoaded();
                if (this.refPosition == null) return null;
                return ObjectStore.Get<IfcAxis2Placement2D> (this.refPosition);
            }

            set
            {
                // The store is written before the local field, so the cached placement changes
                // only after the store accepts the value.
                ObjectStore.SetInstanceAttribute<IfcAxis2Placement2D>(this, "Position", value);
                this.refPosition = value;
            }
        }

        protected override void LoadValues(DataRow row)
        {
            // Base columns load first. This class adds only the Position reference.
            base.LoadValues(row);

            DataColumnCollection cols = row.Table.Columns;

            long? refValue;

            refValue = null;
            if (cols.Contains("Position"))
            {
                refValue = row.Field<long?>("Position");
            }
            if (refValue.HasValue)
            {
                this.refPosition = ObjectStore.Get<IfcAxis2Placement2D>(refValue.Value);
            }
        }

        /// <summary>
        /// Protected because the class is abstract. Only subclasses construct it.
        /// </summary>
        protected IfcParameterizedProfileDef()
            : base()
        {
        }
    }
}
