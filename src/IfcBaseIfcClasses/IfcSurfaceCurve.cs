/*
 * Models a curve on a surface with three parts: an enum naming the preferred representation, a 3D
 * curve reference and a list of IfcPcurve items. The enum lives in Attributes. The curve is held
 * as a key wrapped in Unknown and resolved as an IfcCurve on each get. The list is resolved at
 * load time and fetched again through ObjectStore on each get.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using System.Data;
    using Ifc.Base;
    /*
        IfcSurfaceCurve exposes the following attributes:
        MasterRepresentation	 - 	IfcPreferredSurfaceCurveRepresentation (System.Int32)
        Curve3D				  - 	Unknown
        AssociatedGeometry 	 - 	Aggregate of IfcPcurve
    */
    public partial class IfcSurfaceCurve: IfcCurve, IfcCurveOnSurface
    {
        public IfcPreferredSurfaceCurveRepresentation MasterRepresentation
        {
            get {
                object val = Attributes["MasterRepresentation"];
                // Only a string that exactly names a member is parsed, and a typed value is
                // returned unchanged. Null, an empty string or any other value reads as CURVE3D.
                if (val is string && !string.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcPreferredSurfaceCurveRepresentation), val)) return (IfcPreferredSurfaceCurveRepresentation)Enum.Parse(typeof(IfcPreferredSurfaceCurveRepresentation), (string)val);
                if (val is IfcPreferredSurfaceCurveRepresentation) return (IfcPreferredSurfaceCurveRepresentation)val;
                else return IfcPreferredSurfaceCurveRepresentation.CURVE3D;
            }
            set { SetAttribute("MasterRepresentation", value); }
        }
        Unknown refCurve3D;
        public IfcCurve Curve3D
        {
            get 
			{
				EnsureLoaded(); 
				return refCurve3D == null ? null : ObjectStore.Get< IfcCurve>(refCurve3D); 
			}
			set 
			{
				long key = ObjectStore.SetInstanceAttribute(this, "Curve3D",value);
				refCurve3D = new Unknown(key); 
			}
        }
        Aggregate< IfcPcurve> aggAssociatedGeometry;
        public Aggregate< IfcPcurve> AssociatedGeometry
        {
            get 
			{ 
				EnsureLoaded(); 
				return aggAssociatedGeometry == null ? null : ObjectStore.Get< Aggregate<IfcPcurve> >(aggAssociatedGeometry); 
			}
			set 
			{
				ObjectStore.SetAggregateAttribute<IfcPcurve>(this, "AssociatedGeometry", value);
				aggAssociatedGeometry = value; 
			}
        }
        /// <summary>
        /// Base columns load first. Each later column is read only if the table has it, and a
        /// DBNull cell leaves its field untouched, so a partly filled row keeps whatever the fields
        /// already held.
        /// </summary>
        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);
            DataColumnCollection cols = row.Table.Columns;
            long? refKey_0 = null;
            if (cols.Contains("Curve3D")) refKey_0 = row.Field<long?>("Curve3D");
            if (refKey_0  != null) refCurve3D = new Unknown(refKey_0.Value);
            long? aggKey_0 = null;
            if (cols.Contains("AssociatedGeometry")) aggKey_0 = row.Field<long?>("AssociatedGeometry");
            if (aggKey_0  != null) aggAssociatedGeometry = ObjectStore.Get< Aggregate<IfcPcurve> >(aggKey_0.Value, false );
        }
    }
}
