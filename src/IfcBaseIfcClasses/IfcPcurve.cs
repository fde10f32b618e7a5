namespace Ifc.Base.IfcClasses
{
    using System.Data;

    /// <summary>
    /// <para>A curve with an explicit spatial representation within the uv parameter space of a specific surface.</para>
    /// </summary>
    public class IfcPcurve : IfcCurve, IfcCurveOnSurface, ISelectClass, IInstance
    {
        /// <summary>
        /// Kept as a raw id in an Unknown. The concrete surface type is resolved only when
        /// BasisSurface is read.
        /// </summary>
        private Unknown refBasisSurface = null;
        /// <summary>
        /// <para>The surface in place of the uv parameter space into which the pcurve is mapped.</para>
        /// </summary>
        public IfcSurface BasisSurface
        {
            get
            {
                this.EnsureLoaded();
                if (this.refBasisSurface == null) return null;
                return ObjectStore.Get<IfcSurface> (this.refBasisSurface);
            }

            set
            {
                // The field caches the id returned by the store, not the object passed in, so the
                // getter always goes back through the store.
                long refValue = ObjectStore.SetInstanceAttribute<IfcSurface>(this, "BasisSurface", value);
                this.refBasisSurface = new Unknown(refValue);
            }
        }

        /// <summary>
        /// Also deferred as a raw id, because ReferenceCurve may be any IfcCurve subtype.
        /// </summary>
        private Unknown refReferenceCurve = null;
        /// <summary>
        /// <para>Reference to the curve on the parameter space in which the pcurve is defined.</para>
        /// </summary>
        public IfcCurve ReferenceCurve
        {
            get
            {
                this.EnsureLoaded();
                if (this.refReferenceCurve == null) return null;
                return ObjectStore.Get<IfcCurve> (this.refReferenceCurve);
            }

            set
            {
                // The store is written first. If it throws, the previous Unknown stays in place.
                long refValue = ObjectStore.SetInstanceAttribute<IfcCurve>(this, "ReferenceCurve", value);
                this.refReferenceCurve = new Unknown(refValue);
            }
        }

        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);

            DataColumnCollection cols = row.Table.Columns;

            long? refValue;

            refValue = null;
            // Both references are optional columns. An absent column or a null cell leaves the
            // field null, and the getter then returns null.
            if (cols.Contains("BasisSurface"))
            {
                refValue = row.Field<long?>("BasisSurface");
            }
            if (refValue.HasValue)
            {
                this.refBasisSurface = new Unknown(refValue.Value);
            }

            refValue = null;
            if (cols.Contains("ReferenceCurve"))
            {
                refValue = row.Field<long?>("ReferenceCurve");
            }
            if (refValue.HasValue)
            {
                this.refReferenceCurve = new Unknown(refValue.Value);
            }
        }
    }
}
