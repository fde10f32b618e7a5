/*
 * Describes a point by a distance along a basis curve plus three offsets. DistanceAlong is an
 * untyped object and the offsets are boxed nullable doubles, all in the Attributes dictionary. The
 * curve is an Unknown id wrapper that LoadValues fills after the base fields and the getter
 * resolves through ObjectStore.Get.
 */
namespace Ifc.Base.IfcClasses
{
	using System;
	using System.Data;
	
	public partial class IfcPointByDistanceExpression : IfcPoint
	{
		private Unknown refBasisCurve;
		
		public object DistanceAlong
		{
			get
			{
				// Returned exactly as stored, with no conversion, so callers must test its runtime
				// type themselves.
				return this.Attributes["DistanceAlong"];
			}
			set
			{
				this.SetAttribute<System.Object>("DistanceAlong", value);
			}
		}
		
		public IfcLengthMeasure OffsetLateral
		{
			get
			{
				// Each offset unboxes to Nullable<double>, so a stored value of another numeric
				// type throws InvalidCastException.
				return ((IfcLengthMeasure)(((Nullable<System.Double>)(this.Attributes["OffsetLateral"]))));
			}
			set
			{
				this.SetAttribute<Nullable<System.Double>>("OffsetLateral", value);
			}
		}
		
		public IfcLengthMeasure OffsetVertical
		{
			get
			{
				return ((IfcLengthMeasure)(((Nullable<System.Double>)(this.Attributes["OffsetVertical"]))));
			}
			set
			{
				this.SetAttribute<Nullable<System.Double>>("OffsetVertical", value);
			}
		}
		
		public IfcLengthMeasure OffsetLongitudinal
		{
			get
			{
				return ((IfcLengthMeasure)(((Nullable<System.Double>)(this.Attributes["OffsetLongitudinal"]))));
			}
			set
			{
				this.SetAttribute<Nullable<System.Double>>("OffsetLongitudinal", value);
			}
		}
		
		public IfcCurve BasisCurve
		{
			get
			{
				this.EnsureLoaded();
				if ((this.refBasisCurve == null))
				{
					return null;
				}
				return ObjectStore.Get<IfcCurve>(this.refBasisCurve);
			}
			set
			{
				long refId = ObjectStore.SetInstanceAttribute(this, "BasisCurve", value);
				// Caches the id returned by the store rather than the curve instance.
				this.refBasisCurve = new Unknown(refId);
			}
		}
		
		protected override void LoadValues(System.Data.DataRow row)
		{
			base.LoadValues(row);
			System.Data.DataColumnCollection columns = row.Table.Columns;
			if (columns.Contains("BasisCurve"))
			{
				System.Nullable<long> refId = row.Field<System.Nullable<long>>("BasisCurve");
				if (refId.HasValue)
				{
					this.refBasisCurve = new Unknown(refId.Value);
				}
			}
		}
	}
}
