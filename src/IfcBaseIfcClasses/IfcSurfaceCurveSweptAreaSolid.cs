/*
 * Adds a reference surface to a swept solid, stored as a key wrapped in Unknown and resolved to an
 * IfcSurface when read.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using System.Data;
    using Ifc.Base;
    /*
        IfcSurfaceCurveSweptAreaSolid exposes the following attributes:
        ReferenceSurface	- 	Unknown
    */
    public partial class IfcSurfaceCurveSweptAreaSolid: IfcDirectrixCurveSweptAreaSolid
    {
        Unknown refReferenceSurface;
        public IfcSurface ReferenceSurface
        {
            get 
			{
				EnsureLoaded(); 
				return refReferenceSurface == null ? null : ObjectStore.Get< IfcSurface>(refReferenceSurface); 
			}
			set 
			{
				// The store is updated first and returns the key. If SetInstanceAttribute throws,
				// the cached field keeps its previous value.
				long key = ObjectStore.SetInstanceAttribute(this, "ReferenceSurface",value);
				refReferenceSurface = new Unknown(key); 
			}
        }
        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);
            DataColumnCollection cols = row.Table.Columns;
            long? refKey_0 = null;
            if (cols.Contains("ReferenceSurface")) refKey_0 = row.Field<long?>("ReferenceSurface");
            if (refKey_0  != null) refReferenceSurface = new Unknown(refKey_0.Value);
        }
    }
}
